namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

public partial interface IDocumentService
{
    /// <summary>Shows the files the environment has downloaded.</summary>
    Task LoadDownloadsView();
}
