/*
 * Wraps the remote calls for a participant's own account data. These cover the profile and joining
 * the alumni campus, booking an extension of support time, forum messages and recipients, and
 * addresses and the country list. They also cover saving the study plan, changing the password,
 * three documents fetched as byte arrays, final documents with view tracking, and payments. As in
 * the other parts of the class, each method passes its own name and an anonymous object of its
 * parameters to PostAsync or SendAsync and returns what that gives back. The save calls answer
 * differently: SaveTeilnehmerProfil and SaveAdresse return a model of the type they sent,
 * SaveStudienverlauf returns a bool, and BetreuungszeitVerlaengern and ChangePasswort return only
 * the response.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Immatrikulation;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienverlauf;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Zahlungen;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> GetTeilnehmerProfil(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> SaveTeilnehmerProfil(TeilnehmerProfilViewModel profil);
    Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> JoinAlumniCampus(TeilnehmerProfilViewModel profil);
    Task<(HttpResponseMessage, TeilnehmerBetreuungszeitBuchenViewModel?)> GetBetreuungszeitBuchenViewModel(BaseTeilnehmer teilnehmer);
    Task<HttpResponseMessage> BetreuungszeitVerlaengern(TeilnehmerBetreuungszeitBuchenViewModel buchung);
    Task<(HttpResponseMessage, List<ForumPersonalMessageViewModel>?)> GetNachrichten(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// messageId is nullable and is passed on as a null property when absent, and the result is a
    /// plain bool with no empty state.
    /// </summary>
    Task<(HttpResponseMessage, bool)> SetForumMessageGelesen(BaseTeilnehmer teilnehmer, int? messageId);
    Task<(HttpResponseMessage, List<ForumUserViewModel>?)> GetForumEmpfaenger(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, List<KontaktAdresseViewModel>?)> GetTeilnehmerAdressen(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, KontaktAdresseViewModel?)> GetTeilnehmerHauptAdresse(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// The only call in the interface with no parameters at all.
    /// </summary>
    Task<(HttpResponseMessage, List<LandViewModel>?)> GetLaender();
    Task<(HttpResponseMessage, KontaktAdresseViewModel?)> SaveAdresse(KontaktAdresseViewModel adresse);
    Task<(HttpResponseMessage, bool)> SaveStudienverlauf(List<StudienplanViewModel> studienplan);
    Task<HttpResponseMessage> ChangePasswort(LoginViewModel model, string kursKey);
    /// <summary>
    /// english is passed on as a flag, and the bytes come back as byte[]?, which may be null.
    /// </summary>
    Task<(HttpResponseMessage, byte[]?)> GetLeistungsuebersichtBytes(BaseTeilnehmer teilnehmer, bool english);
    Task<(HttpResponseMessage, byte[]?)> GetImmatrikulationbescheinigungBytes(ImmatrikulationInfoViewModel model);
    Task<(HttpResponseMessage, byte[]?)> GetStudierendenAusweisBytes(StudienverlaufInfoViewModel model);
    Task<(HttpResponseMessage, List<AbschlussdokumenteViewModel>?)> GetAbschlussdokumente(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, DokumenteViewModel?)> GetAbschlussdokument(BaseTeilnehmer teilnehmer, int abschlussdokumentId);
    /// <summary>
    /// A third InsertOCTracking overload, sending dokument and kursKey under the same name string
    /// as the others.
    /// </summary>
    Task<HttpResponseMessage> InsertOCTracking(DokumenteViewModel dokument, string? kursKey);
    Task<(HttpResponseMessage, List<ZahlungViewModel>?)> GetZahlungen(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, ZahlungsInformationenViewModel?)> GetZahlungsInformationen(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, ZahlungViewModel?)> PayedByPaypal(ZahlungViewModel zahlung);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// The anonymous objects take their property names from the parameter names, so renaming a
    /// parameter changes the names passed along.
    /// </summary>
    public Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> GetTeilnehmerProfil(BaseTeilnehmer teilnehmer) => PostAsync<TeilnehmerProfilViewModel>(nameof(GetTeilnehmerProfil), new { teilnehmer });
    public Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> SaveTeilnehmerProfil(TeilnehmerProfilViewModel profil) => PostAsync<TeilnehmerProfilViewModel>(nameof(SaveTeilnehmerProfil), new { profil });
    public Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> JoinAlumniCampus(TeilnehmerProfilViewModel profil) => PostAsync<TeilnehmerProfilViewModel>(nameof(JoinAlumniCampus), new { profil });
    public Task<(HttpResponseMessage, TeilnehmerBetreuungszeitBuchenViewModel?)> GetBetreuungszeitBuchenViewModel(BaseTeilnehmer teilnehmer) => PostAsync<TeilnehmerBetreuungszeitBuchenViewModel>(nameof(GetBetreuungszeitBuchenViewModel), new { teilnehmer });
    /// <summary>
    /// Takes the same model type that GetBetreuungszeitBuchenViewModel returns and gives back only
    /// the response.
    /// </summary>
    public Task<HttpResponseMessage> BetreuungszeitVerlaengern(TeilnehmerBetreuungszeitBuchenViewModel buchung) => SendAsync(nameof(BetreuungszeitVerlaengern), new { buchung });
    public Task<(HttpResponseMessage, List<ForumPersonalMessageViewModel>?)> GetNachrichten(BaseTeilnehmer teilnehmer) => PostAsync<List<ForumPersonalMessageViewModel>>(nameof(GetNachrichten), new { teilnehmer });
    /// <summary>
    /// A null messageId is wrapped as is; the plain bool result cannot show an empty value.
    /// </summary>
    public Task<(HttpResponseMessage, bool)> SetForumMessageGelesen(BaseTeilnehmer teilnehmer, int? messageId) => PostAsync<bool>(nameof(SetForumMessageGelesen), new { teilnehmer, messageId });
    public Task<(HttpResponseMessage, List<ForumUserViewModel>?)> GetForumEmpfaenger(BaseTeilnehmer teilnehmer) => PostAsync<List<ForumUserViewModel>>(nameof(GetForumEmpfaenger), new { teilnehmer });
    public Task<(HttpResponseMessage, List<KontaktAdresseViewModel>?)> GetTeilnehmerAdressen(BaseTeilnehmer teilnehmer) => PostAsync<List<KontaktAdresseViewModel>>(nameof(GetTeilnehmerAdressen), new { teilnehmer });
    public Task<(HttpResponseMessage, KontaktAdresseViewModel?)> GetTeilnehmerHauptAdresse(BaseTeilnehmer teilnehmer) => PostAsync<KontaktAdresseViewModel>(nameof(GetTeilnehmerHauptAdresse), new { teilnehmer });
    /// <summary>
    /// Passes no argument object at all, only the name, so the PostAsync used here is an overload
    /// that takes none.
    /// </summary>
    public Task<(HttpResponseMessage, List<LandViewModel>?)> GetLaender() => PostAsync<List<LandViewModel>>(nameof(GetLaender));
    public Task<(HttpResponseMessage, KontaktAdresseViewModel?)> SaveAdresse(KontaktAdresseViewModel adresse) => PostAsync<KontaktAdresseViewModel>(nameof(SaveAdresse), new { adresse });
    /// <summary>
    /// The list goes out under the property name studienplan, and an empty list is passed on
    /// unchanged.
    /// </summary>
    public Task<(HttpResponseMessage, bool)> SaveStudienverlauf(List<StudienplanViewModel> studienplan) => PostAsync<bool>(nameof(SaveStudienverlauf), new { studienplan });
    /// <summary>
    /// The login model goes out under the generic property name model, next to kursKey; only the
    /// response comes back.
    /// </summary>
    public Task<HttpResponseMessage> ChangePasswort(LoginViewModel model, string kursKey) => SendAsync(nameof(ChangePasswort), new { model, kursKey });
    public Task<(HttpResponseMessage, byte[]?)> GetLeistungsuebersichtBytes(BaseTeilnehmer teilnehmer, bool english) => PostAsync<byte[]>(nameof(GetLeistungsuebersichtBytes), new { teilnehmer, english });
    /// <summary>
    /// This call and the next both wrap their input under the property name model, so apart from
    /// the name string, only the model type differs between them.
    /// </summary>
    public Task<(HttpResponseMessage, byte[]?)> GetImmatrikulationbescheinigungBytes(ImmatrikulationInfoViewModel model) => PostAsync<byte[]>(nameof(GetImmatrikulationbescheinigungBytes), new { model });
    public Task<(HttpResponseMessage, byte[]?)> GetStudierendenAusweisBytes(StudienverlaufInfoViewModel model) => PostAsync<byte[]>(nameof(GetStudierendenAusweisBytes), new { model });
    public Task<(HttpResponseMessage, List<AbschlussdokumenteViewModel>?)> GetAbschlussdokumente(BaseTeilnehmer teilnehmer) => PostAsync<List<AbschlussdokumenteViewModel>>(nameof(GetAbschlussdokumente), new { teilnehmer });
    /// <summary>
    /// abschlussdokumentId is a plain int picked from the list returned by GetAbschlussdokumente's
    /// type, passed on unchanged.
    /// </summary>
    public Task<(HttpResponseMessage, DokumenteViewModel?)> GetAbschlussdokument(BaseTeilnehmer teilnehmer, int abschlussdokumentId) => PostAsync<DokumenteViewModel>(nameof(GetAbschlussdokument), new { teilnehmer, abschlussdokumentId });
    public Task<HttpResponseMessage> InsertOCTracking(DokumenteViewModel dokument, string? kursKey) => SendAsync(nameof(InsertOCTracking), new { dokument, kursKey });
    public Task<(HttpResponseMessage, List<ZahlungViewModel>?)> GetZahlungen(BaseTeilnehmer teilnehmer) => PostAsync<List<ZahlungViewModel>>(nameof(GetZahlungen), new { teilnehmer });
    public Task<(HttpResponseMessage, ZahlungsInformationenViewModel?)> GetZahlungsInformationen(BaseTeilnehmer teilnehmer) => PostAsync<ZahlungsInformationenViewModel>(nameof(GetZahlungsInformationen), new { teilnehmer });
    /// <summary>
    /// Sends a payment model and gets one of the same type back, which may be null.
    /// </summary>
    public Task<(HttpResponseMessage, ZahlungViewModel?)> PayedByPaypal(ZahlungViewModel zahlung) => PostAsync<ZahlungViewModel>(nameof(PayedByPaypal), new { zahlung });
}
