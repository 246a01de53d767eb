// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components;

/// <summary>The validation messages of the field that For names, through Template when given.</summary>
public class TelerikValidationMessage<TValue> : ComponentBase, IDisposable
{
    private EditContext subscribed;

    [CascadingParameter] private EditContext EditContext { get; set; }

    [Parameter] public Expression<Func<TValue>> For { get; set; }
    [Parameter] public RenderFragment<IEnumerable<string>> Template { get; set; }

    protected override void OnParametersSet()
    {
        if (EditContext != subscribed)
        {
            Unsubscribe();
            subscribed = EditContext;
            if (subscribed is not null)
            {
                subscribed.OnValidationStateChanged += OnValidationStateChanged;
            }
        }
    }

    private void OnValidationStateChanged(object? sender, ValidationStateChangedEventArgs e) => StateHasChanged();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (EditContext is null || For is null)
        {
            return;
        }

        var messages = EditContext.GetValidationMessages(FieldIdentifier.Create(For)).ToList();
        if (Template is not null)
        {
            builder.AddContent(0, Template(messages));
            return;
        }

        foreach (var message in messages)
        {
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "k-form-error k-invalid-msg validation-message text-danger small");
            builder.AddContent(3, message);
            builder.CloseElement();
        }
    }

    private void Unsubscribe()
    {
        if (subscribed is not null)
        {
            subscribed.OnValidationStateChanged -= OnValidationStateChanged;
        }
    }

    public void Dispose() => Unsubscribe();
}

/// <summary>All validation messages of the cascaded EditContext.</summary>
public class TelerikValidationSummary : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-validation-summary text-danger");
        builder.OpenComponent<ValidationSummary>(2);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
