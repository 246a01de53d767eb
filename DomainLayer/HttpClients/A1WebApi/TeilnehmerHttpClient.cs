/*
 * Builds the participant client on the shared A1HttpClient base and adds its general calls:
 * settings, password recovery, activity logging, the current participant, notifications, next
 * dates and waiting-list reservations. The other partial files add further methods to this same
 * class, and all of them reach the base through PostAsync or SendAsync.
 */
using Blazored.LocalStorage;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Settings;
using Microsoft.Extensions.Configuration;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial class TeilnehmerHttpClient : A1HttpClient, ITeilnehmerHttpClient
{
    /// <summary>
    /// The constant "teilnehmer" given to the base is fixed for this class, so every method in each
    /// of its partial files works with that same value.
    /// </summary>
    public TeilnehmerHttpClient(HttpClient http, ILocalStorageService localStorage, IConfiguration configuration)
        : base(http, localStorage, configuration, "teilnehmer") { }

    /// <summary>
    /// This is the only call here without an argument object; PostAsync gets just the method name.
    /// </summary>
    public Task<(HttpResponseMessage, A1SettingsCollection?)> GetA1SettingsAsync() => PostAsync<A1SettingsCollection>(nameof(GetA1SettingsAsync));
    public Task<HttpResponseMessage> RecoverPassword(PasswortVergessenViewModel model) => SendAsync(nameof(RecoverPassword), new { model });
    public Task<HttpResponseMessage> InsertOnlineCampusActivity(string kursKey) => SendAsync(nameof(InsertOnlineCampusActivity), new { kursKey });
    public Task<(HttpResponseMessage, CampusTeilnehmerViewModel?)> GetCurrentTeilnehmerAsync(bool reload) => PostAsync<CampusTeilnehmerViewModel>(nameof(GetCurrentTeilnehmerAsync), new { reload });
    public Task<(HttpResponseMessage, TeilnehmerNotificationViewModel?)> GetNotifications(BaseTeilnehmer teilnehmer) => PostAsync<TeilnehmerNotificationViewModel>(nameof(GetNotifications), new { teilnehmer });
    public Task<(HttpResponseMessage, List<CampusStartseiteInfosNextTermineViewModel>?)> GetNextTermine(BaseTeilnehmer teilnehmer, int anzahl) => PostAsync<List<CampusStartseiteInfosNextTermineViewModel>>(nameof(GetNextTermine), new { teilnehmer, anzahl });
    public Task<HttpResponseMessage> ConfirmReservierung(TeilnehmerWartelisteViewModel reservierung) => SendAsync(nameof(ConfirmReservierung), new { reservierung });
    public Task<HttpResponseMessage> DeclineReservierung(TeilnehmerWartelisteViewModel reservierung) => SendAsync(nameof(DeclineReservierung), new { reservierung });
}
