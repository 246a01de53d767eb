using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using Microsoft.JSInterop;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

public partial class DocumentService
{
    public async Task LoadDokumentExtern(DokumenteViewModel dokument, bool anzeigen = true)
    {
        if (dokument.PdfBytes is not null)
        {
            await SaveFile(dokument.Dateiname ?? dokument.Titel + ".pdf", "application/pdf", dokument.PdfBytes, anzeigen);
        }
    }

    /// <summary>Hands bytes to the browser as a download, or opens them in a new tab.</summary>
    private ValueTask SaveFile(string fileName, string contentType, byte[] bytes, bool anzeigen) =>
        js.InvokeVoidAsync("campusFile", fileName, contentType, Convert.ToBase64String(bytes), anzeigen);
}
