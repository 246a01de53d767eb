/*
 * Declares and implements the participant's calls about events, bookings, waiting lists, calendar
 * export, scripts, recordings, evaluations and module booking. Each class method is a one-line
 * forward to the inherited PostAsync<T> or SendAsync. PostAsync<T> yields the response paired with
 * a typed result, and SendAsync yields the response alone. Both get the method's own name through
 * nameof, plus an anonymous object whose property names are the parameter names. The class
 * declaration in TeilnehmerHttpClient.cs makes the class implement ITeilnehmerHttpClient, so each
 * signature here must match its interface twin exactly, tuple element names included.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;
using lorvirex.AcademyOne.Models.Core.Enums;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    /// <summary>
    /// Interface defaults apply when a call goes through ITeilnehmerHttpClient, and class defaults
    /// apply when it goes through TeilnehmerHttpClient. The null defaults here, like sendMail =
    /// true below, must stay equal in both, or the same call would pass different arguments
    /// depending on the variable's type.
    /// </summary>
    Task<(HttpResponseMessage response, int? count)> CountBuchbareVeranstaltungen(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId = null, List<SeminarFormen>? seminarTypes = null);
    Task<(HttpResponseMessage response, int? count)> CountGebuchteVeranstaltungen(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId = null);
    Task<(HttpResponseMessage, List<SeminarViewModel>?)> GetBuchbareVeranstaltungen(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId, List<SeminarFormen>? seminarFormen);
    Task<(HttpResponseMessage, List<TeilnehmerEvent>?)> GetGebuchteVeranstaltungen(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId, List<SeminarFormen>? seminarFormen, DateTime? visibleFrom);
    Task<(HttpResponseMessage, TeilnehmerSeminarEinheitViewModel?)> GetTeilnehmerSeminarEinheit(BaseTeilnehmer teilnehmer, int seminarEinheitId);
    Task<(HttpResponseMessage, List<DozentViewModel>?)> GetDozentenDetails(int[] dozentenIds);
    Task<(HttpResponseMessage responseMessage, bool? isAssigned)> AddTeilnehmerVeranstaltungsAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId, bool nurUnterlagen, bool sendMail = true);
    Task<(HttpResponseMessage, bool?)> DeleteTeilnehmerVeranstaltungAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId);
    Task<HttpResponseMessage> AddToWarteliste(BaseTeilnehmer teilnehmer, int seminarEinheitId);
    Task<HttpResponseMessage> RemoveFromWarteliste(BaseTeilnehmer teilnehmer, int seminarEinheitId);
    Task<(HttpResponseMessage, byte[]?)> GetIcalExport(List<TeilnehmerEvent> termine);
    Task<(HttpResponseMessage, SeminarSkripteViewModel?)> GetSkriptDetail(SeminarSkripteViewModel skript);
    Task<(HttpResponseMessage, List<ZoomRecordingFile>?)> GetZoomRecordingsAsync(ZoomRecordingRequestViewModel request);
    Task<HttpResponseMessage> SaveSeminarEinheitEvaluation(string? kursKey, int seminarEinheitId, List<EvaluationViewModel> evaluation);
    Task<(HttpResponseMessage, List<TemplateStudiengangModulViewModel>?)> GetTeilnehmerBuchbareModuleAsync(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, ModulbuchungSettingsViewModel?)> GetStudiengangsettingsForBuchbareModuleAsync(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, bool)> AddTeilnehmerBuchbaresModulAsync(TeilnehmerModulbuchenViewModel modulBuchung);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// nameof yields the literal name, e.g. "CountBuchbareVeranstaltungen", and the anonymous
    /// object's properties take the parameter names teilnehmer, teilnehmerModulId and seminarTypes.
    /// Renaming the method or a parameter therefore changes the strings handed to PostAsync, not
    /// just the C# code.
    /// </summary>
    public Task<(HttpResponseMessage response, int? count)> CountBuchbareVeranstaltungen(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId = null, List<SeminarFormen>? seminarTypes = null) => PostAsync<int?>(nameof(CountBuchbareVeranstaltungen), new { teilnehmer, teilnehmerModulId, seminarTypes });
    public Task<(HttpResponseMessage response, int? count)> CountGebuchteVeranstaltungen(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId = null) => PostAsync<int?>(nameof(CountGebuchteVeranstaltungen), new { teilnehmer, teilnehmerModulId });
    /// <summary>
    /// The filter list is named seminarFormen here but seminarTypes in
    /// CountBuchbareVeranstaltungen, so the two argument objects carry the same kind of list under
    /// different property names.
    /// </summary>
    public Task<(HttpResponseMessage, List<SeminarViewModel>?)> GetBuchbareVeranstaltungen(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId, List<SeminarFormen>? seminarFormen) => PostAsync<List<SeminarViewModel>>(nameof(GetBuchbareVeranstaltungen), new { teilnehmer, teilnehmerModulId, seminarFormen });
    /// <summary>
    /// A null teilnehmerModulId, seminarFormen or visibleFrom goes into the argument object
    /// unchanged; this method fills in no default.
    /// </summary>
    public Task<(HttpResponseMessage, List<TeilnehmerEvent>?)> GetGebuchteVeranstaltungen(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId, List<SeminarFormen>? seminarFormen, DateTime? visibleFrom) => PostAsync<List<TeilnehmerEvent>>(nameof(GetGebuchteVeranstaltungen), new { teilnehmer, teilnehmerModulId, seminarFormen, visibleFrom });
    public Task<(HttpResponseMessage, TeilnehmerSeminarEinheitViewModel?)> GetTeilnehmerSeminarEinheit(BaseTeilnehmer teilnehmer, int seminarEinheitId) => PostAsync<TeilnehmerSeminarEinheitViewModel>(nameof(GetTeilnehmerSeminarEinheit), new { teilnehmer, seminarEinheitId });
    public Task<(HttpResponseMessage, List<DozentViewModel>?)> GetDozentenDetails(int[] dozentenIds) => PostAsync<List<DozentViewModel>>(nameof(GetDozentenDetails), new { dozentenIds });
    /// <summary>
    /// The result is requested as bool?, so the tuple's isAssigned can be null as well as true or
    /// false, matching the interface's element.
    /// </summary>
    public Task<(HttpResponseMessage responseMessage, bool? isAssigned)> AddTeilnehmerVeranstaltungsAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId, bool nurUnterlagen, bool sendMail = true) => PostAsync<bool?>(nameof(AddTeilnehmerVeranstaltungsAnmeldung), new { teilnehmer, seminarEinheitId, nurUnterlagen, sendMail });
    public Task<(HttpResponseMessage, bool?)> DeleteTeilnehmerVeranstaltungAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId) => PostAsync<bool?>(nameof(DeleteTeilnehmerVeranstaltungAnmeldung), new { teilnehmer, seminarEinheitId });
    /// <summary>
    /// SendAsync returns only the HttpResponseMessage, so no result is read here and a caller
    /// learns the outcome from that response alone. The same holds for RemoveFromWarteliste and
    /// SaveSeminarEinheitEvaluation.
    /// </summary>
    public Task<HttpResponseMessage> AddToWarteliste(BaseTeilnehmer teilnehmer, int seminarEinheitId) => SendAsync(nameof(AddToWarteliste), new { teilnehmer, seminarEinheitId });
    public Task<HttpResponseMessage> RemoveFromWarteliste(BaseTeilnehmer teilnehmer, int seminarEinheitId) => SendAsync(nameof(RemoveFromWarteliste), new { teilnehmer, seminarEinheitId });
    /// <summary>
    /// The whole event list goes as the single property termine, and the export comes back as a
    /// byte array in the tuple.
    /// </summary>
    public Task<(HttpResponseMessage, byte[]?)> GetIcalExport(List<TeilnehmerEvent> termine) => PostAsync<byte[]>(nameof(GetIcalExport), new { termine });
    public Task<(HttpResponseMessage, SeminarSkripteViewModel?)> GetSkriptDetail(SeminarSkripteViewModel skript) => PostAsync<SeminarSkripteViewModel>(nameof(GetSkriptDetail), new { skript });
    public Task<(HttpResponseMessage, List<ZoomRecordingFile>?)> GetZoomRecordingsAsync(ZoomRecordingRequestViewModel request) => PostAsync<List<ZoomRecordingFile>>(nameof(GetZoomRecordingsAsync), new { request });
    public Task<HttpResponseMessage> SaveSeminarEinheitEvaluation(string? kursKey, int seminarEinheitId, List<EvaluationViewModel> evaluation) => SendAsync(nameof(SaveSeminarEinheitEvaluation), new { kursKey, seminarEinheitId, evaluation });
    public Task<(HttpResponseMessage, List<TemplateStudiengangModulViewModel>?)> GetTeilnehmerBuchbareModuleAsync(BaseTeilnehmer teilnehmer) => PostAsync<List<TemplateStudiengangModulViewModel>>(nameof(GetTeilnehmerBuchbareModuleAsync), new { teilnehmer });
    public Task<(HttpResponseMessage, ModulbuchungSettingsViewModel?)> GetStudiengangsettingsForBuchbareModuleAsync(BaseTeilnehmer teilnehmer) => PostAsync<ModulbuchungSettingsViewModel>(nameof(GetStudiengangsettingsForBuchbareModuleAsync), new { teilnehmer });
    /// <summary>
    /// Unlike the booking calls above, the result type is plain bool rather than bool?, so the
    /// tuple's second element cannot hold null.
    /// </summary>
    public Task<(HttpResponseMessage, bool)> AddTeilnehmerBuchbaresModulAsync(TeilnehmerModulbuchenViewModel modulBuchung) => PostAsync<bool>(nameof(AddTeilnehmerBuchbaresModulAsync), new { modulBuchung });
}
