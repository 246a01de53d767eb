// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// A half-circle gauge: the scale (ArcGaugeScale Min..Max) as a grey arc, the first
/// ArcGaugePointer's Value as a coloured arc over it and the ArcGaugeCenterLabel in the middle.
/// </summary>
public class TelerikArcGauge : ComponentBase
{
    internal ArcGaugeScale Scale { get; set; }
    internal List<ArcGaugePointer> Pointers { get; } = new();
    internal ArcGaugeCenterLabel CenterLabel { get; set; }

    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<TelerikArcGauge>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();

        builder.OpenComponent<LateRender>(4);
        builder.AddComponentParameter(5, "Content", (RenderFragment)RenderGauge);
        builder.CloseComponent();
    }

    private void RenderGauge(RenderTreeBuilder builder)
    {
        var min = Scale?.Min ?? 0;
        var max = Scale?.Max ?? 100;
        var pointer = Pointers.FirstOrDefault();
        var share = pointer is null || max <= min ? 0 : Math.Clamp((pointer.Value - min) / (max - min), 0, 1);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-gauge k-arcgauge");
        builder.AddAttribute(2, "style", "position:relative;display:inline-block;" + Css.Style(("width", Width), ("height", Height)));
        builder.OpenElement(3, "svg");
        builder.AddAttribute(4, "viewBox", "0 0 100 55");
        builder.AddAttribute(5, "style", "width:100%;height:100%;");
        builder.AddContent(6, Arc(1, "#e0e0e0"));
        if (share > 0)
        {
            builder.AddContent(7, Arc(share, pointer.Color ?? "#0d6efd"));
        }

        builder.CloseElement();
        if (CenterLabel?.Template is { } template && Pointers.Count > 0)
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "k-arcgauge-label");
            builder.AddAttribute(10, "style", "position:absolute;left:0;right:0;bottom:0;text-align:center;font-size:smaller;");
            builder.AddContent(11, template(new ArcGaugeCenterLabelTemplateContext { Pointers = Pointers }));
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>A pointer registers after the first render; the gauge then draws it.</summary>
    internal void AddPointer(ArcGaugePointer pointer)
    {
        Pointers.Add(pointer);
        StateHasChanged();
    }

    private static RenderFragment Arc(double share, string color) => builder =>
    {
        var angle = Math.PI * (1 - share);
        var x = 50 + 40 * Math.Cos(angle);
        var y = 50 - 40 * Math.Sin(angle);
        builder.OpenElement(0, "path");
        builder.AddAttribute(1, "d", string.Create(CultureInfo.InvariantCulture, $"M 10 50 A 40 40 0 0 1 {x:0.##} {y:0.##}"));
        builder.AddAttribute(2, "fill", "none");
        builder.AddAttribute(3, "stroke", color);
        builder.AddAttribute(4, "stroke-width", "8");
        builder.CloseElement();
    };
}

public class ArcGaugeCenterLabelTemplateContext
{
    public IList<ArcGaugePointer> Pointers { get; init; }
}

public class ArcGaugeCenterLabel : ComponentBase
{
    [CascadingParameter] private TelerikArcGauge Gauge { get; set; }

    [Parameter] public RenderFragment<ArcGaugeCenterLabelTemplateContext> Template { get; set; }

    protected override void OnParametersSet()
    {
        if (Gauge is not null)
        {
            Gauge.CenterLabel = this;
        }
    }
}

/// <summary>Holds the ArcGaugeScale.</summary>
public class ArcGaugeScales : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public class ArcGaugeScale : ComponentBase
{
    [CascadingParameter] private TelerikArcGauge Gauge { get; set; }

    [Parameter] public double Min { get; set; }
    [Parameter] public double Max { get; set; } = 100;

    protected override void OnParametersSet()
    {
        if (Gauge is not null)
        {
            Gauge.Scale = this;
        }
    }
}

/// <summary>Holds the ArcGaugePointers.</summary>
public class ArcGaugePointers : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public class ArcGaugePointer : ComponentBase, IDisposable
{
    [CascadingParameter] private TelerikArcGauge Gauge { get; set; }

    [Parameter] public double Value { get; set; }
    [Parameter] public string Color { get; set; }

    protected override void OnInitialized() => Gauge?.AddPointer(this);

    public void Dispose() => Gauge?.Pointers.Remove(this);
}
