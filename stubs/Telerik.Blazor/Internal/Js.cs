// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Runtime.CompilerServices;
using Microsoft.JSInterop;

namespace Telerik.Blazor.Internal;

/// <summary>
/// Calls into wwwroot/telerik-stub.js. Without a live browser (prerendering, a closed circuit,
/// tests) the calls yield the default value instead of throwing.
/// </summary>
internal static class Js
{
    private const string ModulePath = "./_content/Telerik.Blazor/telerik-stub.js";
    private static readonly ConditionalWeakTable<IJSRuntime, Task<IJSObjectReference>> Modules = new();

    public static async Task<T> InvokeAsync<T>(IJSRuntime runtime, string identifier, params object[] args)
    {
        try
        {
            var module = await Modules.GetValue(runtime, r => r.InvokeAsync<IJSObjectReference>("import", ModulePath).AsTask());
            return module is null ? default : await module.InvokeAsync<T>(identifier, args);
        }
        catch (Exception exception) when (exception is JSDisconnectedException or InvalidOperationException or JSException or OperationCanceledException)
        {
            if (exception is not JSException)
            {
                // The import may have failed only because the browser was not there yet.
                Modules.Remove(runtime);
            }

            return default;
        }
    }

    public static Task InvokeVoidAsync(IJSRuntime runtime, string identifier, params object[] args) =>
        InvokeAsync<object>(runtime, identifier, args);
}
