/*
 * Wraps the remote calls for a participant's study progress and study material. These cover the
 * progress view, counts of material and work documents, material lists and their details, single
 * material lookups, tracking and reading-position updates, and the work document list. Each method
 * passes its own name and an anonymous object of its parameters to PostAsync or SendAsync. Each
 * count call has a list counterpart with the same single participant argument:
 * CountTeilnehmerStudienmaterialAsync pairs with GetTeilnehmerStudienmaterialAsync, and
 * CountArbeitsunterlagen with GetArbeitsunterlagen.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienverlauf;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    Task<(HttpResponseMessage response, StudienverlaufViewModel? studienverlauf)> GetStudienverlauf(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// A plain int rather than int?, so the tuple has no empty state for the count; read it
    /// together with the response.
    /// </summary>
    Task<(HttpResponseMessage response, int value)> CountTeilnehmerStudienmaterialAsync(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage response, int value)> CountArbeitsunterlagen(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, List<TeilnehmerStudienmaterialViewModel>?)> GetTeilnehmerStudienmaterialAsync(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// Takes a whole list of material models and returns a list of the same type.
    /// </summary>
    Task<(HttpResponseMessage, List<TeilnehmerStudienmaterialViewModel>?)> GetTeilnehmerStudienmaterialDetailsAsync(List<TeilnehmerStudienmaterialViewModel> studienmaterial);
    /// <summary>
    /// The document and LH detail lookups take the same model under the same property name,
    /// material, so only the name string tells the two apart.
    /// </summary>
    Task<(HttpResponseMessage, TeilnehmerStudienmaterialViewModel?)> GetTeilnehmerStudiumDokumentDetailsAsync(TeilnehmerStudienmaterialViewModel material);
    Task<(HttpResponseMessage, TeilnehmerStudienmaterialViewModel?)> GetTeilnehmerStudiumLHDetailsAsync(TeilnehmerStudienmaterialViewModel material);
    /// <summary>
    /// Looks up by a plain int id with no participant object. The result is
    /// StudienMaterialViewModel, not the TeilnehmerStudienmaterialViewModel used by the other calls
    /// here.
    /// </summary>
    Task<(HttpResponseMessage, StudienMaterialViewModel?)> GetStudienmaterialAsync(int idStudienmaterial);
    Task<HttpResponseMessage> InsertOCTracking(TeilnehmerStudienmaterialViewModel material);
    Task<HttpResponseMessage> SetStudiumDokumentPosition(TeilnehmerStudienmaterialViewModel material);
    Task<(HttpResponseMessage, List<DokumenteViewModel>?)> GetArbeitsunterlagen(BaseTeilnehmer teilnehmer);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// The tuple element names response and studienverlauf only label the result for callers.
    /// </summary>
    public Task<(HttpResponseMessage response, StudienverlaufViewModel? studienverlauf)> GetStudienverlauf(BaseTeilnehmer teilnehmer) => PostAsync<StudienverlaufViewModel>(nameof(GetStudienverlauf), new { teilnehmer });
    public Task<(HttpResponseMessage response, int value)> CountTeilnehmerStudienmaterialAsync(BaseTeilnehmer teilnehmer) => PostAsync<int>(nameof(CountTeilnehmerStudienmaterialAsync), new { teilnehmer });
    public Task<(HttpResponseMessage response, int value)> CountArbeitsunterlagen(BaseTeilnehmer teilnehmer) => PostAsync<int>(nameof(CountArbeitsunterlagen), new { teilnehmer });
    public Task<(HttpResponseMessage, List<TeilnehmerStudienmaterialViewModel>?)> GetTeilnehmerStudienmaterialAsync(BaseTeilnehmer teilnehmer) => PostAsync<List<TeilnehmerStudienmaterialViewModel>>(nameof(GetTeilnehmerStudienmaterialAsync), new { teilnehmer });
    /// <summary>
    /// The list goes out under the property name studienmaterial, and an empty list is passed on as
    /// it is.
    /// </summary>
    public Task<(HttpResponseMessage, List<TeilnehmerStudienmaterialViewModel>?)> GetTeilnehmerStudienmaterialDetailsAsync(List<TeilnehmerStudienmaterialViewModel> studienmaterial) => PostAsync<List<TeilnehmerStudienmaterialViewModel>>(nameof(GetTeilnehmerStudienmaterialDetailsAsync), new { studienmaterial });
    public Task<(HttpResponseMessage, TeilnehmerStudienmaterialViewModel?)> GetTeilnehmerStudiumDokumentDetailsAsync(TeilnehmerStudienmaterialViewModel material) => PostAsync<TeilnehmerStudienmaterialViewModel>(nameof(GetTeilnehmerStudiumDokumentDetailsAsync), new { material });
    public Task<(HttpResponseMessage, TeilnehmerStudienmaterialViewModel?)> GetTeilnehmerStudiumLHDetailsAsync(TeilnehmerStudienmaterialViewModel material) => PostAsync<TeilnehmerStudienmaterialViewModel>(nameof(GetTeilnehmerStudiumLHDetailsAsync), new { material });
    public Task<(HttpResponseMessage, StudienMaterialViewModel?)> GetStudienmaterialAsync(int idStudienmaterial) => PostAsync<StudienMaterialViewModel>(nameof(GetStudienmaterialAsync), new { idStudienmaterial });
    /// <summary>
    /// The InsertOCTracking overload for material. Its argument object uses the property name
    /// material, the same one SetStudiumDokumentPosition below uses.
    /// </summary>
    public Task<HttpResponseMessage> InsertOCTracking(TeilnehmerStudienmaterialViewModel material) => SendAsync(nameof(InsertOCTracking), new { material });
    /// <summary>
    /// Only the response comes back, so a failed position update shows up there alone.
    /// </summary>
    public Task<HttpResponseMessage> SetStudiumDokumentPosition(TeilnehmerStudienmaterialViewModel material) => SendAsync(nameof(SetStudiumDokumentPosition), new { material });
    public Task<(HttpResponseMessage, List<DokumenteViewModel>?)> GetArbeitsunterlagen(BaseTeilnehmer teilnehmer) => PostAsync<List<DokumenteViewModel>>(nameof(GetArbeitsunterlagen), new { teilnehmer });
}
