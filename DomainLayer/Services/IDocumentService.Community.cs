namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

public partial interface IDocumentService
{
    /// <summary>Opens a link (web page, mailto:, tel:) outside the campus; <paramref name="inApp"/> asks for the environment's own view where it has one.</summary>
    Task OpenUri(Uri uri, bool inApp);
}
