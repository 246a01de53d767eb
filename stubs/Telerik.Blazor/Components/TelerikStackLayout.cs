// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>Lays its children out in one row or column (a CSS grid flowing in that direction).</summary>
public class TelerikStackLayout : ComponentBase
{
    [Parameter] public StackLayoutOrientation Orientation { get; set; }
    [Parameter] public StackLayoutHorizontalAlign HorizontalAlign { get; set; } = StackLayoutHorizontalAlign.Stretch;
    [Parameter] public StackLayoutVerticalAlign VerticalAlign { get; set; } = StackLayoutVerticalAlign.Stretch;
    [Parameter] public string Spacing { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var horizontal = Orientation == StackLayoutOrientation.Horizontal;
        var across = HorizontalAlign switch
        {
            StackLayoutHorizontalAlign.Center => "center",
            StackLayoutHorizontalAlign.End => "end",
            StackLayoutHorizontalAlign.Stretch => "stretch",
            _ => "start"
        };
        var down = VerticalAlign switch
        {
            StackLayoutVerticalAlign.Middle or StackLayoutVerticalAlign.Center => "center",
            StackLayoutVerticalAlign.Bottom => "end",
            StackLayoutVerticalAlign.Stretch => "stretch",
            _ => "start"
        };
        var style = horizontal
            ? Css.Style(("display", "grid"), ("grid-auto-flow", "column"),
                ("grid-auto-columns", across == "stretch" ? "minmax(0,1fr)" : "auto"),
                ("justify-content", across == "stretch" ? null : across), ("align-items", down))
            : Css.Style(("display", "grid"), ("grid-auto-flow", "row"),
                ("grid-auto-rows", down == "stretch" ? "minmax(0,1fr)" : "auto"),
                ("align-content", down == "stretch" ? null : down), ("justify-items", across));

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-stack-layout", horizontal ? "k-hstack" : "k-vstack", Class));
        builder.AddAttribute(2, "style", style + Css.Style(("gap", Spacing), ("width", Width), ("height", Height)));
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
