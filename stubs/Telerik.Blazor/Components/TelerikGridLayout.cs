// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>A CSS grid whose columns and rows are declared by GridLayoutColumn and GridLayoutRow.</summary>
public class TelerikGridLayout : ComponentBase
{
    internal List<GridLayoutColumn> Columns { get; } = new();
    internal List<GridLayoutRow> Rows { get; } = new();

    [Parameter] public string Class { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string ColumnSpacing { get; set; }
    [Parameter] public string RowSpacing { get; set; }
    [Parameter] public GridLayoutVerticalAlign VerticalAlign { get; set; }
    [Parameter] public RenderFragment GridLayoutColumns { get; set; }
    [Parameter] public RenderFragment GridLayoutRows { get; set; }
    [Parameter] public RenderFragment GridLayoutItems { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<TelerikGridLayout>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(declarations =>
        {
            declarations.AddContent(0, GridLayoutColumns);
            declarations.AddContent(1, GridLayoutRows);
        }));
        builder.CloseComponent();

        builder.OpenComponent<LateRender>(4);
        builder.AddComponentParameter(5, "Content", (RenderFragment)RenderLayout);
        builder.CloseComponent();
    }

    private void RenderLayout(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-grid-layout", Class));
        // VerticalAlign is never read and items always stretch, whereas Telerik's grid layout
        // aligns its items vertically according to that parameter.
        builder.AddAttribute(2, "style", Css.Style(
            ("display", "grid"),
            ("grid-template-columns", string.Join(" ", Columns.Select(column => string.IsNullOrEmpty(column.Width) ? "1fr" : column.Width))),
            ("grid-template-rows", string.Join(" ", Rows.Select(row => string.IsNullOrEmpty(row.Height) ? "auto" : row.Height))),
            ("column-gap", ColumnSpacing),
            ("row-gap", RowSpacing),
            ("align-items", "stretch"),
            ("width", Width?.TrimEnd(';'))));
        builder.AddContent(3, GridLayoutItems);
        builder.CloseElement();
    }
}

public class GridLayoutColumn : ComponentBase, IDisposable
{
    [CascadingParameter] private TelerikGridLayout Layout { get; set; }

    [Parameter] public string Width { get; set; }

    protected override void OnInitialized() => Layout?.Columns.Add(this);

    public void Dispose() => Layout?.Columns.Remove(this);
}

public class GridLayoutRow : ComponentBase, IDisposable
{
    [CascadingParameter] private TelerikGridLayout Layout { get; set; }

    [Parameter] public string Height { get; set; }

    protected override void OnInitialized() => Layout?.Rows.Add(this);

    public void Dispose() => Layout?.Rows.Remove(this);
}

public class GridLayoutItem : ComponentBase
{
    [Parameter] public int? Row { get; set; }
    [Parameter] public int? Column { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-grid-layout-item", Class));
        builder.AddAttribute(2, "style", Css.Style(("grid-row", Row?.ToString()), ("grid-column", Column?.ToString())));
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
