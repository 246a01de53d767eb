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
            TelerikDialog.RenderModal(builder, dialog, "alertdialog", 20000, dialog.Title,
                text =>
                {
                    text.OpenElement(0, "span");
                    text.AddAttribute(1, "style", "white-space:pre-wrap;");
                    text.AddContent(2, dialog.Text);
                    text.CloseElement();
                },
                buttons =>
                {
                    if (dialog.Confirm)
                    {
                        buttons.OpenElement(0, "button");
                        buttons.AddAttribute(1, "type", "button");
                        buttons.AddAttribute(2, "class", "k-button btn btn-secondary");
                        buttons.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => dialogs.Close(dialog, false)));
                        // The button captions are fixed strings here. The Telerik predefined
                        // dialogs take their OK and Cancel texts from their localization messages.
                        buttons.AddContent(4, "Abbrechen");
                        buttons.CloseElement();
                    }
                    buttons.OpenElement(5, "button");
                    buttons.AddAttribute(6, "type", "button");
                    buttons.AddAttribute(7, "class", "k-button k-button-solid-primary btn btn-primary");
                    buttons.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => dialogs.Close(dialog, true)));
                    buttons.AddContent(9, "OK");
                    buttons.CloseElement();
                });
        }
    }

    public void Dispose() => dialogs.Changed -= OnDialogsChanged;
}
