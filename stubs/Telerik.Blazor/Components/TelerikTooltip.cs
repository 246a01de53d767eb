// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

public class TooltipTemplateContext
{
    /// <summary>The data-* attributes of the target element, keyed without the "data-" prefix.</summary>
    public Dictionary<string, string> DataAttributes { get; init; }
    /// <summary>The title of the target element.</summary>
    public string Title { get; init; }
}

/// <summary>
/// Shows a tip below every element matching TargetSelector on hover or click: the Template, or
/// else the element's title.
/// </summary>
public class TelerikTooltip : AnchoredPopup
{
    [Parameter] public string TargetSelector { get; set; }
    [Parameter] public TooltipShowEvent ShowOn { get; set; }
    [Parameter] public TooltipPosition Position { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment<TooltipTemplateContext> Template { get; set; }

    private protected override string Selector => TargetSelector;
    private protected override string ShowOnEvent => ShowOn == TooltipShowEvent.Click ? "click" : "hover";
    private protected override string PopupClass => "k-tooltip";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!IsOpen)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-tooltip tooltip-inner", Class));
        builder.AddAttribute(2, "role", "tooltip");
        builder.AddAttribute(3, "style", Placement + "z-index:40000;max-width:90vw;" + Css.Style(("width", Width)));
        if (Template is not null)
        {
            builder.AddContent(4, Template(new TooltipTemplateContext { DataAttributes = AnchorData, Title = AnchorTitle }));
        }
        else
        {
            builder.AddContent(5, AnchorTitle);
        }

        builder.CloseElement();
    }
}
