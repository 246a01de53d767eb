// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>A round or square frame around an image or initials.</summary>
public class TelerikAvatar : ComponentBase
{
    [Parameter] public AvatarType Type { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public string Rounded { get; set; }
    [Parameter] public string Size { get; set; }
    [Parameter] public string ThemeColor { get; set; }
    [Parameter] public string FillMode { get; set; }
    [Parameter] public bool Bordered { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var side = Size switch { "sm" => "32px", "lg" => "64px", _ => "48px" };
        var outline = FillMode == "outline";
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", Css.Classes("k-avatar", Type == AvatarType.Image ? "k-avatar-image" : "k-avatar-text",
            Size is { Length: > 0 } ? "k-avatar-" + Size : null, Bordered ? "k-avatar-bordered" : null,
            outline ? Css.Theme("border-", ThemeColor ?? "secondary") : Css.Theme("bg-", ThemeColor), Class));
        // In this stub an unset Rounded gives 4px corners, while Telerik's avatar is fully
        // rounded, a circle, by default.
        builder.AddAttribute(2, "style", Css.Style(
            ("display", "inline-flex"), ("align-items", "center"), ("justify-content", "center"), ("overflow", "hidden"),
            ("width", Width ?? side), ("height", Height ?? side),
            ("border-radius", Rounded == "full" ? "50%" : "4px"),
            ("border", Bordered || outline ? "2px solid" : null)));
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
