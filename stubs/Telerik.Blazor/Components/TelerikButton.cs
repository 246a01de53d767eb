// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// A button. The Icon is a FontAwesome class string (rendered as &lt;i class&gt;), an SvgIcon or a
/// FontIcon; ButtonType.Submit inside a form submits it.
/// </summary>
public class TelerikButton : ComponentBase
{
    [Parameter] public string Id { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string Title { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public ButtonType ButtonType { get; set; } = ButtonType.Button;
    [Parameter] public object Icon { get; set; }
    [Parameter] public string ThemeColor { get; set; }
    [Parameter] public string FillMode { get; set; }
    [Parameter] public string Size { get; set; }
    [Parameter] public int? TabIndex { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible)
        {
            return;
        }

        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", ButtonType == ButtonType.Submit ? "submit" : "button");
        builder.AddAttribute(2, "id", Id);
        builder.AddAttribute(3, "class", Css.Classes(ButtonClasses(ThemeColor, FillMode, Size), Class));
        builder.AddAttribute(4, "title", Title);
        builder.AddAttribute(5, "disabled", !Enabled);
        builder.AddAttribute(6, "tabindex", TabIndex);
        builder.AddAttribute(7, "onclick", OnClick);
        // A badge in the content sits on the button's corner.
        builder.AddAttribute(10, "style", "position:relative;");
        builder.AddContent(8, Internal.Icon.Of(Icon));
        builder.AddContent(9, ChildContent);
        builder.CloseElement();
    }

    internal static string ButtonClasses(string themeColor, string fillMode, string size)
    {
        // In this stub an unset ThemeColor becomes secondary, which gives k-button-solid-secondary
        // and btn-secondary, while Telerik's button defaults to the base theme colour.
        var theme = themeColor is { Length: > 0 } ? (themeColor == "error" ? "danger" : themeColor) : "secondary";
        var fill = fillMode is { Length: > 0 } ? fillMode : "solid";
        var bootstrap = fill switch
        {
            "outline" => "btn-outline-" + theme,
            "flat" or "link" or "clear" => "btn-link",
            _ => "btn-" + theme
        };
        return Css.Classes("k-button", $"k-button-{fill}", $"k-button-{fill}-{theme}", size is { Length: > 0 } ? "k-button-" + size : null,
            "btn", bootstrap, size is "sm" or "lg" ? "btn-" + size : null);
    }
}
