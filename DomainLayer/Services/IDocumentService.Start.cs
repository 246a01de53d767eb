namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

public partial interface IDocumentService
{
    /// <summary>Shows the files the environment has downloaded.</summary>
    Task LoadDownloadsView();

    /// <summary>Opens a link; <paramref name="inApp"/> keeps it inside the environment where it can.</summary>
    Task OpenUri(Uri uri, bool inApp);
}
