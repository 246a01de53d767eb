using lorvirex.AcademyOne.DomainLayer.Core.Services;
using Microsoft.JSInterop;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

/// <summary>
/// The browser's <see cref="IDocumentService"/>: files are handed to the browser as downloads or
/// opened in a new tab. Partial: each part of the campus adds the calls it makes.
/// </summary>
public partial class DocumentService : IDocumentService
{
    private readonly IJSRuntime js;

    public DocumentService(IJSRuntime js)
    {
        this.js = js;
    }

    /// <summary>The browser switches its theme through the page's own switch, never by itself.</summary>
    public event EventHandler<ThemeChangedEventArgs>? ThemeChanged { add { } remove { } }

    public bool IsWebEnvironment() => true;
}
