/*
 * Community calls: contact persons, the list of fellow learners by area and distance, and posting
 * a forum message.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    Task<(HttpResponseMessage, List<AnsprechpartnerViewModel>?)> GetAnsprechpartnerAsync(BaseTeilnehmer teilnehmer);
    /// <summary>
    /// entfernung is optional; a null value is sent as null in the argument object, next to
    /// teilnehmer and bereich.
    /// </summary>
    Task<(HttpResponseMessage, List<CommunityListViewModel>?)> GetCommunityTeilnehmerListeAsync(BaseTeilnehmer teilnehmer, string bereich, int? entfernung);
    /// <summary>
    /// The message goes out whole under the name message, and what comes back is a separate
    /// ForumMessageViewModel.
    /// </summary>
    Task<(HttpResponseMessage, ForumMessageViewModel?)> SendForumMessage(ForumMessageViewModel message);
}

public partial class TeilnehmerHttpClient
{
    public Task<(HttpResponseMessage, List<AnsprechpartnerViewModel>?)> GetAnsprechpartnerAsync(BaseTeilnehmer teilnehmer) => PostAsync<List<AnsprechpartnerViewModel>>(nameof(GetAnsprechpartnerAsync), new { teilnehmer });
    /// <summary>
    /// The property names come from the parameters, so renaming bereich or entfernung changes what
    /// is posted.
    /// </summary>
    public Task<(HttpResponseMessage, List<CommunityListViewModel>?)> GetCommunityTeilnehmerListeAsync(BaseTeilnehmer teilnehmer, string bereich, int? entfernung) => PostAsync<List<CommunityListViewModel>>(nameof(GetCommunityTeilnehmerListeAsync), new { teilnehmer, bereich, entfernung });
    public Task<(HttpResponseMessage, ForumMessageViewModel?)> SendForumMessage(ForumMessageViewModel message) => PostAsync<ForumMessageViewModel>(nameof(SendForumMessage), new { message });
}
