// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

public class TelerikToolBar : ComponentBase
{
    /// <summary>
    /// Adaptive is never read, so tools that do not fit simply wrap onto another line. With
    /// Adaptive, the Telerik toolbar moves overflowing tools into a popup instead.
    /// </summary>
    [Parameter] public bool Adaptive { get; set; }
    [Parameter] public string Size { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-toolbar", Size is { Length: > 0 } ? "k-toolbar-" + Size : null));
        builder.AddAttribute(2, "role", "toolbar");
        builder.AddAttribute(3, "style", "display:flex;flex-wrap:wrap;align-items:center;gap:4px;padding:4px 0;");
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}

/// <summary>A button of a <see cref="TelerikToolBar"/>; it renders a <see cref="TelerikButton"/>.</summary>
public class ToolBarButton : ComponentBase
{
    [Parameter] public string Title { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public object Icon { get; set; }
    [Parameter] public string ThemeColor { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikButton>(0);
        builder.AddComponentParameter(1, nameof(TelerikButton.Title), Title);
        builder.AddComponentParameter(2, nameof(TelerikButton.Enabled), Enabled);
        builder.AddComponentParameter(3, nameof(TelerikButton.Visible), Visible);
        builder.AddComponentParameter(4, nameof(TelerikButton.Icon), Icon);
        builder.AddComponentParameter(5, nameof(TelerikButton.ThemeColor), ThemeColor);
        builder.AddComponentParameter(6, nameof(TelerikButton.OnClick), OnClick);
        builder.AddComponentParameter(7, nameof(TelerikButton.ChildContent), ChildContent);
        builder.CloseComponent();
    }
}

public class ToolBarSeparator : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "k-separator k-toolbar-separator");
        builder.AddAttribute(2, "style", "align-self:stretch;border-left:1px solid #ccc;margin:0 4px;");
        builder.CloseElement();
    }
}
