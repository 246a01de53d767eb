// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// A window over the page. Its actions close it (raising VisibleChanged(false)) or toggle the
/// maximized state (raising StateChanged).
/// </summary>
public class TelerikWindow : ComponentBase
{
    private bool visible;
    private bool lastVisibleParameter;
    private WindowState state;
    private WindowState lastStateParameter;
    private WindowState restoreState;
    private bool initialized;

    [Parameter] public bool Visible { get; set; }
    [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
    [Parameter] public WindowState State { get; set; }
    [Parameter] public EventCallback<WindowState> StateChanged { get; set; }
    [Parameter] public RenderFragment WindowTitle { get; set; }
    [Parameter] public RenderFragment WindowContent { get; set; }
    [Parameter] public RenderFragment WindowActions { get; set; }
    [Parameter] public RenderFragment WindowFooter { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public string MaxWidth { get; set; }
    [Parameter] public string MaxHeight { get; set; }
    [Parameter] public string MinHeight { get; set; }
    [Parameter] public string Top { get; set; }
    [Parameter] public string Left { get; set; }
    [Parameter] public bool Modal { get; set; }
    [Parameter] public bool CloseOnOverlayClick { get; set; }
    [Parameter] public bool Centered { get; set; }
    [Parameter] public bool Resizable { get; set; }
    [Parameter] public bool PersistContent { get; set; }
    [Parameter] public string Size { get; set; }
    [Parameter] public string ThemeColor { get; set; }

    protected override void OnParametersSet()
    {
        // The window keeps its own visibility and state so that an action can change them even
        // when the parent binds only one way; a new value from the parent wins.
        if (!initialized || Visible != lastVisibleParameter)
        {
            visible = Visible;
        }

        if (!initialized || State != lastStateParameter)
        {
            state = State;
        }

        lastVisibleParameter = Visible;
        lastStateParameter = State;
        initialized = true;
    }

    internal async Task RunActionAsync(string name)
    {
        // Only Close and Maximize do anything in this stub; any other name, such as the Minimize
        // action Telerik's window offers, is ignored.
        switch (name)
        {
            case "Close":
                await CloseAsync();
                break;
            case "Maximize":
                if (state == WindowState.Maximized)
                {
                    state = restoreState == WindowState.Maximized ? WindowState.Default : restoreState;
                }
                else
                {
                    restoreState = state;
                    state = WindowState.Maximized;
                }

                await StateChanged.InvokeAsync(state);
                StateHasChanged();
                break;
        }
    }

    private async Task CloseAsync()
    {
        visible = false;
        await VisibleChanged.InvokeAsync(false);
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!visible && !PersistContent)
        {
            return;
        }

        if (visible && Modal)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-overlay");
            builder.AddAttribute(2, "style", "position:fixed;inset:0;background:rgba(0,0,0,.5);z-index:10000;");
            if (CloseOnOverlayClick)
            {
                builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAsync));
            }

            builder.CloseElement();
        }

        var maximized = state == WindowState.Maximized;
        var position = maximized
            ? "top:0;left:0;width:100vw;height:100vh;"
            : Top is { Length: > 0 } || Left is { Length: > 0 }
                ? Css.Style(("top", Top), ("left", Left))
                // Centred without a transform, so a window opened inside another one is placed on the page, not in it.
                : "inset:0;margin:auto;width:fit-content;height:fit-content;";
        var size = maximized
            ? string.Empty
            : Css.Style(("width", Width), ("height", Height), ("max-width", MaxWidth ?? "100vw"), ("max-height", MaxHeight ?? "100vh"), ("min-height", MinHeight));

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", Css.Classes("k-window", Size is { Length: > 0 } ? "k-window-" + Size : null, maximized ? "k-window-maximized" : null, Css.Theme("k-window-", ThemeColor)));
        builder.AddAttribute(6, "role", "dialog");
        builder.AddAttribute(7, "style",
            "position:fixed;z-index:10001;display:" + (visible ? "flex" : "none") + ";flex-direction:column;min-width:300px;background:#fff;border:1px solid #ccc;border-radius:4px;box-shadow:0 4px 16px rgba(0,0,0,.3);"
            + position + size + (Resizable && !maximized ? "resize:both;overflow:hidden;" : string.Empty));

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", Css.Classes("k-window-titlebar", Css.Theme("bg-", ThemeColor), ThemeColor is { Length: > 0 } ? "text-white" : null));
        builder.AddAttribute(10, "style", "display:flex;align-items:center;gap:8px;padding:8px 16px;border-bottom:1px solid #ddd;");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "k-window-title");
        builder.AddAttribute(13, "style", "flex:1;min-width:0;");
        builder.AddContent(14, WindowTitle);
        builder.CloseElement();
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "k-window-actions");
        builder.OpenComponent<CascadingValue<TelerikWindow>>(17);
        builder.AddComponentParameter(18, "Value", this);
        builder.AddComponentParameter(19, "IsFixed", true);
        builder.AddComponentParameter(20, "ChildContent", WindowActions);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "k-window-content");
        builder.AddAttribute(23, "style", "flex:1;overflow:auto;padding:16px;");
        builder.AddContent(24, WindowContent);
        builder.CloseElement();

        if (WindowFooter is not null)
        {
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "k-window-actions k-actions");
            builder.AddAttribute(27, "style", "padding:8px 16px;");
            builder.AddContent(28, WindowFooter);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
