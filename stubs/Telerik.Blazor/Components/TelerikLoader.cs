// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

public class TelerikLoader : ComponentBase
{
    [Parameter] public string Size { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", Css.Classes("k-loader", "spinner-border", Size == "sm" ? "spinner-border-sm" : null));
        builder.AddAttribute(2, "role", "status");
        builder.AddAttribute(3, "aria-label", "Lädt");
        builder.CloseElement();
    }
}

/// <summary>While Visible, covers its surroundings with an overlay showing a spinner and the Text.</summary>
public class TelerikLoaderContainer : ComponentBase
{
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public string Text { get; set; }
    [Parameter] public LoaderType LoaderType { get; set; }
    [Parameter] public LoaderPosition LoaderPosition { get; set; }
    [Parameter] public string OverlayThemeColor { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-loader-container");
        builder.AddAttribute(2, "role", "status");
        builder.AddAttribute(3, "style", "position:absolute;inset:0;z-index:9000;display:flex;flex-direction:column;align-items:center;justify-content:center;gap:8px;background:"
            + (OverlayThemeColor == "light" ? "rgba(255,255,255,.7)" : "rgba(0,0,0,.5)") + ";");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", LoaderType == LoaderType.ConvergingSpinner ? "k-loader spinner-grow" : "k-loader spinner-border");
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "k-loader-container-label");
        builder.AddContent(8, Text);
        builder.CloseElement();
        builder.CloseElement();
    }
}

public class TelerikSkeleton : ComponentBase
{
    [Parameter] public SkeletonShapeType ShapeType { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "k-skeleton k-skeleton-text placeholder");
        builder.AddAttribute(2, "style", Css.Style(("display", "block"), ("width", Width), ("height", Height ?? "1em"), ("background", "#e0e0e0"), ("border-radius", "4px")));
        builder.CloseElement();
    }
}
