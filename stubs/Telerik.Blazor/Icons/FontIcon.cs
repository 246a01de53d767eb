// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.FontIcons;

public enum FontIcon
{
    SelectAll
}
