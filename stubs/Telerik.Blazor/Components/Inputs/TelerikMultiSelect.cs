// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// The chosen items as removable chips and a text field that filters a list of the Data items;
/// clicking an item adds or removes its ValueField value. OnChange follows every change.
/// </summary>
public class TelerikMultiSelect<TItem, TValue> : TelerikInputBase<List<TValue>>
{
    private bool open;
    private string filter = string.Empty;

    [Parameter] public IEnumerable<TItem> Data { get; set; }
    [Parameter] public string TextField { get; set; }
    [Parameter] public string ValueField { get; set; }
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public bool Filterable { get; set; }
    [Parameter] public StringFilterOperator FilterOperator { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public EventCallback<object> OnChange { get; set; }

    private TValue ValueOf(TItem item) => FieldReader.ConvertTo<TValue>(FieldReader.GetValue(item, ValueField));

    private string TextOf(TItem item) => FieldReader.Format(FieldReader.GetValue(item, TextField), null);

    private bool IsChosen(TItem item) => Value?.Contains(ValueOf(item)) == true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var items = Data?.ToList() ?? new List<TItem>();

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-multiselect k-input form-control", ValidationClass));
        builder.AddAttribute(2, "style", "position:relative;display:flex;flex-wrap:wrap;gap:4px;align-items:center;");
        foreach (var item in items.Where(IsChosen))
        {
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", "k-chip badge bg-secondary");
            builder.AddContent(5, TextOf(item));
            if (Enabled)
            {
                builder.OpenElement(6, "button");
                builder.AddAttribute(7, "type", "button");
                builder.AddAttribute(8, "class", "k-chip-remove-action btn btn-sm text-white p-0 ms-1");
                builder.AddAttribute(9, "aria-label", "Entfernen");
                builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleAsync(item)));
                builder.AddContent(11, "\u2715");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.OpenElement(12, "input");
        builder.AddAttribute(13, "type", "text");
        builder.AddAttribute(14, "class", "k-input-inner border-0");
        builder.AddAttribute(15, "style", "flex:1;min-width:8em;outline:none;");
        builder.AddAttribute(16, "placeholder", Value?.Count > 0 ? null : Placeholder);
        builder.AddAttribute(17, "disabled", !Enabled);
        builder.AddAttribute(18, "readonly", !Filterable);
        builder.AddAttribute(19, "value", filter);
        builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => open = true));
        builder.AddAttribute(21, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
        {
            filter = e.Value as string ?? string.Empty;
            open = true;
        }));
        builder.CloseElement();

        if (open && Enabled)
        {
            builder.AddContent(22, Popup.Open(this, () => open = false, "300px", list =>
            {
                // FilterOperator is ignored: matching is always a case-insensitive Contains on the
                // item text, while Telerik filters by the chosen operator.
                foreach (var item in items.Where(item => TextOf(item).Contains(filter, StringComparison.CurrentCultureIgnoreCase)))
                {
                    list.AddContent(0, Popup.Option(this, IsChosen(item), () => ToggleAsync(item), option => option.AddContent(0, TextOf(item))));
                }
            }));
        }

        builder.CloseElement();
    }

    private async Task ToggleAsync(TItem item)
    {
        var value = ValueOf(item);
        var values = new List<TValue>(Value ?? new List<TValue>());
        if (!values.Remove(value))
        {
            values.Add(value);
        }

        filter = string.Empty;
        await SetValueAsync(values);
        await OnChange.InvokeAsync(values);
    }
}
