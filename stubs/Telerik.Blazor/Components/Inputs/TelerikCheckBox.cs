// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>A check box bound to a bool or bool?.</summary>
public class TelerikCheckBox<TValue> : TelerikInputBase<TValue>
{
    /// <summary>
    /// A null bool? renders unchecked; this stub has no Indeterminate parameter, unlike the Telerik
    /// check box.
    /// </summary>
    [Parameter] public string Id { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public string Class { get; set; }
    [Parameter] public string Size { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "checkbox");
        builder.AddAttribute(2, "id", Id);
        builder.AddAttribute(3, "class", Css.Classes("k-checkbox form-check-input", Size is { Length: > 0 } ? "k-checkbox-" + Size : null, ValidationClass, Class));
        builder.AddAttribute(4, "disabled", !Enabled);
        builder.AddAttribute(5, "checked", Value is true);
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(FieldReader.ConvertTo<TValue>(e.Value is true))));
        builder.SetUpdatesAttributeName("checked");
        builder.CloseElement();
    }
}

/// <summary>An on/off switch; OnChange gets the new value.</summary>
public class TelerikSwitch<TValue> : TelerikInputBase<TValue>
{
    [Parameter] public string Class { get; set; }
    [Parameter] public string Size { get; set; }
    [Parameter] public EventCallback<object> OnChange { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The switch has no Enabled parameter or on/off labels here, unlike the Telerik switch.
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", Css.Classes("k-switch form-check form-switch", Size is { Length: > 0 } ? "k-switch-" + Size : null, Class));
        builder.AddAttribute(2, "style", "display:inline-block;");
        builder.OpenElement(3, "input");
        builder.AddAttribute(4, "type", "checkbox");
        builder.AddAttribute(5, "role", "switch");
        builder.AddAttribute(6, "class", "form-check-input");
        builder.AddAttribute(7, "checked", Value is true);
        builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleAsync));
        builder.SetUpdatesAttributeName("checked");
        builder.CloseElement();
        builder.CloseElement();
    }

    private async Task ToggleAsync(ChangeEventArgs e)
    {
        var value = FieldReader.ConvertTo<TValue>(e.Value is true);
        if (await SetValueAsync(value))
        {
            await OnChange.InvokeAsync(value);
        }
    }
}
