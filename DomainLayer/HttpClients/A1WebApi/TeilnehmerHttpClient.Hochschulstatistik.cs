/*
 * Calls of the higher-education statistics form: the learner's statistics record, eleven lists
 * fetched without arguments, and completing the form. Interface and implementation sit in the same
 * file, member for member, so a new call needs both.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    /// <summary>
    /// The only read here that takes the learner; the lists below take no argument.
    /// </summary>
    Task<(HttpResponseMessage, HochschulstatistikTeilnehmerViewModel?)> GetHochschulstatistik(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// Five lists share HochschulstatistikListBaseViewModel: Einschreibung, Semester,
    /// Unterbrechungsarten, Noten and Ergebnis. The others use their own list types.
    /// </summary>
    Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikEinschreibung();
    /// <summary>
    /// Returns HochschulstatistikListZugangsberechtigungViewModel items, not the base list type.
    /// </summary>
    Task<(HttpResponseMessage, List<HochschulstatistikListZugangsberechtigungViewModel>?)> GetHochschulstatistikHochschulberechtigung();
    Task<(HttpResponseMessage, List<HochschulstatistikListStadtViewModel>?)> GetHochschulstatistikStaedte();
    Task<(HttpResponseMessage, List<HochschulstatistikListLandViewModel>?)> GetHochschulstatistikLaender();
    /// <summary>
    /// Hochschulen, Abschlüsse and Studienfächer each have their own list item type.
    /// </summary>
    Task<(HttpResponseMessage, List<HochschulstatistikListHochschuleViewModel>?)> GetHochschulstatistikHochschulen();
    Task<(HttpResponseMessage, List<HochschulstatistikListAbschlussViewModel>?)> GetHochschulstatistikAngestrebterAbschluss();
    /// <summary>
    /// Semester, Unterbrechungsarten, Noten and Ergebnis all return base list items, so their
    /// results have the same shape.
    /// </summary>
    Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikSemester();
    Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikUnterbrechungsarten();
    Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikNoten();
    Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikErgebnis();
    Task<(HttpResponseMessage, List<HochschulstatistikListStudienfachViewModel>?)> GetHochschulstatistikStudienfaecher();
    /// <summary>
    /// Takes the whole record, such as the one from GetHochschulstatistik, and gives a bool beside
    /// the response.
    /// </summary>
    Task<(HttpResponseMessage, bool)> HochschulstatistikAbschliessen(HochschulstatistikTeilnehmerViewModel hochschulstatistik);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// The learner is sent under the property name teilnehmer.
    /// </summary>
    public Task<(HttpResponseMessage, HochschulstatistikTeilnehmerViewModel?)> GetHochschulstatistik(BaseTeilnehmer teilnehmer) => PostAsync<HochschulstatistikTeilnehmerViewModel>(nameof(GetHochschulstatistik), new { teilnehmer });
    /// <summary>
    /// No argument object is passed, so only the method name tells these calls apart.
    /// </summary>
    public Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikEinschreibung() => PostAsync<List<HochschulstatistikListBaseViewModel>>(nameof(GetHochschulstatistikEinschreibung));
    public Task<(HttpResponseMessage, List<HochschulstatistikListZugangsberechtigungViewModel>?)> GetHochschulstatistikHochschulberechtigung() => PostAsync<List<HochschulstatistikListZugangsberechtigungViewModel>>(nameof(GetHochschulstatistikHochschulberechtigung));
    public Task<(HttpResponseMessage, List<HochschulstatistikListStadtViewModel>?)> GetHochschulstatistikStaedte() => PostAsync<List<HochschulstatistikListStadtViewModel>>(nameof(GetHochschulstatistikStaedte));
    public Task<(HttpResponseMessage, List<HochschulstatistikListLandViewModel>?)> GetHochschulstatistikLaender() => PostAsync<List<HochschulstatistikListLandViewModel>>(nameof(GetHochschulstatistikLaender));
    public Task<(HttpResponseMessage, List<HochschulstatistikListHochschuleViewModel>?)> GetHochschulstatistikHochschulen() => PostAsync<List<HochschulstatistikListHochschuleViewModel>>(nameof(GetHochschulstatistikHochschulen));
    /// <summary>
    /// Like every list call here, this returns a nullable list in the tuple, so check it for null
    /// before use.
    /// </summary>
    public Task<(HttpResponseMessage, List<HochschulstatistikListAbschlussViewModel>?)> GetHochschulstatistikAngestrebterAbschluss() => PostAsync<List<HochschulstatistikListAbschlussViewModel>>(nameof(GetHochschulstatistikAngestrebterAbschluss));
    public Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikSemester() => PostAsync<List<HochschulstatistikListBaseViewModel>>(nameof(GetHochschulstatistikSemester));
    public Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikUnterbrechungsarten() => PostAsync<List<HochschulstatistikListBaseViewModel>>(nameof(GetHochschulstatistikUnterbrechungsarten));
    public Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikNoten() => PostAsync<List<HochschulstatistikListBaseViewModel>>(nameof(GetHochschulstatistikNoten));
    public Task<(HttpResponseMessage, List<HochschulstatistikListBaseViewModel>?)> GetHochschulstatistikErgebnis() => PostAsync<List<HochschulstatistikListBaseViewModel>>(nameof(GetHochschulstatistikErgebnis));
    /// <summary>
    /// nameof makes each method name the call's identifier, so renaming a method here changes what
    /// it calls.
    /// </summary>
    public Task<(HttpResponseMessage, List<HochschulstatistikListStudienfachViewModel>?)> GetHochschulstatistikStudienfaecher() => PostAsync<List<HochschulstatistikListStudienfachViewModel>>(nameof(GetHochschulstatistikStudienfaecher));
    /// <summary>
    /// Sends the record under hochschulstatistik. Read the response status as well as the bool,
    /// since the bool alone does not show whether the call went through.
    /// </summary>
    public Task<(HttpResponseMessage, bool)> HochschulstatistikAbschliessen(HochschulstatistikTeilnehmerViewModel hochschulstatistik) => PostAsync<bool>(nameof(HochschulstatistikAbschliessen), new { hochschulstatistik });
}
