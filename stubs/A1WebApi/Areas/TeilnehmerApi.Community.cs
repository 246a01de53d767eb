// Stand-in for the institute's web API server(s): the community and the contacts of the course.
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>The contacts of the learner's course.</summary>
    public static JsonArray GetAnsprechpartnerAsync(Call call) => new(call.OfKurs("Ansprechpartner").Select(a => a.DeepClone()).ToArray());

    /// <summary>
    /// The other community members of the learner's course ("k"), course of study ("s"), faculty
    /// ("f") or platform ("a") within <c>entfernung</c> km of the learner's own place (his
    /// community entry for the course), nearest first; what a member does not publish is left out.
    /// </summary>
    public static JsonArray GetCommunityTeilnehmerListeAsync(Call call)
    {
        var kursKey = call.KursKey;
        var community = call.Data.Items("Community").ToList();
        var ich = community.FirstOrDefault(c => (int?)c["Studid"] == call.Studid && (string?)c["KursKey"] == kursKey);
        if (ich is null) return new JsonArray();
        var bereich = call.Arg<string>("bereich");
        var maxKm = call.Arg<int?>("entfernung") ?? 1000;
        bool Gleich(JsonObject c, string feld) => c[feld]?.ToJsonString() == ich[feld]?.ToJsonString();
        return new JsonArray(community
            .Where(c => (int?)c["Studid"] != call.Studid && Gleich(c, "Plattform"))
            .Where(c => bereich switch { "k" => Gleich(c, "KursKey"), "s" => Gleich(c, "StudiengangKey"), "f" => Gleich(c, "BereichId"), _ => true })
            .Select(c => (Mitglied: c, Km: Km(ich, c)))
            .Where(m => m.Km <= maxKm)
            .OrderBy(m => m.Km)
            .Select(m => (JsonNode)new JsonObject(Data.NodeOptions)
            {
                ["STUDID"] = m.Mitglied["Studid"]?.DeepClone(),
                ["KURSKEY"] = m.Mitglied["KursKey"]?.DeepClone(),
                ["Vorname"] = m.Mitglied["Vorname"]?.DeepClone(),
                ["Nachname"] = m.Mitglied["Nachname"]?.DeepClone(),
                ["Bild"] = m.Mitglied["Bild"]?.DeepClone(),
                ["Studiengang"] = m.Mitglied["Studiengang"]?.DeepClone(),
                ["Vertragbeginn"] = m.Mitglied["Vertragbeginn"]?.DeepClone(),
                ["Profilbeschreibung"] = m.Mitglied["Profilbeschreibung"]?.DeepClone(),
                ["PublishAdresse"] = (bool?)m.Mitglied["PublishAdresse"] == true,
                ["Plz"] = Published(m.Mitglied, "PublishAdresse", "Plz"),
                ["Ort"] = Published(m.Mitglied, "PublishAdresse", "Ort"),
                ["Land"] = Published(m.Mitglied, "PublishAdresse", "Land"),
                ["Latitude"] = Published(m.Mitglied, "PublishAdresse", "Latitude"),
                ["Longitude"] = Published(m.Mitglied, "PublishAdresse", "Longitude"),
                ["PublishEmail"] = (bool?)m.Mitglied["PublishEmail"] == true,
                ["Email"] = Published(m.Mitglied, "PublishEmail", "Email"),
                ["PublishTelefon"] = (bool?)m.Mitglied["PublishTelefon"] == true,
                ["Telefon"] = Published(m.Mitglied, "PublishTelefon", "Telefon"),
                ["Entfernung"] = Math.Round(m.Km, 2)
            }).ToArray());
    }

    private static JsonNode? Published(JsonObject mitglied, string schalter, string feld) =>
        (bool?)mitglied[schalter] == true ? mitglied[feld]?.DeepClone() : null;

    /// <summary>The great-circle distance in km between the places of two community entries.</summary>
    private static double Km(JsonObject a, JsonObject b)
    {
        double Rad(JsonObject o, string feld) => ((double?)o[feld] ?? 0) * Math.PI / 180;
        var dLat = Rad(b, "Latitude") - Rad(a, "Latitude");
        var dLon = Rad(b, "Longitude") - Rad(a, "Longitude");
        var h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Rad(a, "Latitude")) * Math.Cos(Rad(b, "Latitude")) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Sqrt(h));
    }
}
