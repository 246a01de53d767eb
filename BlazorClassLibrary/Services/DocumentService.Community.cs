using Microsoft.JSInterop;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

public partial class DocumentService
{
    /// <summary>The browser has no view of its own: the link opens in a new tab.</summary>
    public async Task OpenUri(Uri uri, bool inApp) => await js.InvokeVoidAsync("open", uri.ToString(), "_blank");
}
