// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Telerik.DataSource;

namespace Telerik.Blazor.Components;

/// <summary>
/// Sorting, grouping, filtering, collapsed groups (by group index), expanded detail rows and the
/// item being inserted of a <see cref="TelerikGrid{TItem}"/>.
/// </summary>
public class GridState<TItem>
{
    public ICollection<SortDescriptor> SortDescriptors { get; set; } = new List<SortDescriptor>();
    public ICollection<GroupDescriptor> GroupDescriptors { get; set; } = new List<GroupDescriptor>();
    public ICollection<int> CollapsedGroups { get; set; } = new List<int>();
    public FilterDescriptorCollection FilterDescriptors { get; set; } = new();
    public ICollection<TItem> ExpandedItems { get; set; } = new List<TItem>();
    public TItem InsertedItem { get; set; }
}

public class GridStateEventArgs<TItem>
{
    public GridState<TItem> GridState { get; set; }
}

public class GridRowClickEventArgs
{
    public object Item { get; init; }
}

/// <summary>Raised for each row before it renders; a Class set here goes on the row.</summary>
public class GridRowRenderEventArgs
{
    public object Item { get; init; }
    public string Class { get; set; }
}

public class GridCommandEventArgs
{
    public object Item { get; init; }
    public bool IsCancelled { get; set; }
}

/// <summary>The aggregates of a column for its FooterTemplate: the row count and the declared Sum.</summary>
public class FooterTemplateContext
{
    public int? Count { get; init; }
    public decimal? Sum { get; init; }
}

/// <summary>The value and row count of a group for the GroupHeaderTemplate.</summary>
public class GroupHeaderTemplateContext
{
    public object Value { get; init; }
    public int? Count { get; init; }
}
