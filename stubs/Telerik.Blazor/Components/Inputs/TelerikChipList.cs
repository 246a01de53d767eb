// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>One chip per Data item, labelled by TextField; clicking a chip selects or deselects it.</summary>
public class TelerikChipList<TItem> : ComponentBase
{
    private List<TItem> selected = new();

    [Parameter] public IEnumerable<TItem> Data { get; set; }
    [Parameter] public string TextField { get; set; }
    [Parameter] public string Class { get; set; }
    /// <summary>
    /// Removable is ignored, so chips get no remove button, unlike Telerik's removable chips.
    /// </summary>
    [Parameter] public bool Removable { get; set; }
    /// <summary>
    /// SelectionMode is ignored: each click toggles a chip, so any number can be selected, while
    /// Telerik's Single mode keeps one.
    /// </summary>
    [Parameter] public ChipListSelectionMode SelectionMode { get; set; }
    [Parameter] public IEnumerable<TItem> SelectedItems { get; set; }
    [Parameter] public EventCallback<IEnumerable<TItem>> SelectedItemsChanged { get; set; }

    protected override void OnParametersSet() => selected = SelectedItems?.ToList() ?? new List<TItem>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-chip-list", Class));
        builder.AddAttribute(2, "role", "listbox");
        builder.AddAttribute(3, "aria-multiselectable", "true");
        builder.AddAttribute(4, "style", "display:flex;flex-wrap:wrap;gap:4px;");
        foreach (var item in Data ?? Enumerable.Empty<TItem>())
        {
            var isSelected = selected.Contains(item);
            builder.OpenElement(5, "button");
            builder.AddAttribute(6, "type", "button");
            builder.AddAttribute(7, "role", "option");
            builder.AddAttribute(8, "aria-selected", isSelected ? "true" : "false");
            builder.AddAttribute(9, "class", Css.Classes("k-chip btn btn-sm rounded-pill", isSelected ? "k-selected btn-primary" : "btn-outline-secondary"));
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleAsync(item)));
            builder.AddContent(11, FieldReader.Format(FieldReader.GetValue(item, TextField), null));
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private async Task ToggleAsync(TItem item)
    {
        var next = new List<TItem>(selected);
        if (!next.Remove(item))
        {
            next.Add(item);
        }

        selected = next;
        await SelectedItemsChanged.InvokeAsync(next);
    }
}
