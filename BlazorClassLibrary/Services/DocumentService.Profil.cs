/*
 * Passes profile documents on to the browser as PDFs.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

public partial class DocumentService
{
    /// <summary>
    /// Does nothing when PdfBytes is null.
    /// </summary>
    public Task LoadStudienmaterialExtern(DokumenteViewModel dokument) => LoadDokumentExtern(dokument);

    public async Task ShowBescheinigung(byte[] bytes, string titel) => await SaveFile(titel + ".pdf", "application/pdf", bytes, true);
}
