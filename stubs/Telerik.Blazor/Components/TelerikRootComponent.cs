// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telerik.Blazor.Components;

/// <summary>Cascades the <see cref="DialogFactory"/> to the page and shows its dialogs.</summary>
public class TelerikRootComponent : ComponentBase, IDisposable
{
    private readonly DialogFactory dialogs = new();

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override void OnInitialized() => dialogs.Changed += OnDialogsChanged;

    private void OnDialogsChanged() => _ = InvokeAsync(StateHasChanged);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<DialogFactory>>(0);
        builder.AddComponentParameter(1, "Value", dialogs);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();

        foreach (var dialog in dialogs.Open)
        {
            builder.OpenElement(4, "div");
            builder.SetKey(dialog);
            builder.AddAttribute(5, "class", "k-overlay");
            builder.AddAttribute(6, "style", "position:fixed;inset:0;background:rgba(0,0,0,.5);z-index:20000;");
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.SetKey(dialog.Answer);
            builder.AddAttribute(8, "class", "k-dialog k-window modal-content");
            builder.AddAttribute(9, "role", "alertdialog");
            builder.AddAttribute(10, "aria-modal", "true");
            builder.AddAttribute(11, "style", "position:fixed;top:50%;left:50%;transform:translate(-50%,-50%);z-index:20001;min-width:300px;max-width:90vw;background:#fff;border:1px solid #ccc;border-radius:4px;box-shadow:0 4px 16px rgba(0,0,0,.3);");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "k-window-titlebar modal-header");
            builder.AddAttribute(14, "style", "padding:8px 16px;border-bottom:1px solid #ddd;font-weight:bold;");
            builder.AddContent(15, dialog.Title);
            builder.CloseElement();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "k-window-content modal-body");
            builder.AddAttribute(18, "style", "padding:16px;white-space:pre-wrap;");
            builder.AddContent(19, dialog.Text);
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "k-dialog-actions modal-footer");
            builder.AddAttribute(22, "style", "display:flex;justify-content:flex-end;gap:8px;padding:8px 16px;border-top:1px solid #ddd;");
            if (dialog.Confirm)
            {
                builder.OpenElement(23, "button");
                builder.AddAttribute(24, "type", "button");
                builder.AddAttribute(25, "class", "k-button btn btn-secondary");
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => dialogs.Close(dialog, false)));
                builder.AddContent(27, "Abbrechen");
                builder.CloseElement();
            }

            builder.OpenElement(28, "button");
            builder.AddAttribute(29, "type", "button");
            builder.AddAttribute(30, "class", "k-button k-button-solid-primary btn btn-primary");
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => dialogs.Close(dialog, true)));
            builder.AddContent(32, "OK");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }

    public void Dispose() => dialogs.Changed -= OnDialogsChanged;
}
