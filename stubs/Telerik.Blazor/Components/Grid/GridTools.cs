// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// A button in the grid toolbar or in a command column. OnClick gets the row item; Command "Add"
/// then opens the popup editor for a new item.
/// </summary>
public class GridCommandButton : ComponentBase
{
    [CascadingParameter] private IGridHost Grid { get; set; }
    [CascadingParameter] private GridRow Row { get; set; }

    [Parameter] public string Command { get; set; }
    [Parameter] public object Icon { get; set; }
    [Parameter] public EventCallback<GridCommandEventArgs> OnClick { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", Css.Classes("k-grid-command", TelerikButton.ButtonClasses(null, null, "sm")));
        builder.AddAttribute(3, "data-command", Command);
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickAsync));
        builder.AddEventStopPropagationAttribute(5, "onclick", true);
        builder.AddContent(6, Internal.Icon.Of(Icon));
        builder.AddContent(7, ChildContent);
        builder.CloseElement();
    }

    private async Task ClickAsync()
    {
        await OnClick.InvokeAsync(new GridCommandEventArgs { Item = Row?.Item });
        if (Command == "Add")
        {
            Grid?.StartInsert();
        }
    }
}

/// <summary>A text field in the grid toolbar that filters the rows to those with the text in a string column.</summary>
public class GridSearchBox : ComponentBase, IDisposable
{
    private CancellationTokenSource pending;

    [CascadingParameter] private IGridHost Grid { get; set; }

    [Parameter] public int DebounceDelay { get; set; } = 300;
    [Parameter] public string Placeholder { get; set; } = "Suchen...";
    [Parameter] public string Width { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "search");
        builder.AddAttribute(2, "class", "k-searchbox k-grid-search k-input form-control");
        builder.AddAttribute(3, "style", "max-width:100%;" + Css.Style(("width", Width ?? "200px")));
        builder.AddAttribute(4, "placeholder", Placeholder);
        builder.AddAttribute(5, "aria-label", Placeholder);
        builder.AddAttribute(6, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SearchLaterAsync(e.Value as string)));
        builder.CloseElement();
    }

    private async Task SearchLaterAsync(string text)
    {
        pending?.Cancel();
        var mine = pending = new CancellationTokenSource();
        try
        {
            await Task.Delay(DebounceDelay, mine.Token);
        }
        catch (TaskCanceledException)
        {
            return;
        }

        if (Grid is not null)
        {
            await Grid.SearchAsync(text ?? string.Empty);
        }
    }

    public void Dispose() => pending?.Cancel();
}

/// <summary>The text shown by a grid without rows.</summary>
public class GridNoData : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, "Keine Datensätze vorhanden.");
}
