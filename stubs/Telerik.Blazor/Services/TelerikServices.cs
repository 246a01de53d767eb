// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.Blazor.Services;

/// <summary>Localized texts looked up by key (the campus registers its own implementation).</summary>
public interface ITelerikStringLocalizer
{
    string this[string name] { get; }
}

/// <summary>The service the campus registers as a singleton; it carries no state of its own.</summary>
public class TelerikService
{
}
