/*
 * Wraps four remaining remote calls: a general tracking record, the participant's databases and
 * actions, and signing the participant up for one action. Each passes its own name and an
 * anonymous argument object to PostAsync or SendAsync.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Aktionen;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    Task<HttpResponseMessage> InsertOCTracking(OCTrackingViewModel oCTracking);
    Task<(HttpResponseMessage, List<DatenbankViewModel>?)> GetDatenbanken(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, List<AktionViewModel>?)> GetAktionen(BaseTeilnehmer teilnehmer);
    Task<HttpResponseMessage> AktionAnmelden(BaseTeilnehmer teilnehmer, int aktionId);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// Shares its name string with the other InsertOCTracking overloads; only the property name
    /// oCTracking sets this argument object apart.
    /// </summary>
    public Task<HttpResponseMessage> InsertOCTracking(OCTrackingViewModel oCTracking) => SendAsync(nameof(InsertOCTracking), new { oCTracking });
    public Task<(HttpResponseMessage, List<DatenbankViewModel>?)> GetDatenbanken(BaseTeilnehmer teilnehmer) => PostAsync<List<DatenbankViewModel>>(nameof(GetDatenbanken), new { teilnehmer });
    public Task<(HttpResponseMessage, List<AktionViewModel>?)> GetAktionen(BaseTeilnehmer teilnehmer) => PostAsync<List<AktionViewModel>>(nameof(GetAktionen), new { teilnehmer });
    /// <summary>
    /// aktionId is a plain int passed on unchanged, and only the response comes back.
    /// </summary>
    public Task<HttpResponseMessage> AktionAnmelden(BaseTeilnehmer teilnehmer, int aktionId) => SendAsync(nameof(AktionAnmelden), new { teilnehmer, aktionId });
}
