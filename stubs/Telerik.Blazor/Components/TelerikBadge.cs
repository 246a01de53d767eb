// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>A small count or marker at the bottom end edge of the element around it.</summary>
public class TelerikBadge : ComponentBase
{
    [Parameter] public string ThemeColor { get; set; }
    [Parameter] public string Size { get; set; }
    [Parameter] public BadgePosition Position { get; set; }
    [Parameter] public BadgeHorizontalAlign HorizontalAlign { get; set; }
    [Parameter] public BadgeVerticalAlign VerticalAlign { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", Css.Classes("k-badge", "badge", "rounded-pill", Css.Theme("bg-", ThemeColor ?? "primary"), Size is { Length: > 0 } ? "k-badge-" + Size : null));
        builder.AddAttribute(2, "style", "position:absolute;bottom:0;right:0;transform:translate(50%,50%);");
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
