// Stand-in for the institute's web API server(s): the start page's infos (area "teilnehmer").
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>
    /// The counts of the learner's modules ("TeilnehmerModule") and unread messages (as his
    /// messages show them) in the course, the next dates and the hints the course's entry in
    /// "StartseiteHinweise" asks for; a locked course gets 403.
    /// </summary>
    public static JsonObject GetTeilnehmerStartseiteInfosAsync(Call call)
    {
        if ((bool?)call.Kurs()["Gesperrt"] == true) throw new ApiException(HttpStatusCode.Forbidden);
        var hinweise = call.Mine("StartseiteHinweise").FirstOrDefault();
        var termine = GetNextTermine(call);
        foreach (var termin in termine.OfType<JsonObject>())
        {
            termin["Von"] = termin["Datum"]?.DeepClone();
            termin["SeminarForm"] = termin["Typ"]?.DeepClone();
        }
        return new JsonObject(Data.NodeOptions)
        {
            ["AnzahlModule"] = call.Mine("TeilnehmerModule").Count(),
            ["AnzahlNeueNachrichten"] = GetNachrichten(call).Count(n => (bool?)n!["IsNew"] == true),
            ["NextTermine"] = termine,
            ["ShowHinweisFinanzamt"] = (bool?)hinweise?["ShowHinweisFinanzamt"] ?? false,
            ["ShowHinweisBetreuungszeitraum"] = (bool?)hinweise?["ShowHinweisBetreuungszeitraum"] ?? false
        };
    }
}
