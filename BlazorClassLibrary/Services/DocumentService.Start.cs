namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

public partial class DocumentService
{
    /// <summary>The browser keeps its downloads in its own list; there is no view of them to open.</summary>
    public Task LoadDownloadsView() => Task.CompletedTask;
}
