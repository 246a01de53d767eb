/*
 * Wraps the remote calls for a participant's performance records, exam and written-test
 * registrations, multi-file uploads and submissions, certificates and web tests. Each class method
 * passes two things: its own name, taken with nameof, and an anonymous object built from its
 * parameters. It hands these to PostAsync when a typed result is expected, or to SendAsync when
 * only the HTTP response is returned. The two written-test registration calls go through
 * KlausurAnmeldungAsync instead, which reads one combined reply and splits it into a flag and a
 * record. The interface half declares the same signatures as the class half.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Webtest;
using lorvirex.AcademyOne.Models.Core.Enums;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    /// <summary>
    /// teilnehmerModulId is nullable, and a null is not dropped: it stays in the argument object as
    /// a null property.
    /// </summary>
    Task<(HttpResponseMessage, List<TeilnehmerLeistung>?)> GetTeilnehmerLeistungenAsync(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId);
    Task<(HttpResponseMessage, TeilnehmerValidierungsResultViewModel?)> ValidateTeilnehmerLeistungenAsync(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// seminarTemplateId defaults to null, so a caller that leaves it out still passes it on as a
    /// null member of the argument object.
    /// </summary>
    Task<(HttpResponseMessage, List<TeilnehmerSeminarEinheitViewModel>?)> GetPruefungsSeminare(SeminarFormen seminarForm, int? seminarTemplateId = null);
    Task<(HttpResponseMessage, bool?)> AddTeilnehmerPruefungsAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId);
    /// <summary>
    /// seminarEinheitDetailId is the only optional id of the four, and the reply is a flag plus a
    /// record rather than one value.
    /// </summary>
    Task<(HttpResponseMessage, bool?, TeilnehmerLeistung?)> AddTeilnehmerKlausurAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId, int? seminarEinheitDetailId, int modulLzDetailId);
    Task<(HttpResponseMessage, bool?, TeilnehmerLeistung?)> RemoveTeilnehmerKlausurAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId, int modulLzDetailId);
    Task<(HttpResponseMessage, TeilnehmerSeminarEinheitViewModel?)> CheckKlausurBuchungExist(TeilnehmerLeistung leistung);
    Task<(HttpResponseMessage, List<TeilnehmerUploadViewModel>?)> GetMultiUploads(BaseTeilnehmer teilnehmer, int modulLzDetailId);
    Task<(HttpResponseMessage, List<TeilnehmerUploadViewModel>?)> GetVersuchMultiUploads(BaseTeilnehmer teilnehmer, int versuchId);
    Task<(HttpResponseMessage, TeilnehmerUploadViewModel?)> AddMultiUpload(TeilnehmerUploadViewModel upload);
    Task<HttpResponseMessage> DeleteMultiUpload(BaseTeilnehmer teilnehmer, int uploadId);
    Task<HttpResponseMessage> ArbeitEinreichen(TeilnehmerUploadViewModel upload);
    Task<HttpResponseMessage> ArbeitEinreichenMultiUpload(BaseTeilnehmer teilnehmer, int modulLzDetailId);
    Task<(HttpResponseMessage, List<TeilnehmerAttestViewModel>?)> GetTeilnehmerAtteste(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, TeilnehmerAttestViewModel?)> AddAttest(TeilnehmerAttestViewModel attest);
    Task<(HttpResponseMessage, string?)> GetAttestDokument(BaseTeilnehmer teilnehmer, int teilnehmerDokumenteUploadId);
    Task<(HttpResponseMessage, DokumenteViewModel?)> GetAttestDokumentViewModel(BaseTeilnehmer teilnehmer, int teilnehmerDokumenteUploadId);
    Task<(HttpResponseMessage, TeilnehmerWebtestViewModel?)> CreateWebtest(TeilnehmerWebtestViewModel webtest);
    Task<(HttpResponseMessage, TeilnehmerWebtestViewModel?)> GetWebtest(int voterId);
    Task<(HttpResponseMessage, TeilnehmerWebtestViewModel?)> SaveWebtest(TeilnehmerWebtestViewModel webtest);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// The anonymous object takes its property names from the parameter names. Renaming a parameter
    /// here therefore changes the names handed to PostAsync, and renaming the method changes the
    /// name string the same way.
    /// </summary>
    public Task<(HttpResponseMessage, List<TeilnehmerLeistung>?)> GetTeilnehmerLeistungenAsync(BaseTeilnehmer teilnehmer, Guid? teilnehmerModulId) => PostAsync<List<TeilnehmerLeistung>>(nameof(GetTeilnehmerLeistungenAsync), new { teilnehmer, teilnehmerModulId });
    public Task<(HttpResponseMessage, TeilnehmerValidierungsResultViewModel?)> ValidateTeilnehmerLeistungenAsync(BaseTeilnehmer teilnehmer) => PostAsync<TeilnehmerValidierungsResultViewModel>(nameof(ValidateTeilnehmerLeistungenAsync), new { teilnehmer });
    public Task<(HttpResponseMessage, List<TeilnehmerSeminarEinheitViewModel>?)> GetPruefungsSeminare(SeminarFormen seminarForm, int? seminarTemplateId = null) => PostAsync<List<TeilnehmerSeminarEinheitViewModel>>(nameof(GetPruefungsSeminare), new { seminarForm, seminarTemplateId });
    /// <summary>
    /// bool? is the type argument, so the second element can be null, kept apart from true and
    /// false.
    /// </summary>
    public Task<(HttpResponseMessage, bool?)> AddTeilnehmerPruefungsAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId) => PostAsync<bool?>(nameof(AddTeilnehmerPruefungsAnmeldung), new { teilnehmer, seminarEinheitId });
    /// <summary>
    /// The nullable seminarEinheitDetailId is passed on as it comes, and the result is split by
    /// KlausurAnmeldungAsync rather than returned straight from PostAsync.
    /// </summary>
    public Task<(HttpResponseMessage, bool?, TeilnehmerLeistung?)> AddTeilnehmerKlausurAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId, int? seminarEinheitDetailId, int modulLzDetailId) => KlausurAnmeldungAsync(nameof(AddTeilnehmerKlausurAnmeldung), new { teilnehmer, seminarEinheitId, seminarEinheitDetailId, modulLzDetailId });
    /// <summary>
    /// Unlike the add call, this argument object has no seminarEinheitDetailId; cancelling names
    /// only the unit and the module detail.
    /// </summary>
    public Task<(HttpResponseMessage, bool?, TeilnehmerLeistung?)> RemoveTeilnehmerKlausurAnmeldung(BaseTeilnehmer teilnehmer, int seminarEinheitId, int modulLzDetailId) => KlausurAnmeldungAsync(nameof(RemoveTeilnehmerKlausurAnmeldung), new { teilnehmer, seminarEinheitId, modulLzDetailId });
    /// <summary>
    /// Takes a whole performance record instead of ids and answers with a seminar unit, which may
    /// be null.
    /// </summary>
    public Task<(HttpResponseMessage, TeilnehmerSeminarEinheitViewModel?)> CheckKlausurBuchungExist(TeilnehmerLeistung leistung) => PostAsync<TeilnehmerSeminarEinheitViewModel>(nameof(CheckKlausurBuchungExist), new { leistung });
    public Task<(HttpResponseMessage, List<TeilnehmerUploadViewModel>?)> GetMultiUploads(BaseTeilnehmer teilnehmer, int modulLzDetailId) => PostAsync<List<TeilnehmerUploadViewModel>>(nameof(GetMultiUploads), new { teilnehmer, modulLzDetailId });
    public Task<(HttpResponseMessage, List<TeilnehmerUploadViewModel>?)> GetVersuchMultiUploads(BaseTeilnehmer teilnehmer, int versuchId) => PostAsync<List<TeilnehmerUploadViewModel>>(nameof(GetVersuchMultiUploads), new { teilnehmer, versuchId });
    public Task<(HttpResponseMessage, TeilnehmerUploadViewModel?)> AddMultiUpload(TeilnehmerUploadViewModel upload) => PostAsync<TeilnehmerUploadViewModel>(nameof(AddMultiUpload), new { upload });
    /// <summary>
    /// SendAsync yields only the response, so whether the delete worked has to be read from it.
    /// </summary>
    public Task<HttpResponseMessage> DeleteMultiUpload(BaseTeilnehmer teilnehmer, int uploadId) => SendAsync(nameof(DeleteMultiUpload), new { teilnehmer, uploadId });
    public Task<HttpResponseMessage> ArbeitEinreichen(TeilnehmerUploadViewModel upload) => SendAsync(nameof(ArbeitEinreichen), new { upload });
    /// <summary>
    /// Submits by participant and module detail, the same two arguments GetMultiUploads takes,
    /// rather than by one upload object as ArbeitEinreichen does.
    /// </summary>
    public Task<HttpResponseMessage> ArbeitEinreichenMultiUpload(BaseTeilnehmer teilnehmer, int modulLzDetailId) => SendAsync(nameof(ArbeitEinreichenMultiUpload), new { teilnehmer, modulLzDetailId });
    public Task<(HttpResponseMessage, List<TeilnehmerAttestViewModel>?)> GetTeilnehmerAtteste(BaseTeilnehmer teilnehmer) => PostAsync<List<TeilnehmerAttestViewModel>>(nameof(GetTeilnehmerAtteste), new { teilnehmer });
    public Task<(HttpResponseMessage, TeilnehmerAttestViewModel?)> AddAttest(TeilnehmerAttestViewModel attest) => PostAsync<TeilnehmerAttestViewModel>(nameof(AddAttest), new { attest });
    /// <summary>
    /// The document comes back as a string. GetAttestDokumentViewModel below asks with the same two
    /// arguments for a DokumenteViewModel instead.
    /// </summary>
    public Task<(HttpResponseMessage, string?)> GetAttestDokument(BaseTeilnehmer teilnehmer, int teilnehmerDokumenteUploadId) => PostAsync<string>(nameof(GetAttestDokument), new { teilnehmer, teilnehmerDokumenteUploadId });
    public Task<(HttpResponseMessage, DokumenteViewModel?)> GetAttestDokumentViewModel(BaseTeilnehmer teilnehmer, int teilnehmerDokumenteUploadId) => PostAsync<DokumenteViewModel>(nameof(GetAttestDokumentViewModel), new { teilnehmer, teilnehmerDokumenteUploadId });
    public Task<(HttpResponseMessage, TeilnehmerWebtestViewModel?)> CreateWebtest(TeilnehmerWebtestViewModel webtest) => PostAsync<TeilnehmerWebtestViewModel>(nameof(CreateWebtest), new { webtest });
    /// <summary>
    /// Looks up by voterId alone, with no participant object in the argument object.
    /// </summary>
    public Task<(HttpResponseMessage, TeilnehmerWebtestViewModel?)> GetWebtest(int voterId) => PostAsync<TeilnehmerWebtestViewModel>(nameof(GetWebtest), new { voterId });
    public Task<(HttpResponseMessage, TeilnehmerWebtestViewModel?)> SaveWebtest(TeilnehmerWebtestViewModel webtest) => PostAsync<TeilnehmerWebtestViewModel>(nameof(SaveWebtest), new { webtest });

    /// <summary>A booking or cancelling of an exam date answers whether it was done and the record as it is now.</summary>
    private async Task<(HttpResponseMessage, bool?, TeilnehmerLeistung?)> KlausurAnmeldungAsync(string method, object arguments)
    {
        // PostAsync reads the reply as the private KlausurAnmeldung record, which carries both
        // parts in one object.
        var (response, anmeldung) = await PostAsync<KlausurAnmeldung>(method, arguments);
        // If the record itself is null, both Success and Leistung come back null, and only the
        // response tells that case apart. For example, a reply with Success true and no Leistung
        // yields (response, true, null).
        return (response, anmeldung?.Success, anmeldung?.Leistung);
    }

    /// <summary>
    /// Its two positional properties, Success and Leistung, are the shape KlausurAnmeldungAsync
    /// reads the reply into. Both are nullable, so a missing part stays null instead of failing.
    /// </summary>
    private record KlausurAnmeldung(bool? Success, TeilnehmerLeistung? Leistung);
}
