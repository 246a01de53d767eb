// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

public class TelerikTextBox : TelerikInputBase<string>
{
    [Parameter] public string Id { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public bool Password { get; set; }
    [Parameter] public string AutoComplete { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // This stub renders one bare input that carries the k-textbox classes, while Telerik wraps
        // its input in a span that carries them.
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", Password ? "password" : "text");
        builder.AddAttribute(2, "id", Id);
        builder.AddAttribute(3, "class", Css.Classes("k-textbox k-input form-control", ValidationClass));
        builder.AddAttribute(4, "style", Css.Style(("width", Width)));
        builder.AddAttribute(5, "autocomplete", AutoComplete);
        builder.AddAttribute(6, "disabled", !Enabled);
        builder.AddAttribute(7, "value", Value);
        builder.AddAttribute(8, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value as string)));
        builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value as string)));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
    }
}
