/*
 * Loads a template's special announcement from the cms area; any null filter is sent as JSON null.
 */
using CMS.Data.ViewModels;

namespace CMS.Data.HttpClients;

public partial class CMSHttpClient
{
    public Task<(HttpResponseMessage, NewsViewModel?)> GetOCSondermeldung(int templateId, string? kursKey, string? studiengangKey, string? bereich, string? studiengang) => PostAsync<NewsViewModel>(nameof(GetOCSondermeldung), new { templateId, kursKey, studiengangKey, bereich, studiengang });
}
