// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;

namespace Telerik.Blazor.Components;

/// <summary>What every column shares: it registers with the grid it is declared in and renders nothing itself.</summary>
public abstract class GridColumnBase : ComponentBase, IDisposable
{
    [CascadingParameter] private IGridHost Grid { get; set; }

    [Parameter] public string Width { get; set; }

    protected override void OnInitialized() => Grid?.Add(this);

    public void Dispose() => Grid?.Remove(this);
}

/// <summary>A data column: Field (a property path such as "A.B") shown by Template or with DisplayFormat.</summary>
public class GridColumn : GridColumnBase
{
    [Parameter] public string Field { get; set; }
    [Parameter] public string Title { get; set; }
    [Parameter] public bool? Visible { get; set; }
    [Parameter] public bool VisibleInColumnChooser { get; set; } = true;
    [Parameter] public string DisplayFormat { get; set; }
    [Parameter] public ColumnTextAlign? TextAlign { get; set; }
    [Parameter] public bool Sortable { get; set; } = true;
    [Parameter] public bool Filterable { get; set; } = true;
    [Parameter] public FilterMenuType FilterMenuType { get; set; }
    [Parameter] public bool Editable { get; set; } = true;
    [Parameter] public bool ShowColumnMenu { get; set; } = true;
    [Parameter] public bool ShowColumnChooser { get; set; } = true;
    [Parameter] public RenderFragment HeaderTemplate { get; set; }
    [Parameter] public RenderFragment<object> Template { get; set; }
    [Parameter] public RenderFragment<FooterTemplateContext> FooterTemplate { get; set; }
    [Parameter] public RenderFragment<GroupHeaderTemplateContext> GroupHeaderTemplate { get; set; }
    [Parameter] public RenderFragment<object> EditorTemplate { get; set; }
}

/// <summary>A column of command buttons; ChildContent gets the row item.</summary>
public class GridCommandColumn : GridColumnBase
{
    [Parameter] public RenderFragment<object> ChildContent { get; set; }
}

public class GridAggregate : ComponentBase
{
    [CascadingParameter] private IGridHost Grid { get; set; }

    [Parameter] public string Field { get; set; }
    [Parameter] public GridAggregateType Aggregate { get; set; }

    protected override void OnInitialized() => Grid?.Add(this);
}

public class GridPopupEditSettings : ComponentBase
{
    [CascadingParameter] private IGridHost Grid { get; set; }

    [Parameter] public string MaxHeight { get; set; }

    protected override void OnParametersSet()
    {
        if (Grid is not null)
        {
            Grid.PopupMaxHeight = MaxHeight;
        }
    }
}

/// <summary>What the parts declared in a grid (columns, aggregates, settings, toolbar tools) ask of it.</summary>
internal interface IGridHost
{
    string PopupMaxHeight { get; set; }
    void Add(object part);
    void Remove(object part);
    Task SearchAsync(string text);
    void StartInsert();
}

/// <summary>The row a command button is rendered in.</summary>
internal sealed record GridRow(object Item);
