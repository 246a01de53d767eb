// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>One radio button per Data item, labelled by TextField; the value is read from ValueField.</summary>
public class TelerikRadioGroup<TItem, TValue> : TelerikInputBase<TValue>
{
    private readonly string name = "radio-" + Guid.NewGuid().ToString("N");

    [Parameter] public IEnumerable<TItem> Data { get; set; }
    /// <summary>
    /// No default field names here; Telerik reads Text and Value when TextField and ValueField are
    /// unset.
    /// </summary>
    [Parameter] public string TextField { get; set; }
    [Parameter] public string ValueField { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", Css.Classes("k-radio-list", ValidationClass));
        builder.AddAttribute(2, "role", "radiogroup");
        builder.AddAttribute(3, "style", "list-style:none;padding:0;margin:0;");
        var index = 0;
        foreach (var item in Data ?? Enumerable.Empty<TItem>())
        {
            var value = FieldReader.ConvertTo<TValue>(FieldReader.GetValue(item, ValueField));
            var id = name + "-" + index++;
            builder.OpenElement(4, "li");
            builder.AddAttribute(5, "class", "k-radio-list-item form-check");
            builder.OpenElement(6, "input");
            builder.AddAttribute(7, "type", "radio");
            builder.AddAttribute(8, "id", id);
            builder.AddAttribute(9, "name", name);
            builder.AddAttribute(10, "class", "k-radio form-check-input");
            builder.AddAttribute(11, "checked", EqualityComparer<TValue>.Default.Equals(value, Value));
            builder.AddAttribute(12, "onchange", EventCallback.Factory.Create(this, () => SetValueAsync(value)));
            builder.CloseElement();
            builder.OpenElement(13, "label");
            builder.AddAttribute(14, "for", id);
            builder.AddAttribute(15, "class", "k-radio-label form-check-label");
            builder.AddContent(16, FieldReader.Format(FieldReader.GetValue(item, TextField), null));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
