// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>Reports whether window.matchMedia(Media) matches, once after the first render and on every change.</summary>
public class TelerikMediaQuery : ComponentBase, IAsyncDisposable
{
    private DotNetObjectReference<TelerikMediaQuery> self;
    private int listenerId;
    private string listening;

    [Inject] private IJSRuntime JS { get; set; }

    [Parameter] public string Media { get; set; }
    [Parameter] public EventCallback<bool> OnChange { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (Media == listening || string.IsNullOrEmpty(Media))
        {
            return;
        }

        await StopAsync();
        listening = Media;
        self ??= DotNetObjectReference.Create(this);
        var result = await Js.InvokeAsync<MediaQueryResult>(JS, "mediaQuery", self, Media);
        if (result is not null)
        {
            listenerId = result.Id;
            await OnChange.InvokeAsync(result.Matches);
        }
    }

    [JSInvokable]
    public Task OnMediaChange(bool matches) => InvokeAsync(() => OnChange.InvokeAsync(matches));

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

    private sealed record MediaQueryResult(int Id, bool Matches);
}
