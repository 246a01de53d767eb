/*
 * Fetches the data for a participant's campus start page by passing the method name and the
 * participant, wrapped in an anonymous object, to PostAsync.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    Task<(HttpResponseMessage, CampusStartseiteInfosViewModel?)> GetTeilnehmerStartseiteInfosAsync(BaseTeilnehmer teilnehmer);
}

public partial class TeilnehmerHttpClient
{
    public Task<(HttpResponseMessage, CampusStartseiteInfosViewModel?)> GetTeilnehmerStartseiteInfosAsync(BaseTeilnehmer teilnehmer) => PostAsync<CampusStartseiteInfosViewModel>(nameof(GetTeilnehmerStartseiteInfosAsync), new { teilnehmer });
}
