// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components;

/// <summary>A bar at the top of the page, fixed or sticky, holding sections and spacers in a row.</summary>
public class TelerikAppBar : ComponentBase
{
    [Parameter] public AppBarPositionMode PositionMode { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-appbar k-appbar-top");
        builder.AddAttribute(2, "style", "display:flex;align-items:center;gap:8px;padding:4px 8px;top:0;z-index:1000;"
            + (PositionMode == AppBarPositionMode.Fixed ? "position:fixed;left:0;right:0;" : "position:sticky;"));
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}

public class AppBarSection : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-appbar-section");
        builder.AddAttribute(2, "style", "display:flex;align-items:center;");
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}

/// <summary>Empty space between sections: Size wide, or all the room left.</summary>
public class AppBarSpacer : ComponentBase
{
    [Parameter] public string Size { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "k-appbar-spacer");
        builder.AddAttribute(2, "style", string.IsNullOrEmpty(Size) ? "flex:1;" : $"flex:none;width:{Size};");
        builder.CloseElement();
    }
}
