// Stand-in for the institute's web API server(s): the text store (area "texte").
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static class TexteApi
{
    public static JsonArray GetTexteAsync(Call call) =>
        new(call.Data.Items("Texte").Where(t => (string?)t["TextKey"] == (string?)call["textKey"]).Select(t => t.DeepClone()).ToArray());

    public static JsonArray GetTexteFromTextKeyListAsync(Call call)
    {
        var keys = call.Arg<List<string>>("textKeys") ?? new();
        return new(call.Data.Items("Texte").Where(t => keys.Contains((string?)t["TextKey"] ?? "")).Select(t => t.DeepClone()).ToArray());
    }
}
