// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Globalization;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;
using Telerik.DataSource;

namespace Telerik.Blazor.Components;

/// <summary>
/// A table of Data through the declared columns, with toolbar and search box, filtering (state),
/// sorting (header click), paging, grouping (state) with collapsible groups, aggregates in column
/// footers, detail rows, row click/render events, single selection and a popup editor for "Add".
/// </summary>
public class TelerikGrid<TItem> : ComponentBase, IGridHost
{
    private const int DefaultPageSize = 10;
    private readonly List<GridColumnBase> columns = new();
    private readonly List<GridAggregate> aggregates = new();
    private GridState<TItem> state = new();
    private string search = string.Empty;
    private int page = 1;
    private bool hasSelection;
    private TItem selected;
    private bool inserting;
    private TItem inserted;

    [Parameter] public IEnumerable<TItem> Data { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public string Size { get; set; }
    [Parameter] public bool Pageable { get; set; }
    [Parameter] public int PageSize { get; set; } = DefaultPageSize;
    [Parameter] public bool Sortable { get; set; }
    [Parameter] public SortMode SortMode { get; set; }
    /// <summary>
    /// Groupable is never read here, so no group panel is drawn and grouping comes only from
    /// GroupDescriptors in the state, whereas the Telerik grid lets the user drag column headers
    /// into a group panel.
    /// </summary>
    [Parameter] public bool Groupable { get; set; }
    /// <summary>
    /// FilterMode and FilterMenuType are never read here, so no filter row or filter menu is drawn
    /// and filters come only from the state, whereas the Telerik grid renders the chosen filter UI.
    /// </summary>
    [Parameter] public GridFilterMode FilterMode { get; set; }
    [Parameter] public FilterMenuType FilterMenuType { get; set; }
    /// <summary>
    /// Navigable, Resizable, Reorderable and ShowColumnMenu are accepted but have no effect in this
    /// stub, while the Telerik grid gives keyboard navigation, column resizing, column reordering
    /// and a column menu when they are set.
    /// </summary>
    [Parameter] public bool Navigable { get; set; }
    [Parameter] public bool Resizable { get; set; }
    [Parameter] public bool Reorderable { get; set; }
    [Parameter] public bool Responsive { get; set; }
    [Parameter] public bool ShowColumnMenu { get; set; }
    [Parameter] public decimal RowHeight { get; set; }
    [Parameter] public GridScrollMode? ScrollMode { get; set; }
    [Parameter] public GridSelectionMode SelectionMode { get; set; }
    [Parameter] public GridEditMode EditMode { get; set; }
    [Parameter] public EventCallback<GridCommandEventArgs> OnCreate { get; set; }
    [Parameter] public EventCallback<GridCommandEventArgs> OnCancel { get; set; }
    [Parameter] public EventCallback<GridRowClickEventArgs> OnRowClick { get; set; }
    [Parameter] public EventCallback<GridRowClickEventArgs> RowClick { get; set; }
    [Parameter] public Action<GridRowRenderEventArgs> OnRowRender { get; set; }
    [Parameter] public Action<GridRowRenderEventArgs> RowRender { get; set; }
    [Parameter] public EventCallback<GridStateEventArgs<TItem>> OnStateInit { get; set; }
    [Parameter] public RenderFragment GridColumns { get; set; }
    [Parameter] public RenderFragment GridToolBarTemplate { get; set; }
    [Parameter] public RenderFragment GridAggregates { get; set; }
    [Parameter] public RenderFragment GridSettings { get; set; }
    [Parameter] public RenderFragment<TItem> DetailTemplate { get; set; }
    [Parameter] public RenderFragment NoDataTemplate { get; set; }

    string IGridHost.PopupMaxHeight { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var args = new GridStateEventArgs<TItem> { GridState = new GridState<TItem>() };
        await OnStateInit.InvokeAsync(args);
        Adopt(args.GridState);
    }

    /// <summary>A copy of the current state; change it and pass it to <see cref="SetStateAsync"/>.</summary>
    public GridState<TItem> GetState() => new()
    {
        SortDescriptors = state.SortDescriptors.ToList(),
        GroupDescriptors = state.GroupDescriptors.ToList(),
        CollapsedGroups = state.CollapsedGroups.ToList(),
        FilterDescriptors = Copy(state.FilterDescriptors),
        ExpandedItems = state.ExpandedItems.ToList(),
        InsertedItem = inserting ? inserted : default
    };

    public Task SetStateAsync(GridState<TItem> newState)
    {
        Adopt(newState);
        return InvokeAsync(StateHasChanged);
    }

    /// <summary>Reads Data again, e.g. after the list was changed in place.</summary>
    public void Rebind() => _ = InvokeAsync(StateHasChanged);

    private void Adopt(GridState<TItem> newState)
    {
        newState ??= new GridState<TItem>();
        // InsertedItem of the given state is not copied, so passing one to SetStateAsync does not
        // open the popup editor in this stub; only a GridCommandButton with Command "Add" starts
        // an insert.
        state = new GridState<TItem>
        {
            SortDescriptors = newState.SortDescriptors?.ToList() ?? new List<SortDescriptor>(),
            GroupDescriptors = newState.GroupDescriptors?.ToList() ?? new List<GroupDescriptor>(),
            CollapsedGroups = newState.CollapsedGroups?.ToList() ?? new List<int>(),
            FilterDescriptors = Copy(newState.FilterDescriptors),
            ExpandedItems = newState.ExpandedItems?.ToList() ?? new List<TItem>()
        };
        // This stub's state carries no page, so every OnStateInit or SetStateAsync sends the grid
        // back to page 1.
        page = 1;
    }

    private static FilterDescriptorCollection Copy(FilterDescriptorCollection filters)
    {
        var copy = new FilterDescriptorCollection();
        foreach (var filter in filters ?? new FilterDescriptorCollection())
        {
            copy.Add(filter);
        }

        return copy;
    }

    void IGridHost.Add(object part)
    {
        switch (part)
        {
            case GridColumnBase column:
                columns.Add(column);
                break;
            case GridAggregate aggregate:
                aggregates.Add(aggregate);
                break;
        }
    }

    void IGridHost.Remove(object part)
    {
        switch (part)
        {
            case GridColumnBase column:
                columns.Remove(column);
                break;
            case GridAggregate aggregate:
                aggregates.Remove(aggregate);
                break;
        }
    }

    Task IGridHost.SearchAsync(string text)
    {
        search = text;
        page = 1;
        return InvokeAsync(StateHasChanged);
    }

    void IGridHost.StartInsert()
    {
        inserted = (TItem)Activator.CreateInstance(typeof(TItem));
        inserting = true;
        _ = InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<IGridHost>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(parts =>
        {
            parts.AddContent(0, GridColumns);
            parts.AddContent(1, GridAggregates);
            parts.AddContent(2, GridSettings);
            parts.OpenComponent<LateRender>(3);
            parts.AddComponentParameter(4, "Content", (RenderFragment)RenderGrid);
            parts.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private List<TItem> View()
    {
        IEnumerable<TItem> rows = Data ?? Enumerable.Empty<TItem>();
        rows = rows.Where(item => state.FilterDescriptors.All(filter => Matches(filter, item)));
        if (!string.IsNullOrWhiteSpace(search))
        {
            var fields = SearchFields();
            rows = rows.Where(item => fields.Any(field =>
                FieldReader.GetValue(item, field) is string text && text.Contains(search, StringComparison.CurrentCultureIgnoreCase)));
        }

        IOrderedEnumerable<TItem> sorted = null;
        foreach (var sort in state.SortDescriptors.Where(sort => !string.IsNullOrEmpty(sort.Member)))
        {
            Func<TItem, object> key = item => FieldReader.GetValue(item, sort.Member);
            var descending = sort.SortDirection == ListSortDirection.Descending;
            sorted = sorted is null
                ? descending ? rows.OrderByDescending(key, Comparer<object>.Default) : rows.OrderBy(key, Comparer<object>.Default)
                : descending ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default);
        }

        return (sorted ?? rows).ToList();
    }

    private List<string> SearchFields()
    {
        var fields = columns.OfType<GridColumn>()
            .Where(column => !string.IsNullOrEmpty(column.Field) && FieldReader.GetMemberType(typeof(TItem), column.Field) == typeof(string))
            .Select(column => column.Field)
            .Distinct()
            .ToList();
        return fields.Count > 0
            ? fields
            : typeof(TItem).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.PropertyType == typeof(string)).Select(p => p.Name).ToList();
    }

    /// <summary>
    /// The filter's operator is ignored and a plain descriptor only tests for equal values, so a
    /// filter such as Contains or IsGreaterThan is treated as an equality test here, unlike the
    /// Telerik grid, which applies the operator. A composite with no inner filters matches every
    /// item.
    /// </summary>
    private static bool Matches(IFilterDescriptor filter, object item) => filter switch
    {
        FilterDescriptor plain => SameValue(FieldReader.GetValue(item, plain.Member), plain.Value),
        CompositeFilterDescriptor composite when composite.FilterDescriptors.Count > 0 => composite.LogicalOperator == FilterCompositionLogicalOperator.Or
            ? composite.FilterDescriptors.Any(inner => Matches(inner, item))
            : composite.FilterDescriptors.All(inner => Matches(inner, item)),
        _ => true
    };

    private static bool SameValue(object left, object right) =>
        Equals(left, right) || (left is not null && right is not null && Convert.ToString(left, CultureInfo.InvariantCulture) == Convert.ToString(right, CultureInfo.InvariantCulture));

    private void RenderGrid(RenderTreeBuilder builder)
    {
        var view = View();
        // With ScrollMode Virtual the pager is turned off and the whole view renders at once,
        // whereas the Telerik grid keeps the rows out of the DOM until they scroll into view.
        var paged = Pageable && ScrollMode != GridScrollMode.Virtual;
        var size = PageSize > 0 ? PageSize : DefaultPageSize;
        var pages = Math.Max(1, (view.Count + size - 1) / size);
        page = Math.Clamp(page, 1, pages);
        var rows = paged ? view.Skip((page - 1) * size).Take(size).ToList() : view;
        var shown = columns.Where(column => column is not GridColumn data || data.Visible != false).ToList();
        var span = shown.Count + (DetailTemplate is null ? 0 : 1);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-grid", Size is { Length: > 0 } ? "k-grid-" + Size : null, Class));
        builder.AddAttribute(2, "style", "display:flex;flex-direction:column;max-width:100%;" + Css.Style(("width", Width), ("height", Height)));

        if (GridToolBarTemplate is not null)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "k-toolbar k-grid-toolbar");
            builder.AddAttribute(5, "role", "toolbar");
            builder.AddAttribute(6, "style", "display:flex;flex-wrap:wrap;align-items:center;gap:8px;padding:4px 0;");
            builder.AddContent(7, GridToolBarTemplate);
            builder.CloseElement();
        }

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "k-grid-content");
        builder.AddAttribute(10, "style", "flex:1;overflow:auto;");
        builder.OpenElement(11, "table");
        builder.AddAttribute(12, "class", Css.Classes("k-grid-table table", Size == "sm" ? "table-sm" : null, SelectionMode != GridSelectionMode.None ? "table-hover" : null));
        builder.AddContent(13, RenderHeader(shown));

