using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

public partial interface IDocumentService
{
    /// <summary>Hands a study document's file (final documents too) to the environment.</summary>
    Task LoadStudienmaterialExtern(DokumenteViewModel dokument);

    /// <summary>Shows a certificate's PDF under its title.</summary>
    Task ShowBescheinigung(byte[] bytes, string titel);
}
