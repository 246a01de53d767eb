// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// A button showing the chosen item (ValueTemplate, TextField or DefaultText) that opens a list of
/// the Data items (ItemTemplate or TextField). The value of an item is read from ValueField; data
/// without TextField/ValueField are their own text and value. OnChange gets the new value.
/// </summary>
public class TelerikDropDownList<TItem, TValue> : TelerikInputBase<TValue>, IDropDownPopupHost
{
    private bool open;

    [Parameter] public IEnumerable<TItem> Data { get; set; }
    [Parameter] public string TextField { get; set; }
    [Parameter] public string ValueField { get; set; }
    [Parameter] public string DefaultText { get; set; }
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public RenderFragment<TItem> ItemTemplate { get; set; }
    [Parameter] public RenderFragment<TItem> ValueTemplate { get; set; }
    [Parameter] public string Id { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string Size { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    /// <summary>
    /// Filterable, FilterOperator, ScrollMode, PageSize and ItemHeight are accepted but unused, so
    /// the popup has no filter box and renders every item at once. Telerik's list can filter and
    /// virtualize.
    /// </summary>
    [Parameter] public bool Filterable { get; set; }
    [Parameter] public StringFilterOperator FilterOperator { get; set; }
    /// <summary>
    /// AdaptiveMode is unused, so small screens get the same popup as large ones. Telerik can
    /// switch to an adaptive rendering instead.
    /// </summary>
    [Parameter] public AdaptiveMode AdaptiveMode { get; set; }
    [Parameter] public AdaptiveMode Adaptive { get; set; }
    [Parameter] public bool AutoClose { get; set; } = true;
    [Parameter] public bool ClearButton { get; set; }
    [Parameter] public decimal ItemHeight { get; set; }
    [Parameter] public int PageSize { get; set; }
    [Parameter] public string PopupHeight { get; set; }
    [Parameter] public DropDownScrollMode ScrollMode { get; set; }
    [Parameter] public EventCallback<object> OnChange { get; set; }
    [Parameter] public RenderFragment DropDownListSettings { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    string IDropDownPopupHost.PopupHeight { get; set; }

    private TValue ValueOf(TItem item) => FieldReader.ConvertTo<TValue>(FieldReader.GetValue(item, ValueField));

    private string TextOf(TItem item) => FieldReader.Format(FieldReader.GetValue(item, TextField), null);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var items = Data?.ToList() ?? new List<TItem>();
        var selected = items.Where(item => EqualityComparer<TValue>.Default.Equals(ValueOf(item), Value)).Take(1).ToList();

        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", Css.Classes("k-dropdownlist k-picker", Size is { Length: > 0 } ? "k-picker-" + Size : null, ValidationClass, Class));
        builder.AddAttribute(2, "style", "position:relative;display:inline-block;max-width:100%;" + Css.Style(("width", Width)));

        builder.OpenComponent<CascadingValue<IDropDownPopupHost>>(3);
        builder.AddComponentParameter(4, "Value", this);
        builder.AddComponentParameter(5, "IsFixed", true);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(settings =>
        {
            settings.AddContent(0, DropDownListSettings);
            settings.AddContent(1, ChildContent);
        }));
        builder.CloseComponent();

        builder.OpenElement(7, "button");
        builder.AddAttribute(8, "type", "button");
        builder.AddAttribute(9, "id", Id);
        builder.AddAttribute(10, "class", "k-input-inner form-select text-start");
        builder.AddAttribute(11, "style", "width:100%;");
        builder.AddAttribute(12, "role", "combobox");
        builder.AddAttribute(13, "aria-haspopup", "listbox");
        builder.AddAttribute(14, "aria-expanded", open ? "true" : "false");
        builder.AddAttribute(15, "disabled", !Enabled);
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => open = !open));
        if (selected.Count == 1)
        {
            if (ValueTemplate is not null)
            {
                builder.AddContent(17, ValueTemplate(selected[0]));
            }
            else
            {
                builder.AddContent(18, TextOf(selected[0]));
            }
        }
        else
        {
            builder.AddContent(19, DefaultText ?? Placeholder);
        }

