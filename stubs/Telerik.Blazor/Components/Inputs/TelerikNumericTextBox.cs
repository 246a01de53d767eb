// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>A number shown with its Format (e.g. "#.00 €"); typed text is read back as a number.</summary>
public class TelerikNumericTextBox<TValue> : TelerikInputBase<TValue>
{
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public string Format { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "text");
        builder.AddAttribute(2, "inputmode", "decimal");
        builder.AddAttribute(3, "class", Css.Classes("k-numerictextbox k-input form-control", ValidationClass));
        builder.AddAttribute(4, "disabled", !Enabled);
        // The Format is applied on every render, even while typing. Telerik shows the formatted
        // text only while the box is not focused.
        builder.AddAttribute(5, "value", FieldReader.Format(Value, string.IsNullOrEmpty(Format) ? null : "{0:" + Format + "}"));
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeAsync));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
    }

    private Task OnChangeAsync(ChangeEventArgs e)
    {
        var digits = new string((e.Value as string ?? string.Empty).Where(c => char.IsDigit(c) || c is ',' or '.' or '-').ToArray());
        return decimal.TryParse(digits, NumberStyles.Number, CultureInfo.CurrentCulture, out var number)
            ? SetValueAsync(FieldReader.ConvertTo<TValue>(number))
            : SetValueAsync(default);
    }
}
