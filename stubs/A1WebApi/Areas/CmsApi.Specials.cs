// Stand-in for the institute's web API server(s): the content management's specials (area "cms").
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class CmsApi
{
    /// <summary>The items of the list "News" of the school, newest first; the campus filters them by course itself.</summary>
    public static JsonArray GetOCSpecials(Call call) =>
        new(call.Data.Items("News")
            .Where(n => n["SchuleKey"] is not null && (int?)n["SchuleKey"] == (int?)call["oCSchuleKey"])
            .OrderByDescending(n => (DateTime?)n["Datum"])
            .Select(n => n.DeepClone()).ToArray());
}
