// Stand-in for the institute's web API server(s): the content management's news (area "cms").
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class CmsApi
{
    /// <summary>The newest item of the list "News" made with the template whose filter fits the course; none gives 204.</summary>
    public static JsonNode? GetOCSondermeldung(Call call) =>
        call.Data.Items("News")
            .Where(n => (int?)n["TemplateId"] == (int?)call["templateId"] && FilterPasst(n, call))
            .OrderByDescending(n => (DateTime?)n["Datum"])
            .FirstOrDefault();

    /// <summary>
    /// An item without a filter fits every course; else one of its entries (separated by ';' or ',')
    /// must name the course key, the course of study's key or name, or the area.
    /// </summary>
    private static bool FilterPasst(JsonObject news, Call call)
    {
        var filter = ((string?)news["Filter"] ?? "").Split(";,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var kurs = new[] { "kursKey", "studiengangKey", "bereich", "studiengang" }.Select(a => (string?)call[a]).Where(v => !string.IsNullOrEmpty(v));
        return filter.Length == 0 || filter.Any(f => kurs.Contains(f, StringComparer.OrdinalIgnoreCase));
    }
}
