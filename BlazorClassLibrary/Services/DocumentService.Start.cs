using Microsoft.JSInterop;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

public partial class DocumentService
{
    /// <summary>The browser keeps its downloads in its own list; there is no view of them to open.</summary>
    public Task LoadDownloadsView() => Task.CompletedTask;

    /// <summary>The browser opens every link in a new tab.</summary>
    public async Task OpenUri(Uri uri, bool inApp) => await js.InvokeVoidAsync("open", uri.ToString(), "_blank");
}
