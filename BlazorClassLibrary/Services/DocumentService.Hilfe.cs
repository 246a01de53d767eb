namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

public partial class DocumentService
{
    /// <summary>The browser names itself through the page (JS getUserAgent); here only the kind of client is known.</summary>
    public string GetUserAgent() => "Browser";

    public string GetVersion() => typeof(DocumentService).Assembly.GetName().Version?.ToString() ?? "";
}
