// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components;

/// <summary>A label shown above the input it wraps.</summary>
public class TelerikFloatingLabel : ComponentBase
{
    [Parameter] public string Text { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "k-floating-label-container");
        builder.AddAttribute(2, "style", "display:inline-flex;flex-direction:column;max-width:100%;");
        builder.OpenElement(3, "label");
        builder.AddAttribute(4, "class", "k-floating-label form-label small");
        builder.AddContent(5, Text);
        builder.CloseElement();
        builder.AddContent(6, ChildContent);
        builder.CloseElement();
    }
}