        builder.OpenElement(14, "tbody");
        if (rows.Count == 0)
        {
            builder.OpenElement(15, "tr");
            builder.AddAttribute(16, "class", "k-grid-norecords");
            builder.OpenElement(17, "td");
            builder.AddAttribute(18, "colspan", span);
            if (NoDataTemplate is not null)
            {
                builder.AddContent(19, NoDataTemplate);
            }
            else
            {
                builder.OpenComponent<GridNoData>(20);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
        else if (state.GroupDescriptors.FirstOrDefault(group => !string.IsNullOrEmpty(group.Member)) is { } grouping)
        {
            // Only the first group descriptor with a Member is applied, so a second descriptor
            // adds no nested level, whereas the Telerik grid nests one group level per descriptor.
            builder.AddContent(21, RenderGroups(rows, grouping, shown, span));
        }
        else
        {
            foreach (var item in rows)
            {
                builder.AddContent(22, RenderRow(item, shown, span));
            }
        }

        builder.CloseElement();
        builder.AddContent(23, RenderFooter(view, shown));
        builder.CloseElement();
        builder.CloseElement();

        if (paged)
        {
            builder.AddContent(24, RenderPager(view.Count, size, pages));
        }

        builder.CloseElement();

        if (inserting)
        {
            builder.AddContent(25, RenderPopupEditor());
        }
    }

    private RenderFragment RenderHeader(List<GridColumnBase> shown) => builder =>
    {
        builder.OpenElement(0, "thead");
        builder.OpenElement(1, "tr");
        if (DetailTemplate is not null)
        {
            builder.OpenElement(2, "th");
            builder.AddAttribute(3, "class", "k-hierarchy-cell");
            builder.AddAttribute(4, "style", "width:32px;");
            builder.CloseElement();
        }

        foreach (var column in shown)
        {
            var data = column as GridColumn;
            var sortable = Sortable && data is { Sortable: true, Field.Length: > 0 };
            var sort = sortable ? state.SortDescriptors.FirstOrDefault(s => s.Member == data.Field) : null;
            builder.OpenElement(5, "th");
            builder.AddAttribute(6, "class", Css.Classes("k-header", sortable ? "k-sortable" : null, sort is null ? null : "k-sorted"));
            builder.AddAttribute(7, "style", Css.Style(("width", column.Width), ("text-align", Align(data)), ("cursor", sortable ? "pointer" : null)));
            builder.AddAttribute(8, "aria-sort", sort is null ? null : sort.SortDirection == ListSortDirection.Ascending ? "ascending" : "descending");
            if (sortable)
            {
                builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleSort(data.Field)));
            }

            if (data?.HeaderTemplate is not null)
            {
                builder.AddContent(10, data.HeaderTemplate);
            }
            else
            {
                builder.AddContent(11, data?.Title ?? data?.Field);
            }

            if (sort is not null)
            {
                builder.OpenElement(12, "span");
                builder.AddAttribute(13, "class", "k-sort-icon ms-1");
                builder.AddContent(14, sort.SortDirection == ListSortDirection.Ascending ? "\u25B2" : "\u25BC");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    };

    private void ToggleSort(string field)
    {
        var sorts = state.SortDescriptors.ToList();
        var current = sorts.FirstOrDefault(sort => sort.Member == field);
        if (SortMode == SortMode.Single)
        {
            sorts.RemoveAll(sort => sort.Member != field);
        }

        if (current is null)
        {
            sorts.Add(new SortDescriptor { Member = field, SortDirection = ListSortDirection.Ascending });
        }
        else if (current.SortDirection == ListSortDirection.Ascending)
        {
            sorts[sorts.IndexOf(current)] = new SortDescriptor { Member = field, SortDirection = ListSortDirection.Descending };
        }
        else
        {
            sorts.Remove(current);
        }

        state.SortDescriptors = sorts;
    }

    private RenderFragment RenderGroups(List<TItem> rows, GroupDescriptor grouping, List<GridColumnBase> shown, int span) => builder =>
    {
        var groups = rows.GroupBy(item => FieldReader.GetValue(item, grouping.Member)).ToList();
        groups = grouping.SortDirection == ListSortDirection.Descending
            ? groups.OrderByDescending(group => group.Key, Comparer<object>.Default).ToList()
            : groups.OrderBy(group => group.Key, Comparer<object>.Default).ToList();
        var column = columns.OfType<GridColumn>().FirstOrDefault(c => c.Field == grouping.Member);

        for (var index = 0; index < groups.Count; index++)
        {
            var group = groups[index];
            var number = index;
            var collapsed = state.CollapsedGroups.Contains(index);
            builder.OpenElement(0, "tr");
            builder.AddAttribute(1, "class", "k-grouping-row table-light");
            builder.OpenElement(2, "td");
            builder.AddAttribute(3, "colspan", span);
            builder.OpenElement(4, "button");
            builder.AddAttribute(5, "type", "button");
            builder.AddAttribute(6, "class", "k-icon btn btn-sm btn-link");
            builder.AddAttribute(7, "aria-expanded", collapsed ? "false" : "true");
            builder.AddAttribute(8, "aria-label", collapsed ? "Aufklappen" : "Zuklappen");
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleGroup(number)));
            builder.AddContent(10, collapsed ? "\u25B8" : "\u25BE");
            builder.CloseElement();
            if (column?.GroupHeaderTemplate is not null)
            {
                builder.AddContent(11, column.GroupHeaderTemplate(new GroupHeaderTemplateContext { Value = group.Key, Count = group.Count() }));
            }
            else
            {
                builder.AddContent(12, $"{column?.Title ?? grouping.Member}: {group.Key}");
            }

            builder.CloseElement();
            builder.CloseElement();
            if (!collapsed)
            {
                foreach (var item in group)
                {
                    builder.AddContent(13, RenderRow(item, shown, span));
                }
            }
        }
    };

    private void ToggleGroup(int index)
    {
        if (!state.CollapsedGroups.Remove(index))
        {
            state.CollapsedGroups.Add(index);
        }
    }

    private RenderFragment RenderRow(TItem item, List<GridColumnBase> shown, int span) => builder =>
    {
        var render = new GridRowRenderEventArgs { Item = item };
        OnRowRender?.Invoke(render);
        RowRender?.Invoke(render);
        var isSelected = hasSelection && EqualityComparer<TItem>.Default.Equals(item, selected);
        var expanded = DetailTemplate is not null && state.ExpandedItems.Contains(item);

        builder.OpenElement(0, "tr");
        builder.AddAttribute(1, "class", Css.Classes("k-master-row", render.Class, isSelected ? "k-selected table-active" : null));
        builder.AddAttribute(2, "aria-selected", isSelected ? "true" : null);
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RowClickedAsync(item)));
        if (DetailTemplate is not null)
        {
            builder.OpenElement(4, "td");
            builder.AddAttribute(5, "class", "k-hierarchy-cell");
            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "type", "button");
            builder.AddAttribute(8, "class", "k-icon btn btn-sm btn-link");
            builder.AddAttribute(9, "aria-expanded", expanded ? "true" : "false");
            builder.AddAttribute(10, "aria-label", expanded ? "Details zuklappen" : "Details aufklappen");
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleDetail(item)));
            builder.AddEventStopPropagationAttribute(12, "onclick", true);
            builder.AddContent(13, expanded ? "\u2212" : "+");
            builder.CloseElement();
            builder.CloseElement();
        }

        foreach (var column in shown)
        {
            builder.OpenElement(14, "td");
            builder.AddAttribute(15, "style", Css.Style(("text-align", Align(column as GridColumn))));
            switch (column)
            {
                case GridCommandColumn commands:
                    builder.OpenComponent<CascadingValue<GridRow>>(16);
                    builder.AddComponentParameter(17, "Value", new GridRow(item));
                    builder.AddComponentParameter(18, "ChildContent", commands.ChildContent?.Invoke(item));
                    builder.CloseComponent();
                    break;
                case GridColumn { Template: not null } templated:
                    builder.AddContent(19, templated.Template(item));
                    break;
                case GridColumn data:
                    builder.AddContent(20, FieldReader.Format(FieldReader.GetValue(item, data.Field), data.DisplayFormat));
                    break;
            }

            builder.CloseElement();
        }

        builder.CloseElement();
        if (expanded)
        {
            builder.OpenElement(21, "tr");
            builder.AddAttribute(22, "class", "k-detail-row");
            builder.OpenElement(23, "td");
            builder.AddAttribute(24, "colspan", span);
            builder.AddAttribute(25, "class", "k-detail-cell");
            builder.AddContent(26, DetailTemplate(item));
            builder.CloseElement();
            builder.CloseElement();
        }
    };

    private async Task RowClickedAsync(TItem item)
    {
        if (SelectionMode == GridSelectionMode.Single)
        {
            hasSelection = true;
            selected = item;
        }

        var args = new GridRowClickEventArgs { Item = item };
        await OnRowClick.InvokeAsync(args);
        await RowClick.InvokeAsync(args);
    }

    private void ToggleDetail(TItem item)
    {
        if (!state.ExpandedItems.Remove(item))
        {
            state.ExpandedItems.Add(item);
        }
    }

    private RenderFragment RenderFooter(List<TItem> view, List<GridColumnBase> shown) => builder =>
    {
        if (!shown.OfType<GridColumn>().Any(column => column.FooterTemplate is not null))
        {
            return;
        }

        builder.OpenElement(0, "tfoot");
        builder.OpenElement(1, "tr");
        builder.AddAttribute(2, "class", "k-footer-template");
        if (DetailTemplate is not null)
        {
            builder.OpenElement(3, "td");
            builder.CloseElement();
        }

        foreach (var column in shown)
        {
            builder.OpenElement(4, "td");
            if (column is GridColumn { FooterTemplate: not null } data)
            {
                // Only a declared Sum is computed here, and Count is filled in whether or not a
                // Count aggregate is declared; the Telerik grid also computes declared Average,
                // Min and Max aggregates.
                var sums = aggregates.Any(a => a.Field == data.Field && a.Aggregate == GridAggregateType.Sum);
                builder.AddContent(5, data.FooterTemplate(new FooterTemplateContext
                {
                    Count = view.Count,
                    Sum = sums ? view.Sum(item => Convert.ToDecimal(FieldReader.GetValue(item, data.Field) ?? 0m, CultureInfo.InvariantCulture)) : null
                }));
            }

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    };

    private RenderFragment RenderPager(int total, int size, int pages) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-pager");
        builder.AddAttribute(2, "style", "display:flex;flex-wrap:wrap;align-items:center;gap:4px;padding:4px 0;");
        builder.AddContent(3, PagerButton("\u2039", "Vorherige Seite", page - 1, page > 1));
        for (var number = 1; number <= pages; number++)
        {
            builder.AddContent(4, PagerButton(number.ToString(CultureInfo.InvariantCulture), $"Seite {number}", number, number != page));
        }

        builder.AddContent(5, PagerButton("\u203A", "Nächste Seite", page + 1, page < pages));
        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "class", "k-pager-info ms-auto small");
        builder.AddContent(8, total == 0 ? "Keine Einträge" : $"{(page - 1) * size + 1} - {Math.Min(page * size, total)} von {total} Einträgen");
        builder.CloseElement();
        builder.CloseElement();
    };

    private RenderFragment PagerButton(string text, string label, int target, bool enabled) => builder =>
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", Css.Classes("k-pager-nav btn btn-sm", target == page ? "k-selected btn-primary" : "btn-outline-secondary"));
        builder.AddAttribute(3, "aria-label", label);
        builder.AddAttribute(4, "disabled", !enabled);
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => page = target));
        builder.AddContent(6, text);
        builder.CloseElement();
    };

    private RenderFragment RenderPopupEditor() => builder =>
    {
        var maxHeight = ((IGridHost)this).PopupMaxHeight ?? "90vh";
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        builder.AddAttribute(2, "style", "position:fixed;inset:0;background:rgba(0,0,0,.5);z-index:10000;");
        builder.CloseElement();
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-window k-grid-edit-window");
        builder.AddAttribute(5, "role", "dialog");
        builder.AddAttribute(6, "style", $"position:fixed;top:50%;left:50%;transform:translate(-50%,-50%);z-index:10001;min-width:320px;max-width:90vw;max-height:{maxHeight};overflow:auto;background:#fff;border:1px solid #ccc;border-radius:4px;padding:16px;");
        // Every field without an EditorTemplate gets a plain text input, and the typed text goes
        // back through FieldReader.SetValue; the Telerik popup editor instead picks an editor from
        // the field's type.
        foreach (var column in columns.OfType<GridColumn>().Where(c => c.Editable && c.Visible != false && (c.EditorTemplate is not null || !string.IsNullOrEmpty(c.Field))))
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "k-form-field mb-3");
            builder.OpenElement(9, "label");
            builder.AddAttribute(10, "class", "k-form-label form-label");
            builder.AddContent(11, column.Title ?? column.Field);
            builder.CloseElement();
            if (column.EditorTemplate is not null)
            {
                builder.AddContent(12, column.EditorTemplate(inserted));
            }
            else
            {
                var field = column.Field;
                builder.OpenElement(13, "input");
                builder.AddAttribute(14, "type", "text");
                builder.AddAttribute(15, "class", "k-textbox form-control");
                builder.AddAttribute(16, "value", FieldReader.Format(FieldReader.GetValue(inserted, field), null));
                builder.AddAttribute(17, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => FieldReader.SetValue(inserted, field, e.Value)));
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "k-edit-buttons");
        builder.AddAttribute(20, "style", "display:flex;justify-content:flex-end;gap:8px;");
        builder.OpenElement(21, "button");
        builder.AddAttribute(22, "type", "button");
        builder.AddAttribute(23, "class", TelerikButton.ButtonClasses("primary", null, null));
        builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveInsertAsync));
        builder.AddContent(25, "Speichern");
        builder.CloseElement();
        builder.OpenElement(26, "button");
        builder.AddAttribute(27, "type", "button");
        builder.AddAttribute(28, "class", TelerikButton.ButtonClasses(null, null, null));
        builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelInsertAsync));
        builder.AddContent(30, "Abbrechen");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    };

    private async Task SaveInsertAsync()
    {
        var args = new GridCommandEventArgs { Item = inserted };
        await OnCreate.InvokeAsync(args);
        if (!args.IsCancelled)
        {
            inserting = false;
            inserted = default;
        }
    }

    private async Task CancelInsertAsync()
    {
        var args = new GridCommandEventArgs { Item = inserted };
        inserting = false;
        inserted = default;
        await OnCancel.InvokeAsync(args);
    }

    private static string Align(GridColumn column) => column?.TextAlign switch
    {
        ColumnTextAlign.Center => "center",
        ColumnTextAlign.Right => "right",
        _ => null
    };
}
