// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>A range input from Min to Max in Step increments, with a tick label for every step.</summary>
public class TelerikSlider<TValue> : TelerikInputBase<TValue>
{
    [Parameter] public TValue Min { get; set; }
    [Parameter] public TValue Max { get; set; }
    [Parameter] public TValue Step { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public RenderFragment<TValue> SliderTickMarkTemplate { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var min = Number(Min);
        var max = Number(Max);
        var step = Number(Step) is > 0 and var s ? s : 1;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-slider", ValidationClass));
        builder.AddAttribute(2, "style", Css.Style(("width", Width)));
        builder.OpenElement(3, "input");
        builder.AddAttribute(4, "type", "range");
        builder.AddAttribute(5, "class", "form-range");
        builder.AddAttribute(6, "style", "width:100%;");
        builder.AddAttribute(7, "min", min.ToString(CultureInfo.InvariantCulture));
        builder.AddAttribute(8, "max", max.ToString(CultureInfo.InvariantCulture));
        builder.AddAttribute(9, "step", step.ToString(CultureInfo.InvariantCulture));
        builder.AddAttribute(10, "value", Number(Value).ToString(CultureInfo.InvariantCulture));
        builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            SetValueAsync(FieldReader.ConvertTo<TValue>(double.Parse(e.Value as string ?? "0", CultureInfo.InvariantCulture)))));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "k-slider-items");
        builder.AddAttribute(14, "style", "display:flex;justify-content:space-between;");
        for (var tick = min; tick <= max; tick += step)
        {
            var value = FieldReader.ConvertTo<TValue>(tick);
            builder.OpenElement(15, "span");
            builder.AddAttribute(16, "class", "k-tick small");
            if (SliderTickMarkTemplate is not null)
            {
                builder.AddContent(17, SliderTickMarkTemplate(value));
            }
            else
            {
                builder.AddContent(18, tick.ToString(CultureInfo.CurrentCulture));
            }

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private static double Number(TValue value) => value is null ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
}
