namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

public partial interface IDocumentService
{
    /// <summary>The environment's client (device, system) as a support request names it.</summary>
    string GetUserAgent();

    /// <summary>The version of the campus app in the environment.</summary>
    string GetVersion();
}
