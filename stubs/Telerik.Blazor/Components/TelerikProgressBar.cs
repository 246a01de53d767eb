// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components;

public class TelerikProgressBar : ComponentBase
{
    [Parameter] public double Value { get; set; }
    [Parameter] public double Max { get; set; } = 100;
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var percent = Max <= 0 ? 0 : Math.Clamp(Value / Max * 100, 0, 100);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-progressbar progress");
        builder.AddAttribute(2, "role", "progressbar");
        builder.AddAttribute(3, "aria-valuenow", Value.ToString(CultureInfo.InvariantCulture));
        builder.AddAttribute(4, "aria-valuemax", Max.ToString(CultureInfo.InvariantCulture));
        builder.AddAttribute(5, "style", "position:relative;");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "k-progress-status-wrap k-selected progress-bar");
        builder.AddAttribute(8, "style", "width:" + percent.ToString("0.##", CultureInfo.InvariantCulture) + "%;");
        builder.CloseElement();
        builder.AddContent(9, ChildContent);
        builder.CloseElement();
    }
}

public class ProgressBarLabelTemplateContext
{
}

/// <summary>The label of the <see cref="TelerikProgressBar"/> it is placed in, centred over the bar.</summary>
public class ProgressBarLabel : ComponentBase
{
    [Parameter] public bool Visible { get; set; }
    [Parameter] public ProgressBarLabelPosition Position { get; set; }
    [Parameter] public RenderFragment<ProgressBarLabelTemplateContext> Template { get; set; }

    /// <summary>
    /// Position is ignored, so the label is always centred over the bar. The Telerik progress bar
    /// places it at the start, centre or end according to Position.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible || Template is null)
        {
            return;
        }

        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "k-progress-status");
        builder.AddAttribute(2, "style", "position:absolute;inset:0;display:flex;align-items:center;justify-content:center;");
        builder.AddContent(3, Template(new ProgressBarLabelTemplateContext()));
        builder.CloseElement();
    }
}
