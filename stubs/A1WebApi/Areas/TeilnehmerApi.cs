// Stand-in for the institute's web API server(s): the learner's calls (area "teilnehmer") of the
// campus shell. Each part of the campus adds its calls in a file TeilnehmerApi.{Part}.cs.
using System.Globalization;
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    public static JsonNode? GetA1SettingsAsync(Call call) => call.Data.Root["Settings"]?[(string)call.Learner!["Plattform"]!];

    /// <summary>A known e-mail address gets a reset mail in the outbox; an unknown one 404.</summary>
    [Anonymous]
    public static object? RecoverPassword(Call call)
    {
        var email = (string?)call["model"]?["email"];
        var learner = call.Data.Items("Teilnehmer").FirstOrDefault(t => string.Equals((string?)t["Email"], email, StringComparison.OrdinalIgnoreCase));
        if (learner is null) return Results.NotFound();
        Outbox.Send(call.Data, email!, "Passwort zurücksetzen", $"Hallo {learner["Vorname"]}, über diesen Link setzt Du Dein Passwort zurück.");
        return null;
    }

    public static object? InsertOnlineCampusActivity(Call call)
    {
        call.Data.List("Aktivitaeten").Add(new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = call.KursKey, ["Datum"] = DateTime.Now });
        return null;
    }

    public static JsonObject GetCurrentTeilnehmerAsync(Call call) => AuthApi.CampusTeilnehmer(call);

    /// <summary>The notice flags of the learner's course, and the waiting-list seats freed for him.</summary>
    public static JsonObject GetNotifications(Call call)
    {
        var flags = call.Mine("Notifications").FirstOrDefault()?.DeepClone() as JsonObject ?? new JsonObject(Data.NodeOptions);
        flags["TeilnehmerWartelisteViewModels"] = new JsonArray(call.Mine("Warteliste").Where(w => (bool?)w["Reserviert"] == true).Select(w => w.DeepClone()).ToArray());
        return flags;
    }

    /// <summary>The learner's booked events of the course that have not begun, soonest first.</summary>
    public static JsonArray GetNextTermine(Call call)
    {
        var gebucht = call.Mine("Buchungen").Select(b => (int?)b["SeminarEinheitId"]).ToHashSet();
        return new JsonArray(call.Data.Items("SeminarEinheiten")
            .Where(s => gebucht.Contains((int?)s["SeminarEinheitId"]) && (DateTime?)s["DatumVon"] >= DateTime.Now)
            .OrderBy(s => (DateTime?)s["DatumVon"])
            .Take((int?)call["anzahl"] ?? 5)
            .Select(s => (JsonNode)new JsonObject(Data.NodeOptions)
            {
                ["SeminarEinheitId"] = s["SeminarEinheitId"]?.DeepClone(),
                ["Typ"] = s["SeminarForm"]?.DeepClone(),
                ["Titel"] = s["Titel"]?.DeepClone(),
                ["Datum"] = s["DatumVon"]?.DeepClone(),
                ["DatumString"] = ((DateTime)s["DatumVon"]!).ToString("dd.MM.yyyy HH:mm", De) + " Uhr",
                ["DeepLink"] = $"/veranstaltungen/{s["SeminarEinheitId"]}"
            }).ToArray());
    }

    /// <summary>Takes the freed seat: the waiting-list entry becomes a booking.</summary>
    public static object? ConfirmReservierung(Call call)
    {
        var eintrag = Reservierung(call);
        call.Data.List("Warteliste").Remove(eintrag);
        call.Data.List("Buchungen").Add(new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = eintrag["KursKey"]?.DeepClone(), ["SeminarEinheitId"] = eintrag["SeminarEinheitId"]?.DeepClone() });
        return null;
    }

    /// <summary>Gives the freed seat back: the learner leaves the waiting list.</summary>
    public static object? DeclineReservierung(Call call)
    {
        call.Data.List("Warteliste").Remove(Reservierung(call));
        return null;
    }

    private static JsonObject Reservierung(Call call) =>
        call.Data.Items("Warteliste").FirstOrDefault(w => (int?)w["Studid"] == call.Studid && (int?)w["WartelisteId"] == (int?)call["reservierung"]?["wartelisteId"] && (bool?)w["Reserviert"] == true)
        ?? throw new ApiException(HttpStatusCode.NotFound);

    // Helpers that the parts of the campus share (DmsApi too).

    /// <summary>The culture of the dates and amounts the stand-in writes into its answers and files.</summary>
    internal static readonly CultureInfo De = CultureInfo.GetCultureInfo("de-DE");

    internal static string Name(JsonObject learner) => $"{learner["Vorname"]} {learner["Nachname"]}";

    internal static string Datum(JsonNode? datum, CultureInfo culture) => ((DateTime?)datum)?.ToString("d", culture) ?? "";

    /// <summary>A call about another learner's data is refused.</summary>
    internal static void Eigene(Call call, int? studid)
    {
        if (studid != call.Studid) throw new ApiException(HttpStatusCode.Forbidden);
    }
}
