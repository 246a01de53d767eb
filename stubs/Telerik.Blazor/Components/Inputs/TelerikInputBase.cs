// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Telerik.Blazor.Components;

/// <summary>
/// The Value/ValueChanged/ValueExpression binding the inputs share. A new value is kept, raised
/// through ValueChanged and reported to the cascaded EditContext so that validation runs.
/// </summary>
public abstract class TelerikInputBase<TValue> : ComponentBase
{
    [CascadingParameter] private EditContext EditContext { get; set; }

    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }

    private FieldIdentifier? Field => ValueExpression is null ? null : FieldIdentifier.Create(ValueExpression);

    /// <summary>"modified valid" / "invalid" like the framework inputs, for the bound field.</summary>
    private protected string ValidationClass =>
        EditContext is not null && Field is { } bound ? EditContext.FieldCssClass(bound) : null;

    private protected async Task<bool> SetValueAsync(TValue value)
    {
        if (EqualityComparer<TValue>.Default.Equals(value, Value))
        {
            return false;
        }

        Value = value;
        await ValueChanged.InvokeAsync(value);
        if (EditContext is not null && Field is { } bound)
        {
            EditContext.NotifyFieldChanged(bound);
        }

        return true;
    }
}
