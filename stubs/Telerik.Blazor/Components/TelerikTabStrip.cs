// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// Tabs declared by TabStripTab children. ActiveTabIndex counts the visible tabs; with
/// PersistTabContent the inactive tabs' content stays rendered (hidden).
/// </summary>
public class TelerikTabStrip : ComponentBase
{
    private int active;
    private int? lastActiveParameter;

    internal List<TabStripTab> Tabs { get; } = new();

    [Parameter] public int ActiveTabIndex { get; set; }
    [Parameter] public EventCallback<int> ActiveTabIndexChanged { get; set; }
    [Parameter] public bool PersistTabContent { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void OnParametersSet()
    {
        if (lastActiveParameter != ActiveTabIndex)
        {
            active = ActiveTabIndex;
            lastActiveParameter = ActiveTabIndex;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<TelerikTabStrip>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();

        builder.OpenComponent<LateRender>(4);
        builder.AddComponentParameter(5, "Content", (RenderFragment)RenderTabs);
        builder.CloseComponent();
    }

    private void RenderTabs(RenderTreeBuilder builder)
    {
        var visible = Tabs.Where(tab => tab.Visible).ToList();

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-tabstrip", Class));
        builder.OpenElement(2, "ul");
        builder.AddAttribute(3, "class", "k-tabstrip-items nav nav-tabs");
        builder.AddAttribute(4, "role", "tablist");
        for (var index = 0; index < visible.Count; index++)
        {
            var tab = visible[index];
            var position = index;
            builder.OpenElement(5, "li");
            builder.SetKey(tab);
            builder.AddAttribute(6, "class", "k-item nav-item");
            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "type", "button");
            builder.AddAttribute(9, "role", "tab");
            builder.AddAttribute(10, "aria-selected", position == active ? "true" : "false");
            builder.AddAttribute(11, "class", Css.Classes("k-link nav-link", position == active ? "k-active active" : null, tab.Disabled ? "k-disabled disabled" : null));
            builder.AddAttribute(12, "disabled", tab.Disabled);
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAsync(position)));
            if (tab.HeaderTemplate is not null)
            {
                builder.AddContent(14, tab.HeaderTemplate);
            }
            else
            {
                builder.AddContent(15, tab.Title);
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();

        for (var index = 0; index < visible.Count; index++)
        {
            if (index != active && !PersistTabContent)
            {
                continue;
            }

            builder.OpenElement(16, "div");
            builder.SetKey(visible[index]);
            builder.AddAttribute(17, "class", "k-tabstrip-content k-active");
            builder.AddAttribute(18, "role", "tabpanel");
            builder.AddAttribute(19, "style", index == active ? "padding-top:8px;" : "display:none;");
            builder.AddContent(20, visible[index].Content);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private async Task SelectAsync(int index)
    {
        active = index;
        await ActiveTabIndexChanged.InvokeAsync(index);
    }
}

public class TabStripTab : ComponentBase, IDisposable
{
    [CascadingParameter] private TelerikTabStrip TabStrip { get; set; }

    [Parameter] public string Title { get; set; }
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public RenderFragment HeaderTemplate { get; set; }
    [Parameter] public RenderFragment Content { get; set; }

    protected override void OnInitialized() => TabStrip?.Tabs.Add(this);

    public void Dispose() => TabStrip?.Tabs.Remove(this);
}
