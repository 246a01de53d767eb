/*
 * Wraps the remote calls around a participant's modules: module lists and average grade, module
 * details, teaching units and documents, and lecturer documents. It also covers reading-position
 * and tracking updates, evaluations, final-exam checks and booking, and removing a bookable
 * module. Each class method passes its own name via nameof and an anonymous object of its
 * parameters to PostAsync for a typed result, or to SendAsync when only the response is returned.
 * No method here keeps state of its own; all input travels in the argument object. Some methods
 * take a teilnehmerModulId and others a modulId, and both are Guid, so the compiler will not catch
 * one passed for the other.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    /// <summary>
    /// The tuple element names httpResponseMessage and teilnehmermodule are for callers only and do
    /// not change what is passed to PostAsync.
    /// </summary>
    Task<(HttpResponseMessage httpResponseMessage, List<TeilnehmerModulBaseViewModel>? teilnehmermodule)> GetTeilnehmerModuleAsync(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// decimal? lets the average be null, kept apart from a value of zero.
    /// </summary>
    Task<(HttpResponseMessage httpResponseMessage, decimal? notenSchnitt)> GetAktuelleModulDurchschnittsNoteAsync(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// Takes no participant object, only the module id and the reload flag, both passed on
    /// unchanged.
    /// </summary>
    Task<(HttpResponseMessage, TeilnehmerModulDetailsViewModel?)> GetTeilnehmerModulDetailsAsync(Guid teilnehmerModulId, bool reload);
    Task<(HttpResponseMessage, List<StudiumLhModulViewModel>?)> GetTeilnehmerModulLehreinheitenAsync(BaseTeilnehmer teilnehmer, Guid modulId);
    /// <summary>
    /// druckvorstufe may be null, and loadPdfBytes goes into the argument object as a plain flag.
    /// </summary>
    Task<(HttpResponseMessage, StudiumLhModulViewModel?)> GetDokumentDetailsAsync(string? druckvorstufe, bool loadPdfBytes);
    Task<(HttpResponseMessage, List<ModulDokumenteViewModel>?)> GetTeilnehmerModulDokumente(BaseTeilnehmer teilnehmer, Guid modulId, int dokumentPoolTyp);
    /// <summary>
    /// modulDokument may be null and is still wrapped as a null property rather than left out.
    /// </summary>
    Task<(HttpResponseMessage, ModulDokumenteViewModel?)> GetMaterialDetailsAsync(ModulDokumenteViewModel? modulDokument);
    Task<HttpResponseMessage> SetModulDokumentPosition(ModulDokumenteViewModel modulDokument);
    Task<HttpResponseMessage> InsertOCTracking(StudiumLhModulViewModel studiumLhModul, string? kursKey);
    Task<HttpResponseMessage> InsertOCTracking(ModulDokumenteViewModel modulDokument);
    Task<(HttpResponseMessage, List<ModulDozentDokumenteViewModel>?)> GetModulDozentDokumente(Guid modulId);
    Task<(HttpResponseMessage, ModulDozentDokumenteViewModel?)> GetModulDozentDokumentDetails(ModulDozentDokumenteViewModel modulDokument);
    Task<(HttpResponseMessage, StudienheftEvaluationViewModel?)> GetStudienheftEvaluation(BaseTeilnehmer teilnehmer, string? druckvorstufe);
    Task<HttpResponseMessage> SaveStudienheftEvaluation(StudienheftEvaluationViewModel evaluation, string? kursKey);
    Task<(HttpResponseMessage, TeilnehmerModulEvaluationViewModel?)> GetTeilnehmerModulEvaluation(BaseTeilnehmer teilnehmer, Guid modulId);
    /// <summary>
    /// Returns a plain bool rather than bool?, so the second element has no separate empty state.
    /// </summary>
    Task<(HttpResponseMessage, bool)> SaveModulEvaluation(TeilnehmerModulEvaluationViewModel modulEvaluation);
    Task<(HttpResponseMessage, TeilnehmerValidierungsResultViewModel?)> CheckModulAbschlusspruefungVoraussetzungen(BaseTeilnehmer teilnehmer, Guid teilnehmerModulId);
    Task<HttpResponseMessage> AddModulAbschlussPruefung(BaseTeilnehmer teilnehmer, Guid teilnehmerModulId, int seminarEinheitId);
    Task<(HttpResponseMessage, bool)> RemoveTeilnehmerBuchbaresModulAsync(TeilnehmerModulBaseViewModel teilnehmerModul, string kursKey);
}

public partial class TeilnehmerHttpClient
{
    public Task<(HttpResponseMessage httpResponseMessage, List<TeilnehmerModulBaseViewModel>? teilnehmermodule)> GetTeilnehmerModuleAsync(BaseTeilnehmer teilnehmer) => PostAsync<List<TeilnehmerModulBaseViewModel>>(nameof(GetTeilnehmerModuleAsync), new { teilnehmer });
    public Task<(HttpResponseMessage httpResponseMessage, decimal? notenSchnitt)> GetAktuelleModulDurchschnittsNoteAsync(BaseTeilnehmer teilnehmer) => PostAsync<decimal?>(nameof(GetAktuelleModulDurchschnittsNoteAsync), new { teilnehmer });
    /// <summary>
    /// reload is passed through as given; nothing in this method acts on it.
    /// </summary>
    public Task<(HttpResponseMessage, TeilnehmerModulDetailsViewModel?)> GetTeilnehmerModulDetailsAsync(Guid teilnehmerModulId, bool reload) => PostAsync<TeilnehmerModulDetailsViewModel>(nameof(GetTeilnehmerModulDetailsAsync), new { teilnehmerModulId, reload });
    public Task<(HttpResponseMessage, List<StudiumLhModulViewModel>?)> GetTeilnehmerModulLehreinheitenAsync(BaseTeilnehmer teilnehmer, Guid modulId) => PostAsync<List<StudiumLhModulViewModel>>(nameof(GetTeilnehmerModulLehreinheitenAsync), new { teilnehmer, modulId });
    public Task<(HttpResponseMessage, StudiumLhModulViewModel?)> GetDokumentDetailsAsync(string? druckvorstufe, bool loadPdfBytes) => PostAsync<StudiumLhModulViewModel>(nameof(GetDokumentDetailsAsync), new { druckvorstufe, loadPdfBytes });
    /// <summary>
    /// dokumentPoolTyp is a plain int passed on unchanged, with no range check here.
    /// </summary>
    public Task<(HttpResponseMessage, List<ModulDokumenteViewModel>?)> GetTeilnehmerModulDokumente(BaseTeilnehmer teilnehmer, Guid modulId, int dokumentPoolTyp) => PostAsync<List<ModulDokumenteViewModel>>(nameof(GetTeilnehmerModulDokumente), new { teilnehmer, modulId, dokumentPoolTyp });
    public Task<(HttpResponseMessage, ModulDokumenteViewModel?)> GetMaterialDetailsAsync(ModulDokumenteViewModel? modulDokument) => PostAsync<ModulDokumenteViewModel>(nameof(GetMaterialDetailsAsync), new { modulDokument });
    public Task<HttpResponseMessage> SetModulDokumentPosition(ModulDokumenteViewModel modulDokument) => SendAsync(nameof(SetModulDokumentPosition), new { modulDokument });
    /// <summary>
    /// This and the other InsertOCTracking overloads in the class all pass the same name string.
    /// Only the property names of the argument object, studiumLhModul and kursKey here, tell them
    /// apart.
    /// </summary>
    public Task<HttpResponseMessage> InsertOCTracking(StudiumLhModulViewModel studiumLhModul, string? kursKey) => SendAsync(nameof(InsertOCTracking), new { studiumLhModul, kursKey });
    /// <summary>
    /// Sends only modulDokument, with no kursKey, unlike the overload above.
    /// </summary>
    public Task<HttpResponseMessage> InsertOCTracking(ModulDokumenteViewModel modulDokument) => SendAsync(nameof(InsertOCTracking), new { modulDokument });
    public Task<(HttpResponseMessage, List<ModulDozentDokumenteViewModel>?)> GetModulDozentDokumente(Guid modulId) => PostAsync<List<ModulDozentDokumenteViewModel>>(nameof(GetModulDozentDokumente), new { modulId });
    public Task<(HttpResponseMessage, ModulDozentDokumenteViewModel?)> GetModulDozentDokumentDetails(ModulDozentDokumenteViewModel modulDokument) => PostAsync<ModulDozentDokumenteViewModel>(nameof(GetModulDozentDokumentDetails), new { modulDokument });
    public Task<(HttpResponseMessage, StudienheftEvaluationViewModel?)> GetStudienheftEvaluation(BaseTeilnehmer teilnehmer, string? druckvorstufe) => PostAsync<StudienheftEvaluationViewModel>(nameof(GetStudienheftEvaluation), new { teilnehmer, druckvorstufe });
    /// <summary>
    /// Only the response comes back, so a failed save shows up there and nowhere else.
    /// </summary>
    public Task<HttpResponseMessage> SaveStudienheftEvaluation(StudienheftEvaluationViewModel evaluation, string? kursKey) => SendAsync(nameof(SaveStudienheftEvaluation), new { evaluation, kursKey });
    public Task<(HttpResponseMessage, TeilnehmerModulEvaluationViewModel?)> GetTeilnehmerModulEvaluation(BaseTeilnehmer teilnehmer, Guid modulId) => PostAsync<TeilnehmerModulEvaluationViewModel>(nameof(GetTeilnehmerModulEvaluation), new { teilnehmer, modulId });
    public Task<(HttpResponseMessage, bool)> SaveModulEvaluation(TeilnehmerModulEvaluationViewModel modulEvaluation) => PostAsync<bool>(nameof(SaveModulEvaluation), new { modulEvaluation });
    /// <summary>
    /// The validation result covers the same participant and module that AddModulAbschlussPruefung
    /// below books with a seminar unit. Nothing here makes the booking wait for or depend on this
    /// check.
    /// </summary>
    public Task<(HttpResponseMessage, TeilnehmerValidierungsResultViewModel?)> CheckModulAbschlusspruefungVoraussetzungen(BaseTeilnehmer teilnehmer, Guid teilnehmerModulId) => PostAsync<TeilnehmerValidierungsResultViewModel>(nameof(CheckModulAbschlusspruefungVoraussetzungen), new { teilnehmer, teilnehmerModulId });
    public Task<HttpResponseMessage> AddModulAbschlussPruefung(BaseTeilnehmer teilnehmer, Guid teilnehmerModulId, int seminarEinheitId) => SendAsync(nameof(AddModulAbschlussPruefung), new { teilnehmer, teilnehmerModulId, seminarEinheitId });
    /// <summary>
    /// kursKey is a non-nullable string here, while SaveStudienheftEvaluation and InsertOCTracking
    /// take it as string?.
    /// </summary>
    public Task<(HttpResponseMessage, bool)> RemoveTeilnehmerBuchbaresModulAsync(TeilnehmerModulBaseViewModel teilnehmerModul, string kursKey) => PostAsync<bool>(nameof(RemoveTeilnehmerBuchbaresModulAsync), new { teilnehmerModul, kursKey });
}
