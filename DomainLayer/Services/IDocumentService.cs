namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

/// <summary>
/// Opens documents, files and links the way the environment can: in the browser as downloads and
/// new tabs. Partial: each part of the campus adds the calls it makes.
/// </summary>
public partial interface IDocumentService
{
    /// <summary>Raised where the environment itself switches between light and dark.</summary>
    event EventHandler<ThemeChangedEventArgs> ThemeChanged;

    bool IsWebEnvironment();
}
