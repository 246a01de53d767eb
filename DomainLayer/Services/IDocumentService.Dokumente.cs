using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

public partial interface IDocumentService
{
    /// <summary>Hands the document's file to the environment: saved, or shown when <paramref name="anzeigen"/>.</summary>
    Task LoadDokumentExtern(DokumenteViewModel dokument, bool anzeigen = true);
}
