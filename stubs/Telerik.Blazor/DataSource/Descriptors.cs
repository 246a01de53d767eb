// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Collections.ObjectModel;

namespace Telerik.DataSource;

public enum ListSortDirection
{
    Ascending,
    Descending
}

public enum FilterOperator
{
    IsEqualTo
}

public enum FilterCompositionLogicalOperator
{
    And,
    Or
}

public class SortDescriptor
{
    public string Member { get; set; }
    public ListSortDirection SortDirection { get; set; }
}

public class GroupDescriptor
{
    public string Member { get; set; }
    public Type MemberType { get; set; }
    public ListSortDirection SortDirection { get; set; }
}

/// <summary>A filter in a grid state: a <see cref="FilterDescriptor"/> or a <see cref="CompositeFilterDescriptor"/>.</summary>
public interface IFilterDescriptor
{
}

public class FilterDescriptor : IFilterDescriptor
{
    public FilterDescriptor()
    {
    }

    public FilterDescriptor(string member, FilterOperator filterOperator, object value)
    {
        Member = member;
        Operator = filterOperator;
        Value = value;
    }

    public string Member { get; set; }
    public Type MemberType { get; set; }
    public FilterOperator Operator { get; set; }
    public object Value { get; set; }
}

public class CompositeFilterDescriptor : IFilterDescriptor
{
    public FilterDescriptorCollection FilterDescriptors { get; set; } = new();
    public FilterCompositionLogicalOperator LogicalOperator { get; set; }
}

public class FilterDescriptorCollection : Collection<IFilterDescriptor>
{
    /// <summary>
    /// The top-level filters that test <paramref name="member"/>: plain descriptors for it and
    /// composites that contain one, so a caller can remove its earlier filter on that member.
    /// </summary>
    public IEnumerable<IFilterDescriptor> GetFiltersForMember(string member) =>
        this.Where(filter => Refers(filter, member)).ToList();

    private static bool Refers(IFilterDescriptor filter, string member) => filter switch
    {
        FilterDescriptor plain => plain.Member == member,
        CompositeFilterDescriptor composite => composite.FilterDescriptors.Any(inner => Refers(inner, member)),
        _ => false
    };
}
