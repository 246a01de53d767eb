// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// What tooltip and popover share: the browser reports when an element matching the selector is
/// hovered or clicked (telerik-stub.js, "anchors"), and the popup opens below that element.
/// </summary>
public abstract class AnchoredPopup : ComponentBase, IAsyncDisposable
{
    private DotNetObjectReference<AnchoredPopup> self;
    private int listenerId;
    private string listening;

    [Inject] private IJSRuntime JS { get; set; }

    private protected bool IsOpen { get; set; }
    private protected Dictionary<string, string> AnchorData { get; private set; } = new();
    private protected string AnchorTitle { get; private set; }
    private protected string Placement { get; private set; }

    private protected abstract string Selector { get; }
    private protected abstract string ShowOnEvent { get; }
    private protected abstract string PopupClass { get; }
    private protected virtual double Gap => 6;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        var key = Selector + "|" + ShowOnEvent;
        if (key == listening || string.IsNullOrEmpty(Selector))
        {
            return;
        }

        await StopAsync();
        listening = key;
        self ??= DotNetObjectReference.Create(this);
        listenerId = await Js.InvokeAsync<int>(JS, "anchors", self, Selector, ShowOnEvent, "." + PopupClass);
    }

    [JSInvokable]
    public Task OnAnchorShow(Dictionary<string, string> data, string title, double left, double top, double bottom) => InvokeAsync(() =>
    {
        AnchorData = data ?? new();
        AnchorTitle = title;
        // The popup always opens Gap pixels below the anchor's bottom at its left edge; Telerik's
        // tooltip and popover instead place it by their Position setting.
        Placement = FormattableString.Invariant($"position:fixed;left:{left}px;top:{bottom + Gap}px;");
        IsOpen = true;
        StateHasChanged();
    });

    [JSInvokable]
    public Task OnAnchorHide() => InvokeAsync(Close);

    private protected void Close()
    {
        IsOpen = false;
        StateHasChanged();
    }

    private async Task StopAsync()
    {
        if (listenerId != 0)
        {
            var id = listenerId;
            listenerId = 0;
            await Js.InvokeVoidAsync(JS, "dispose", id);
        }
    }

    public async ValueTask DisposeAsync()
    {
        await StopAsync();
        self?.Dispose();
    }
}
