/*
 * Loads a school's specials from the cms area; the result is null when the call fails.
 */
using CMS.Data.ViewModels;

namespace CMS.Data.HttpClients;

public partial class CMSHttpClient
{
    public Task<(HttpResponseMessage, List<NewsViewModel>?)> GetOCSpecials(int oCSchuleKey) => PostAsync<List<NewsViewModel>>(nameof(GetOCSpecials), new { oCSchuleKey });
}
