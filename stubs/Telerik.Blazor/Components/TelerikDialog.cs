// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components;

/// <summary>A modal with Title, DialogContent and DialogButtons, shown while Visible.</summary>
public class TelerikDialog : ComponentBase
{
    [Parameter] public bool Visible { get; set; }
    [Parameter] public string Title { get; set; }
    [Parameter] public RenderFragment DialogContent { get; set; }
    [Parameter] public RenderFragment DialogButtons { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Visible)
        {
            // Unlike Telerik, whose dialog shows a close button in its title bar by default, this
            // stub renders only the title text, so the dialog closes only when the caller sets
            // Visible to false.
            RenderModal(builder, null, "dialog", 10000, Title, DialogContent, DialogButtons);
        }
    }

    /// <summary>
    /// An overlay and a centred box with title, content and buttons; the root component's alerts
    /// use it too (keyed, on a higher layer).
    /// </summary>
    internal static void RenderModal(RenderTreeBuilder builder, object key, string role, int zIndex, string title, RenderFragment content, RenderFragment buttons)
    {
        builder.OpenRegion(0);
        builder.OpenElement(0, "div");
        if (key is not null) builder.SetKey(key);
        builder.AddAttribute(1, "class", "k-overlay");
        builder.AddAttribute(2, "style", $"position:fixed;inset:0;background:rgba(0,0,0,.5);z-index:{zIndex};");
        builder.CloseElement();

        builder.OpenElement(3, "div");
        if (key is not null) builder.SetKey((key, role));
        builder.AddAttribute(4, "class", "k-dialog k-window modal-content");
        builder.AddAttribute(5, "role", role);
        builder.AddAttribute(6, "aria-modal", "true");
        builder.AddAttribute(7, "style", $"position:fixed;top:50%;left:50%;transform:translate(-50%,-50%);z-index:{zIndex + 1};min-width:300px;max-width:90vw;background:#fff;border:1px solid #ccc;border-radius:4px;box-shadow:0 4px 16px rgba(0,0,0,.3);");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "k-window-titlebar modal-header");
        builder.AddAttribute(10, "style", "padding:8px 16px;border-bottom:1px solid #ddd;font-weight:bold;");
        builder.AddContent(11, title);
        builder.CloseElement();
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "k-window-content modal-body");
        builder.AddAttribute(14, "style", "padding:16px;");
        builder.AddContent(15, content);
        builder.CloseElement();
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "k-dialog-actions modal-footer");
        builder.AddAttribute(18, "style", "display:flex;justify-content:flex-end;gap:8px;padding:8px 16px;border-top:1px solid #ddd;");
        builder.AddContent(19, buttons);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
