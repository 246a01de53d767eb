// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.Blazor.Components;

/// <summary>Raised by the campus's own PdfViewer before a download; the handler sets the file name.</summary>
public class PdfViewerDownloadEventArgs
{
    public string FileName { get; set; }
}

/// <summary>Raised by the campus's own PdfViewer when a file is opened.</summary>
public class PdfViewerOpenEventArgs
{
}
