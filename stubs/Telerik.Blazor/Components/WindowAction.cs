// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telerik.Blazor.Components;

/// <summary>A title-bar button of a <see cref="TelerikWindow"/>: "Close" or "Maximize".</summary>
public class WindowAction : ComponentBase
{
    [CascadingParameter] private TelerikWindow Window { get; set; }

    [Parameter] public string Name { get; set; }
    [Parameter] public string Title { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "k-button k-button-flat k-window-action btn btn-sm");
        builder.AddAttribute(3, "title", Title);
        builder.AddAttribute(4, "aria-label", Title ?? Name);
        builder.AddAttribute(5, "data-action", Name);
        // Any other name does nothing here, where Telerik raises the action's OnClick.
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(Window, () => Window.RunActionAsync(Name)));
        builder.AddContent(7, Name switch
        {
            "Close" => "\u2715",
            "Maximize" => "\u25A1",
            _ => Name
        });
        builder.CloseElement();
    }
}
