// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Microsoft.Extensions.DependencyInjection;

public static class TelerikServiceCollectionExtensions
{
    /// <summary>
    /// The stand-in components need no services of their own (they use the IJSRuntime the
    /// framework provides), so this only keeps the campus's registration call working.
    /// </summary>
    public static IServiceCollection AddTelerikBlazor(this IServiceCollection services) => services;
}
