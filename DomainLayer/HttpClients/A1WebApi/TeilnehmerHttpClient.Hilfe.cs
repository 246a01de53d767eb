/*
 * Support mail and push settings: sends a support mail for a course, reads the push settings, and
 * inserts or updates one of them.
 */
using lorvirex.AcademyOne.DomainLayer.Core.RequestModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    Task<HttpResponseMessage> SendSupportMail(EmailItem email, string kursKey);
    Task<(HttpResponseMessage, List<TeilnehmerPushItem>?)> GetPushSettingsAsync();
    Task<(HttpResponseMessage, bool)> InsertOrUpdatePushSettingsAsync(TeilnehmerPushItem pushItem);
}

public partial class TeilnehmerHttpClient
{
    /// <summary>
    /// Uses SendAsync, so only the response comes back, and success shows only in its status.
    /// </summary>
    public Task<HttpResponseMessage> SendSupportMail(EmailItem email, string kursKey) => SendAsync(nameof(SendSupportMail), new { email, kursKey });
    public Task<(HttpResponseMessage, List<TeilnehmerPushItem>?)> GetPushSettingsAsync() => PostAsync<List<TeilnehmerPushItem>>(nameof(GetPushSettingsAsync));
    /// <summary>
    /// The bool comes with the response. Check the response's status as well, since the bool alone
    /// does not show whether the call went through.
    /// </summary>
    public Task<(HttpResponseMessage, bool)> InsertOrUpdatePushSettingsAsync(TeilnehmerPushItem pushItem) => PostAsync<bool>(nameof(InsertOrUpdatePushSettingsAsync), new { pushItem });
}