        builder.CloseElement();

        if (ClearButton && selected.Count == 1 && Enabled)
        {
            builder.OpenElement(20, "button");
            builder.AddAttribute(21, "type", "button");
            builder.AddAttribute(22, "class", "k-clear-value btn btn-sm");
            builder.AddAttribute(23, "aria-label", "Leeren");
            builder.AddAttribute(24, "style", "position:absolute;right:2em;top:50%;transform:translateY(-50%);");
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseAsync(default)));
            builder.AddContent(26, "\u2715");
            builder.CloseElement();
        }

        if (open && Enabled)
        {
            var height = ((IDropDownPopupHost)this).PopupHeight ?? PopupHeight ?? "300px";
            builder.AddContent(27, Popup.Open(this, () => open = false, height, list =>
            {
                if (DefaultText is not null)
                {
                    list.AddContent(0, Popup.Option(this, selected.Count == 0, () => ChooseAsync(default), option => option.AddContent(0, DefaultText)));
                }

                foreach (var item in items)
                {
                    var value = ValueOf(item);
                    list.AddContent(1, Popup.Option(this, selected.Count == 1 && Equals(item, selected[0]), () => ChooseAsync(value), option =>
                    {
                        if (ItemTemplate is not null)
                        {
                            option.AddContent(0, ItemTemplate(item));
                        }
                        else
                        {
                            option.AddContent(1, TextOf(item));
                        }
                    }));
                }
            }));
        }

        builder.CloseElement();
    }

    private async Task ChooseAsync(TValue value)
    {
        open = false;
        if (await SetValueAsync(value))
        {
            await OnChange.InvokeAsync(value);
        }
    }
}

/// <summary>A list that sets popup settings: the drop-down list the settings are declared in.</summary>
internal interface IDropDownPopupHost
{
    string PopupHeight { get; set; }
}

public class DropDownListPopupSettings : ComponentBase
{
    [CascadingParameter] private IDropDownPopupHost Host { get; set; }

    [Parameter] public string Height { get; set; }

    protected override void OnParametersSet()
    {
        if (Host is not null)
        {
            Host.PopupHeight = Height;
        }
    }
}

/// <summary>The list popup the selection inputs open below themselves; a click outside closes it.</summary>
internal static class Popup
{
    public static RenderFragment Open(object owner, Action close, string maxHeight, RenderFragment options) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-popup-backdrop");
        builder.AddAttribute(2, "style", "position:fixed;inset:0;z-index:9998;");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(owner, close));
        builder.CloseElement();
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "k-popup k-list-container dropdown-menu show");
        builder.AddAttribute(6, "style", "position:absolute;left:0;top:100%;z-index:9999;min-width:100%;overflow:auto;background:#fff;border:1px solid #ccc;padding:0;"
            + (maxHeight == "auto" ? string.Empty : $"max-height:{maxHeight};"));
        builder.OpenElement(7, "ul");
        builder.AddAttribute(8, "class", "k-list-ul");
        builder.AddAttribute(9, "role", "listbox");
        builder.AddAttribute(10, "style", "list-style:none;margin:0;padding:0;");
        builder.AddContent(11, options);
        builder.CloseElement();
        builder.CloseElement();
    };

    public static RenderFragment Option(object owner, bool selected, Func<Task> choose, RenderFragment content) => builder =>
    {
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", Css.Classes("k-list-item dropdown-item", selected ? "k-selected active" : null));
        builder.AddAttribute(2, "role", "option");
        builder.AddAttribute(3, "aria-selected", selected ? "true" : "false");
        builder.AddAttribute(4, "style", "cursor:pointer;padding:4px 8px;white-space:normal;");
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(owner, choose));
        builder.AddContent(6, content);
        builder.CloseElement();
    };
}
