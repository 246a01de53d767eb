// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

public class NotificationModel
{
    public string Text { get; set; }
    public string ThemeColor { get; set; }

    /// <summary>Milliseconds until the message closes itself; 0 keeps it open.</summary>
    public int CloseAfter { get; set; } = 5000;

    public bool Closable { get; set; } = true;
    public object Icon { get; set; }
    public bool ShowIcon { get; set; }
}

/// <summary>Shows messages passed to <see cref="Show"/> at a fixed place on the screen.</summary>
public class TelerikNotification : ComponentBase
{
    private readonly List<NotificationModel> messages = new();

    [Parameter] public NotificationHorizontalPosition HorizontalPosition { get; set; } = NotificationHorizontalPosition.Right;
    [Parameter] public NotificationVerticalPosition VerticalPosition { get; set; } = NotificationVerticalPosition.Bottom;
    /// <summary>
    /// Neither animation setting is read, so messages appear and disappear without animation,
    /// whereas Telerik animates them by AnimationType over AnimationDuration.
    /// </summary>
    [Parameter] public AnimationType AnimationType { get; set; }
    [Parameter] public int AnimationDuration { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment<NotificationModel> Template { get; set; }

    public void Show(NotificationModel model)
    {
        messages.Add(model);
        _ = InvokeAsync(StateHasChanged);
        if (model.CloseAfter > 0)
        {
            _ = CloseLaterAsync(model);
        }
    }

    private async Task CloseLaterAsync(NotificationModel model)
    {
        await Task.Delay(model.CloseAfter);
        await InvokeAsync(() => Close(model));
    }

    private void Close(NotificationModel model)
    {
        if (messages.Remove(model))
        {
            StateHasChanged();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (messages.Count == 0)
        {
            return;
        }

        var horizontal = HorizontalPosition == NotificationHorizontalPosition.Center
            ? "left:50%;transform:translateX(-50%);"
            : "right:16px;";
        var vertical = VerticalPosition == NotificationVerticalPosition.Top ? "top:16px;" : "bottom:16px;";

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-notification-group", Class));
        builder.AddAttribute(2, "style", "position:fixed;z-index:30000;display:flex;flex-direction:column;gap:8px;max-width:90vw;" + horizontal + vertical);
        foreach (var message in messages)
        {
            builder.OpenElement(3, "div");
            builder.SetKey(message);
            builder.AddAttribute(4, "class", Css.Classes("k-notification", Css.Theme("k-notification-", message.ThemeColor), "alert", Css.Theme("alert-", message.ThemeColor ?? "secondary")));
            builder.AddAttribute(5, "role", "alert");
            builder.AddAttribute(6, "style", "display:flex;align-items:flex-start;gap:8px;margin:0;");
            if (message.ShowIcon || message.Icon is not null)
            {
                builder.AddContent(7, Icon.Of(message.Icon));
            }

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "k-notification-content");
            builder.AddAttribute(10, "style", "flex:1;");
            if (Template is not null)
            {
                builder.AddContent(11, Template(message));
            }
            else
            {
                builder.AddContent(12, message.Text);
            }

            builder.CloseElement();
            if (message.Closable)
            {
                builder.OpenElement(13, "button");
                builder.AddAttribute(14, "type", "button");
                builder.AddAttribute(15, "class", "k-notification-actions btn btn-sm");
                builder.AddAttribute(16, "aria-label", "Schliessen");
                builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close(message)));
                builder.AddContent(18, "\u2715");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
