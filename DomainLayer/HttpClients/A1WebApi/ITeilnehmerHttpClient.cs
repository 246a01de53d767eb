using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Settings;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

/// <summary>
/// The learner's calls to the web API (area "teilnehmer"). Partial: each part of the campus adds
/// its calls in a file of its own.
/// </summary>
public partial interface ITeilnehmerHttpClient
{
    string? BaseAddress { get; }
    Task<(HttpResponseMessage, A1SettingsCollection?)> GetA1SettingsAsync();
    Task<HttpResponseMessage> RecoverPassword(PasswortVergessenViewModel model);
    Task<HttpResponseMessage> InsertOnlineCampusActivity(string kursKey);
    Task<(HttpResponseMessage, CampusTeilnehmerViewModel?)> GetCurrentTeilnehmerAsync(bool reload);
    Task<(HttpResponseMessage, TeilnehmerNotificationViewModel?)> GetNotifications(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, List<CampusStartseiteInfosNextTermineViewModel>?)> GetNextTermine(BaseTeilnehmer teilnehmer, int anzahl);
    Task<HttpResponseMessage> ConfirmReservierung(TeilnehmerWartelisteViewModel reservierung);
    Task<HttpResponseMessage> DeclineReservierung(TeilnehmerWartelisteViewModel reservierung);
}
