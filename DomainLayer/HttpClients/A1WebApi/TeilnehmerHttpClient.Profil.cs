using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> GetTeilnehmerProfil(BaseTeilnehmer teilnehmer);
    Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> SaveTeilnehmerProfil(TeilnehmerProfilViewModel profil);
    Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> JoinAlumniCampus(TeilnehmerProfilViewModel profil);
    Task<(HttpResponseMessage, TeilnehmerBetreuungszeitBuchenViewModel?)> GetBetreuungszeitBuchenViewModel(BaseTeilnehmer teilnehmer);
    Task<HttpResponseMessage> BetreuungszeitVerlaengern(TeilnehmerBetreuungszeitBuchenViewModel buchung);
}

public partial class TeilnehmerHttpClient
{
    public Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> GetTeilnehmerProfil(BaseTeilnehmer teilnehmer) => PostAsync<TeilnehmerProfilViewModel>(nameof(GetTeilnehmerProfil), new { teilnehmer });
    public Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> SaveTeilnehmerProfil(TeilnehmerProfilViewModel profil) => PostAsync<TeilnehmerProfilViewModel>(nameof(SaveTeilnehmerProfil), new { profil });
    public Task<(HttpResponseMessage, TeilnehmerProfilViewModel?)> JoinAlumniCampus(TeilnehmerProfilViewModel profil) => PostAsync<TeilnehmerProfilViewModel>(nameof(JoinAlumniCampus), new { profil });
    public Task<(HttpResponseMessage, TeilnehmerBetreuungszeitBuchenViewModel?)> GetBetreuungszeitBuchenViewModel(BaseTeilnehmer teilnehmer) => PostAsync<TeilnehmerBetreuungszeitBuchenViewModel>(nameof(GetBetreuungszeitBuchenViewModel), new { teilnehmer });
    public Task<HttpResponseMessage> BetreuungszeitVerlaengern(TeilnehmerBetreuungszeitBuchenViewModel buchung) => SendAsync(nameof(BetreuungszeitVerlaengern), new { buchung });
}
