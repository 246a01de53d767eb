// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// A panel with header, content and actions that opens below an element matching AnchorSelector
/// when it is clicked; Hide closes it and Refresh renders it again with the current content.
/// </summary>
public class TelerikPopover : AnchoredPopup
{
    [Parameter] public string AnchorSelector { get; set; }
    [Parameter] public PopoverShowOn ShowOn { get; set; }
    [Parameter] public PopoverPosition Position { get; set; }
    [Parameter] public PopoverCollision Collision { get; set; }
    [Parameter] public AnimationType AnimationType { get; set; }
    [Parameter] public double Offset { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public RenderFragment PopoverHeader { get; set; }
    [Parameter] public RenderFragment PopoverContent { get; set; }
    [Parameter] public RenderFragment PopoverActions { get; set; }

    private protected override string Selector => AnchorSelector;
    /// <summary>
    /// The popup always opens on click, whatever ShowOn says. Position, Collision and AnimationType
    /// are never read here, while the Telerik popover honours all of them.
    /// </summary>
    private protected override string ShowOnEvent => "click";
    private protected override string PopupClass => "k-popover";
    private protected override double Gap => Offset;

    public void Hide() => Close();

    public void Refresh() => StateHasChanged();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!IsOpen)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-popover popover");
        builder.AddAttribute(2, "role", "dialog");
        builder.AddAttribute(3, "style", Placement + "z-index:40000;display:flex;flex-direction:column;overflow:auto;max-width:90vw;background:#fff;border:1px solid #ccc;border-radius:4px;"
            + Css.Style(("width", Width), ("height", Height)));
        builder.AddContent(4, Part("k-popover-header popover-header", PopoverHeader));
        builder.AddContent(5, Part("k-popover-body popover-body", PopoverContent));
        builder.AddContent(6, Part("k-popover-actions k-actions", PopoverActions));
        builder.CloseElement();
    }

    private static RenderFragment Part(string classes, RenderFragment content) => builder =>
    {
        if (content is null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", classes);
        builder.AddAttribute(2, "style", "padding:8px;");
        builder.AddContent(3, content);
        builder.CloseElement();
    };
}
