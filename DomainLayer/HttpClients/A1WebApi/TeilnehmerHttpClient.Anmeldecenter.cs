/*
 * Declares and implements the Anmeldecenter calls: admission routes, the learner's files with
 * their contracts and requirements, and uploaded documents. Each interface member is implemented
 * below with the same signature.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    /// <summary>
    /// These take no learner argument, unlike the BaseTeilnehmer calls elsewhere; only ids, or
    /// nothing at all, are sent.
    /// </summary>
    Task<(HttpResponseMessage, List<ZulassungswegItem>?)> GetZulassungswege();
    Task<HttpResponseMessage> SetZulassungswege(ZulassungswegItem zulassungsweg);
    Task<(HttpResponseMessage, List<AktenInfo>?)> GetStudentAktenInformationen();
    Task<(HttpResponseMessage, Akte?)> GetStudentAkte(int aktenId);
    Task<(HttpResponseMessage, List<BildungspartnerOffenerVertragViewModel>?)> GetStudentAKtenVertraege(int aktenId);
    /// <summary>
    /// The tuple names responseMessage and data must match in the implementation, or it does not
    /// compile.
    /// </summary>
    Task<(HttpResponseMessage responseMessage, AktenVoraussetzung? data)> GetStudentVoraussetungUploadInfos(int studentVoraussetzungId);
    /// <summary>
    /// Takes the same uploadId as GetAktenUploadDokument, but the result arrives as a string
    /// instead of a DokumenteViewModel.
    /// </summary>
    Task<(HttpResponseMessage, string?)> GetAktenUpload(int uploadId);
    Task<(HttpResponseMessage, DokumenteViewModel?)> GetAktenUploadDokument(int uploadId);
    /// <summary>
    /// uploadId may be null, and is then sent as null inside the argument object.
    /// </summary>
    Task<(HttpResponseMessage, string?)> GetVertragsDokumentAsync(int? uploadId);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// These calls take no arguments, so only the method name is passed.
    /// </summary>
    public Task<(HttpResponseMessage, List<ZulassungswegItem>?)> GetZulassungswege() => PostAsync<List<ZulassungswegItem>>(nameof(GetZulassungswege));
    /// <summary>
    /// Goes through SendAsync, so only the response comes back, with no parsed value. Check its
    /// status for success.
    /// </summary>
    public Task<HttpResponseMessage> SetZulassungswege(ZulassungswegItem zulassungsweg) => SendAsync(nameof(SetZulassungswege), new { zulassungsweg });
    public Task<(HttpResponseMessage, List<AktenInfo>?)> GetStudentAktenInformationen() => PostAsync<List<AktenInfo>>(nameof(GetStudentAktenInformationen));
    public Task<(HttpResponseMessage, Akte?)> GetStudentAkte(int aktenId) => PostAsync<Akte>(nameof(GetStudentAkte), new { aktenId });
    public Task<(HttpResponseMessage, List<BildungspartnerOffenerVertragViewModel>?)> GetStudentAKtenVertraege(int aktenId) => PostAsync<List<BildungspartnerOffenerVertragViewModel>>(nameof(GetStudentAKtenVertraege), new { aktenId });
    public Task<(HttpResponseMessage responseMessage, AktenVoraussetzung? data)> GetStudentVoraussetungUploadInfos(int studentVoraussetzungId) => PostAsync<AktenVoraussetzung>(nameof(GetStudentVoraussetungUploadInfos), new { studentVoraussetzungId });
    public Task<(HttpResponseMessage, string?)> GetAktenUpload(int uploadId) => PostAsync<string>(nameof(GetAktenUpload), new { uploadId });
    public Task<(HttpResponseMessage, DokumenteViewModel?)> GetAktenUploadDokument(int uploadId) => PostAsync<DokumenteViewModel>(nameof(GetAktenUploadDokument), new { uploadId });
    public Task<(HttpResponseMessage, string?)> GetVertragsDokumentAsync(int? uploadId) => PostAsync<string>(nameof(GetVertragsDokumentAsync), new { uploadId });
}
