// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// One expandable panel per Data item. Header and content come from the PanelBarBinding templates;
/// ExpandedItems holds the open items (one at a time with PanelBarExpandMode.Single).
/// </summary>
public class TelerikPanelBar : ComponentBase
{
    private List<object> expanded = new();
    private IEnumerable<object> lastExpandedParameter;

    internal PanelBarBinding Binding { get; set; }

    [Parameter] public IEnumerable<object> Data { get; set; }
    [Parameter] public PanelBarExpandMode ExpandMode { get; set; }
    [Parameter] public IEnumerable<object> ExpandedItems { get; set; }
    [Parameter] public EventCallback<IEnumerable<object>> ExpandedItemsChanged { get; set; }
    [Parameter] public RenderFragment PanelBarBindings { get; set; }

    protected override void OnParametersSet()
    {
        if (!ReferenceEquals(ExpandedItems, lastExpandedParameter))
        {
            expanded = ExpandedItems?.ToList() ?? new List<object>();
            lastExpandedParameter = ExpandedItems;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<TelerikPanelBar>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", PanelBarBindings);
        builder.CloseComponent();

        builder.OpenComponent<LateRender>(4);
        builder.AddComponentParameter(5, "Content", (RenderFragment)RenderItems);
        builder.CloseComponent();
    }

    private void RenderItems(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", "k-panelbar list-group");
        builder.AddAttribute(2, "role", "tree");
        // This stub renders a single flat level of items. The Telerik panel bar also nests child
        // items that it reads from a field of each item, and this stub never reads that field.
        foreach (var item in Data ?? Enumerable.Empty<object>())
        {
            var isExpanded = expanded.Contains(item);
            builder.OpenElement(3, "li");
            builder.AddAttribute(4, "class", Css.Classes("k-panelbar-item list-group-item", isExpanded ? "k-expanded" : null));
            builder.AddAttribute(5, "role", "treeitem");
            builder.AddAttribute(6, "aria-expanded", isExpanded ? "true" : "false");
            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "type", "button");
            builder.AddAttribute(9, "class", "k-link k-header btn w-100 text-start");
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleAsync(item)));
            if (Binding?.HeaderTemplate is { } header)
            {
                builder.AddContent(11, header(item));
            }
            else
            {
                // Without a HeaderTemplate, the stub shows the item's ToString(). The Telerik
                // panel bar takes the header text from the field named by its TextField parameter.
                builder.AddContent(12, item?.ToString());
            }

            builder.CloseElement();
            if (isExpanded && Binding?.ContentTemplate is { } content)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "k-panelbar-content");
                builder.AddContent(15, content(item));
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private async Task ToggleAsync(object item)
    {
        var next = expanded.Contains(item)
            ? expanded.Where(open => !Equals(open, item)).ToList()
            : ExpandMode == PanelBarExpandMode.Single ? new List<object> { item } : expanded.Append(item).ToList();
        expanded = next;
        await ExpandedItemsChanged.InvokeAsync(next);
    }
}

/// <summary>The header and content templates of the items of the <see cref="TelerikPanelBar"/> it is declared in.</summary>
public class PanelBarBinding : ComponentBase, IDisposable
{
    [CascadingParameter] private TelerikPanelBar PanelBar { get; set; }

    [Parameter] public RenderFragment<object> HeaderTemplate { get; set; }
    [Parameter] public RenderFragment<object> ContentTemplate { get; set; }

    protected override void OnInitialized()
    {
        if (PanelBar is not null)
        {
            PanelBar.Binding = this;
        }
    }

    public void Dispose()
    {
        if (PanelBar?.Binding == this)
        {
            PanelBar.Binding = null;
        }
    }
}
