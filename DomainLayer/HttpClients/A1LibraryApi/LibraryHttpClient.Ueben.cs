/*
 * Loads a learner's exams and question libraries from the library area; results are null on
 * failure or on a 204 answer.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi;

public partial class LibraryHttpClient
{
    public Task<(HttpResponseMessage, List<PruefungViewModel>?)> GetTeilnehmerPruefungen(BaseTeilnehmer teilnehmer) => PostAsync<List<PruefungViewModel>>(nameof(GetTeilnehmerPruefungen), new { teilnehmer });
    public Task<(HttpResponseMessage, LibraryViewModel?)> GetLibrary(int libraryId) => PostAsync<LibraryViewModel>(nameof(GetLibrary), new { libraryId });
    /// <summary>
    /// The set goes out as a JSON array under libraryIds, so no id is sent twice.
    /// </summary>
    public Task<(HttpResponseMessage, List<LibraryViewModel>?)> GetLibraries(HashSet<int> libraryIds) => PostAsync<List<LibraryViewModel>>(nameof(GetLibraries), new { libraryIds });
}
