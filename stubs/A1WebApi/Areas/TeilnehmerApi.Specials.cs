// Stand-in for the institute's web API server(s): databases and actions (area "teilnehmer").
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>The databases of the course.</summary>
    public static JsonArray GetDatenbanken(Call call) =>
        new(call.OfKurs("Datenbanken").Select(d => d.DeepClone()).ToArray());

    /// <summary>The actions of the learner's platform open to the course (or to every course), each with whether the learner has signed up.</summary>
    public static JsonArray GetAktionen(Call call) =>
        new(OffeneAktionen(call).Select(a =>
        {
            var aktion = (JsonObject)a.DeepClone();
            aktion["Angemeldet"] = Angemeldet(call, (int)a["AktionId"]!);
            return (JsonNode)aktion;
        }).ToArray());

    /// <summary>Signs the learner up: 404 for an action not open to the course, 409 when already signed up.</summary>
    public static object? AktionAnmelden(Call call)
    {
        var aktionId = call.Arg<int>("aktionId");
        if (!OffeneAktionen(call).Any(a => (int?)a["AktionId"] == aktionId)) throw new ApiException(HttpStatusCode.NotFound);
        if (Angemeldet(call, aktionId)) throw new ApiException(HttpStatusCode.Conflict);
        call.Data.List("AktionAnmeldungen").Add(new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = call.KursKey, ["AktionId"] = aktionId, ["Datum"] = DateTime.Now });
        return null;
    }

    private static IEnumerable<JsonObject> OffeneAktionen(Call call)
    {
        var kursKey = call.KursKey;
        return call.Data.Items("Aktionen").Where(a => (string?)a["Plattform"] == (string?)call.Learner!["Plattform"] && (a["KursKey"] is null || (string?)a["KursKey"] == kursKey));
    }

    private static bool Angemeldet(Call call, int aktionId) => call.Mine("AktionAnmeldungen").Any(a => (int?)a["AktionId"] == aktionId);
}
