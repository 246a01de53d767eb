// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// Shows one Data item at a time through Template (or ItemTemplate). Page is 1-based; arrows and
/// page dots move between items, and AutomaticPageChange (on unless turned off) moves on every
/// five seconds.
/// </summary>
public class TelerikCarousel<TItem> : ComponentBase, IDisposable
{
    private int page = 1;
    private int? lastPageParameter;
    private Timer timer;

    [Parameter] public IEnumerable<TItem> Data { get; set; }
    [Parameter] public RenderFragment<TItem> Template { get; set; }
    [Parameter] public RenderFragment<TItem> ItemTemplate { get; set; }
    [Parameter] public int Page { get; set; } = 1;
    [Parameter] public bool Arrows { get; set; } = true;
    [Parameter] public bool Pageable { get; set; } = true;
    [Parameter] public bool AutomaticPageChange { get; set; } = true;
    [Parameter] public bool LoopPages { get; set; } = true;
    /// <summary>
    /// Neither swipe setting is read anywhere, so this stub changes pages only through the arrows,
    /// the page buttons and the timer, whereas Telerik's carousel also pages on mouse and touch
    /// swipes.
    /// </summary>
    [Parameter] public bool MouseSwipeEnabled { get; set; } = true;
    [Parameter] public bool TouchSwipeEnabled { get; set; } = true;
    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public string Class { get; set; }

    protected override void OnParametersSet()
    {
        if (lastPageParameter != Page)
        {
            page = Page;
            lastPageParameter = Page;
        }

        if (AutomaticPageChange && timer is null)
        {
            timer = new Timer(_ => InvokeAsync(() => Move(1)), null, 5000, 5000);
        }
        else if (!AutomaticPageChange && timer is not null)
        {
            timer.Dispose();
            timer = null;
        }
    }

    private void Move(int step)
    {
        var count = Data?.Count() ?? 0;
        if (count == 0)
        {
            return;
        }

        var next = page + step;
        if (next < 1 || next > count)
        {
            if (!LoopPages)
            {
                return;
            }

            next = next < 1 ? count : 1;
        }

        page = next;
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var items = Data?.ToList() ?? new List<TItem>();
        var index = Math.Clamp(page, 1, Math.Max(items.Count, 1)) - 1;
        var template = Template ?? ItemTemplate;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-scrollview", Class));
        builder.AddAttribute(2, "style", "position:relative;display:flex;flex-direction:column;overflow:hidden;" + Css.Style(("width", Width), ("height", Height)));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-scrollview-wrap");
        builder.AddAttribute(5, "style", "flex:1;overflow:auto;");
        if (items.Count > 0 && template is not null)
        {
            builder.AddContent(6, template(items[index]));
        }

        builder.CloseElement();

        if (Arrows && items.Count > 1)
        {
            builder.AddContent(7, Arrow("\u2039", "Zurück", "left:0;", -1));
            builder.AddContent(8, Arrow("\u203A", "Weiter", "right:0;", 1));
        }

        if (Pageable && items.Count > 1)
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "k-scrollview-nav");
            builder.AddAttribute(11, "style", "display:flex;justify-content:center;gap:4px;");
            for (var number = 1; number <= items.Count; number++)
            {
                var target = number;
                builder.OpenElement(12, "button");
                builder.AddAttribute(13, "type", "button");
                builder.AddAttribute(14, "class", Css.Classes("k-link btn btn-sm", target == index + 1 ? "k-primary btn-primary" : "btn-outline-secondary"));
                builder.AddAttribute(15, "aria-label", $"Seite {target}");
                builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => page = target));
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private RenderFragment Arrow(string glyph, string label, string side, int step) => builder =>
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "k-scrollview-prev btn btn-link");
        builder.AddAttribute(3, "aria-label", label);
        builder.AddAttribute(4, "style", "position:absolute;top:50%;transform:translateY(-50%);" + side);
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Move(step)));
        builder.AddContent(6, glyph);
        builder.CloseElement();
    };

    public void Dispose() => timer?.Dispose();
}
