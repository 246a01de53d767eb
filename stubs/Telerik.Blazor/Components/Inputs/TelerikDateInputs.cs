// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>A date typed into a browser date field.</summary>
public class TelerikDateInput<TValue> : TelerikInputBase<TValue>
{
    [Parameter] public bool Enabled { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder) =>
        DateField.Render(builder, this, null, Enabled, ValidationClass, Value, value => SetValueAsync(value));
}

/// <summary>A date picked in the browser's date field; OnChange and OnValueChanged get the new value.</summary>
public class TelerikDatePicker<TValue> : TelerikInputBase<TValue>
{
    [Parameter] public string Id { get; set; }
    [Parameter] public EventCallback<object> OnChange { get; set; }
    [Parameter] public EventCallback<object> OnValueChanged { get; set; }
    /// <summary>
    /// Week numbers and other-month days change nothing here, as the browser date field replaces
    /// Telerik's calendar popup.
    /// </summary>
    [Parameter] public bool ShowWeekNumbers { get; set; }
    [Parameter] public bool ShowOtherMonthDays { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) =>
        DateField.Render(builder, this, Id, true, ValidationClass, Value, PickAsync);

    private async Task PickAsync(TValue value)
    {
        if (await SetValueAsync(value))
        {
            await OnValueChanged.InvokeAsync(value);
            await OnChange.InvokeAsync(value);
        }
    }
}

internal static class DateField
{
    public static void Render<TValue>(RenderTreeBuilder builder, object owner, string id, bool enabled, string validationClass, TValue value, Func<TValue, Task> set)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "date");
        builder.AddAttribute(2, "id", id);
        builder.AddAttribute(3, "class", Css.Classes("k-dateinput k-input form-control", validationClass));
        builder.AddAttribute(4, "disabled", !enabled);
        builder.AddAttribute(5, "value", value is DateTime date ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null);
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(owner, e =>
            set(DateTime.TryParse(e.Value as string, CultureInfo.InvariantCulture, DateTimeStyles.None, out var picked)
                ? FieldReader.ConvertTo<TValue>(picked)
                : default)));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
    }
}
