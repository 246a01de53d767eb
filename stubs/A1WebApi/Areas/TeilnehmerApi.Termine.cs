// Stand-in for the institute's web API server(s): the learner's dates and bookings. Event units
// ("SeminarEinheiten") of a course are booked ("Buchungen") while places are free and until their
// deadline (AnmeldeFristInTagenVorher days before the start); a full unit has a waiting list
// ("Warteliste") whose first entry gets the seat a cancellation frees. Bookable modules of a course
// of study ("StudiengangModule", limits in "Modulbuchungsregeln") become learner modules
// ("TeilnehmerModule") of the catalogue ("Module").
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    public static int CountBuchbareVeranstaltungen(Call call) => Buchbar(call, call.Arg<List<int>>("seminarTypes")).Count();

    public static int CountGebuchteVeranstaltungen(Call call) => MeineBuchungen(call).Count();

    /// <summary>The bookable units, grouped by their event.</summary>
    public static JsonArray GetBuchbareVeranstaltungen(Call call) =>
        new(Buchbar(call, call.Arg<List<int>>("seminarFormen")).GroupBy(s => (int?)s["SeminarId"] ?? (int)s["SeminarEinheitId"]!).Select(g => (JsonNode)new JsonObject(Data.NodeOptions)
        {
            ["SeminarId"] = g.Key,
            ["Titel"] = (string?)g.First()["Titel"],
            ["Typ"] = (string?)g.First()["SeminarForm"],
            ["TeilnehmerSeminareinheiten"] = new JsonArray(g.OrderBy(s => (DateTime?)s["DatumVon"]).Select(s => (JsonNode)Einheit(call, s, false)).ToArray())
        }).ToArray());

    /// <summary>The learner's booked units from <c>visibleFrom</c> on.</summary>
    public static JsonArray GetGebuchteVeranstaltungen(Call call)
    {
        var formen = call.Arg<List<int>>("seminarFormen");
        var ab = call.Arg<DateTime?>("visibleFrom");
        return new(MeineBuchungen(call).Where(x => (formen is null || formen.Contains((int?)x.Einheit["SeminarFormId"] ?? 0)) && !((DateTime?)x.Einheit["DatumVon"] < ab))
            .Select(x => (JsonNode)new JsonObject(Data.NodeOptions)
            {
                ["SeminarId"] = (int?)x.Einheit["SeminarId"] ?? 0,
                ["SeminarEinheitId"] = (int)x.Einheit["SeminarEinheitId"]!,
                ["Titel"] = (string?)x.Einheit["Titel"],
                ["SeminarTypId"] = (int?)x.Einheit["SeminarFormId"],
                ["Typ"] = (string?)x.Einheit["SeminarForm"],
                ["NurUnterlagen"] = (bool?)x.Buchung["NurUnterlagen"] ?? false,
                ["Angemeldet"] = true,
                ["Teilgenommen"] = (bool?)x.Buchung["Teilgenommen"] ?? false,
                ["Abgesagt"] = (bool?)x.Einheit["Abgesagt"] ?? false,
                ["DatumFreigabe"] = true,
                ["TerminFreigabe"] = true,
                ["AnmeldeFristInTagenVorher"] = (int?)x.Einheit["AnmeldeFristInTagenVorher"] ?? 0,
                ["DatumVon"] = (DateTime?)x.Einheit["DatumVon"],
                ["DatumBis"] = (DateTime?)x.Einheit["DatumBis"],
                ["Datum"] = Zeitraum(x.Einheit),
                ["SeminarOrt"] = new JsonObject { ["VolleAnschrift"] = (string?)x.Einheit["Anschrift"] ?? (string?)x.Einheit["Ort"] }
            }).ToArray());
    }

    /// <summary>One unit of the learner's course with his booking, lecturers, scripts and evaluation.</summary>
    public static JsonObject GetTeilnehmerSeminarEinheit(Call call) => Einheit(call, EinheitDesKurses(call), true);

    public static JsonArray GetDozentenDetails(Call call)
    {
        var ids = call.Arg<List<int>>("dozentenIds") ?? new();
        return new(call.Data.Items("Dozenten").Where(d => ids.Contains((int)d["DozentenId"]!)).Select(d => d.DeepClone()).ToArray());
    }

    /// <summary>Books the unit (or its materials only) while places are free and the deadline has not passed; false otherwise.</summary>
    public static bool AddTeilnehmerVeranstaltungsAnmeldung(Call call)
    {
        var einheit = EinheitDesKurses(call);
        var id = (int)einheit["SeminarEinheitId"]!;
        var nurUnterlagen = call.Arg<bool>("nurUnterlagen");
        if (call.Mine("Buchungen").Any(b => (int?)b["SeminarEinheitId"] == id) || FristAbgelaufen(einheit) || (!nurUnterlagen && Frei(call.Data, einheit) <= 0))
        {
            return false;
        }
        call.Data.List("Buchungen").Add(new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = call.KursKey, ["SeminarEinheitId"] = id, ["NurUnterlagen"] = nurUnterlagen });
        foreach (var eintrag in call.Mine("Warteliste").Where(w => (int?)w["SeminarEinheitId"] == id).ToList())
        {
            call.Data.List("Warteliste").Remove(eintrag);
        }
        if (call.Arg<bool?>("sendMail") != false)
        {
            Outbox.Send(call.Data, (string)call.Learner!["Email"]!, "Anmeldebestätigung", $"Du bist zu „{einheit["Titel"]}“ am {Zeitraum(einheit)} angemeldet.");
        }
        return true;
    }

    /// <summary>Cancels the booking until the deadline; the seat goes to the first one waiting for it.</summary>
    public static bool DeleteTeilnehmerVeranstaltungAnmeldung(Call call)
    {
        var einheit = EinheitDesKurses(call);
        var id = (int)einheit["SeminarEinheitId"]!;
        var buchung = call.Mine("Buchungen").FirstOrDefault(b => (int?)b["SeminarEinheitId"] == id);
        if (buchung is null || FristAbgelaufen(einheit))
        {
            return false;
        }
        call.Data.List("Buchungen").Remove(buchung);
        var wartend = call.Data.Items("Warteliste").FirstOrDefault(w => (int?)w["SeminarEinheitId"] == id && (bool?)w["Reserviert"] != true);
        if (wartend is not null && (bool?)buchung["NurUnterlagen"] != true)
        {
            wartend["Reserviert"] = true;
            wartend["Text"] = $"Für „{einheit["Titel"]}“ ist ein Platz für Dich frei geworden.";
            Outbox.Send(call.Data, (string)call.Data.Learner((int)wartend["Studid"]!)!["Email"]!, "Platz frei geworden", (string)wartend["Text"]!);
        }
        return true;
    }

    public static object? AddToWarteliste(Call call)
    {
        var einheit = EinheitDesKurses(call);
        var id = (int)einheit["SeminarEinheitId"]!;
        if (!call.Mine("Warteliste").Any(w => (int?)w["SeminarEinheitId"] == id))
        {
            call.Data.List("Warteliste").Add(new JsonObject(Data.NodeOptions)
            {
                ["WartelisteId"] = call.Data.NextId("Warteliste", "WartelisteId"), ["Studid"] = call.Studid, ["KursKey"] = call.KursKey, ["SeminarEinheitId"] = id,
                ["Reserviert"] = false, ["SeminarForm"] = (string?)einheit["SeminarForm"], ["SeminarTitel"] = (string?)einheit["Titel"], ["SeminarDatumVon"] = (DateTime?)einheit["DatumVon"]
            });
        }
        return null;
    }

    public static object? RemoveFromWarteliste(Call call)
    {
        var id = (int)EinheitDesKurses(call)["SeminarEinheitId"]!;
        var eintrag = call.Mine("Warteliste").FirstOrDefault(w => (int?)w["SeminarEinheitId"] == id) ?? throw new ApiException(HttpStatusCode.NotFound);
        call.Data.List("Warteliste").Remove(eintrag);
        return null;
    }

    /// <summary>A calendar file of the given dates that the learner has booked.</summary>
    public static IResult GetIcalExport(Call call)
    {
        var ids = call["termine"]?.AsArray().Select(t => (int?)t?["seminarEinheitId"]).ToHashSet() ?? new();
        var ics = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Online-Campus//DE\r\n");
        foreach (var s in call.Data.Items("SeminarEinheiten").Where(s => ids.Contains((int?)s["SeminarEinheitId"]) && Gebucht(call, (int?)s["SeminarEinheitId"])))
        {
            ics.Append($"BEGIN:VEVENT\r\nUID:{s["SeminarEinheitId"]}@online-campus\r\nDTSTAMP:{DateTime.UtcNow:yyyyMMdd'T'HHmmss'Z'}\r\n")
               .Append($"DTSTART:{(DateTime)s["DatumVon"]!:yyyyMMdd'T'HHmmss}\r\nDTEND:{(DateTime)s["DatumBis"]!:yyyyMMdd'T'HHmmss}\r\n")
               .Append($"SUMMARY:{s["Titel"]}\r\nLOCATION:{(string?)s["Anschrift"] ?? (string?)s["Ort"]}\r\nEND:VEVENT\r\n");
        }
        return Results.File(Encoding.UTF8.GetBytes(ics.Append("END:VCALENDAR\r\n").ToString()), "text/calendar", "OC_Termine.ics");
    }

    /// <summary>A script of a unit the learner has booked, with its file.</summary>
    public static JsonObject GetSkriptDetail(Call call)
    {
        var id = (int?)call["skript"]?["seminarEinheitId"];
        if (!Gebucht(call, id)) throw new ApiException(HttpStatusCode.Forbidden);
        var einheit = call.Data.Items("SeminarEinheiten").First(s => (int?)s["SeminarEinheitId"] == id);
        var skript = einheit["Skripte"]?.AsArray().OfType<JsonObject>().FirstOrDefault(k => (int?)k["SkriptId"] == (int?)call["skript"]?["skriptId"]) ?? throw new ApiException(HttpStatusCode.NotFound);
        var antwort = (JsonObject)skript.DeepClone();
        antwort["SeminarEinheitId"] = id;
        antwort["FileExists"] = true;
        antwort["FileData"] = Convert.ToBase64String(Pdf.File((string)skript["Dateiname"]!, (string)skript["Titel"]!, $"{einheit["Titel"]}, {Zeitraum(einheit)}", (string?)skript["Text"] ?? ""));
        return antwort;
    }

    public static JsonArray GetZoomRecordingsAsync(Call call)
    {
        var request = call["request"];
        return new(call.Data.Items("ZoomAufzeichnungen")
            .Where(z => (string?)z["ZoomUserId"] == (string?)request?["zoomUserId"] && (DateTime?)z["RecordingStart"] >= (DateTime?)request?["von"] && (DateTime?)z["RecordingStart"] <= (DateTime?)request?["bis"])
            .Select(z => z.DeepClone()).ToArray());
    }

    /// <summary>Keeps the learner's answers to a unit he booked; a second evaluation replaces the first.</summary>
    public static object? SaveSeminarEinheitEvaluation(Call call)
    {
        var id = (int?)call["seminarEinheitId"];
        if (!call.Mine("Buchungen").Any(b => (int?)b["SeminarEinheitId"] == id)) throw new ApiException(HttpStatusCode.Forbidden);
        foreach (var alt in call.Mine("SeminarEvaluationen").Where(e => (int?)e["SeminarEinheitId"] == id).ToList())
        {
            call.Data.List("SeminarEvaluationen").Remove(alt);
        }
        call.Data.List("SeminarEvaluationen").Add(new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = call.KursKey, ["SeminarEinheitId"] = id, ["Antworten"] = call["evaluation"]?.DeepClone(), ["Datum"] = DateTime.Now });
        return null;
    }

    /// <summary>The modules of the learner's course of study that he has not booked yet, with what decides whether he may.</summary>
    public static JsonArray GetTeilnehmerBuchbareModuleAsync(Call call)
    {
        var bestanden = call.Mine("TeilnehmerModule").Where(tm => tm["Note"] is not null || (bool?)tm["Anerkannt"] == true).Select(tm => (Guid?)tm["ModulId"]).ToList();
        var ects = bestanden.Sum(id => (double?)KatalogModul(call.Data, id)?["Punkte"] ?? 0);
        return new(ModulVorlagen(call).Where(v => !ModulGebucht(call, v)).Select(v =>
        {
            var modul = KatalogModul(call.Data, (Guid?)v["ModulId"])!;
            return (JsonNode)new JsonObject(Data.NodeOptions)
            {
                ["StudiengangModulId"] = (Guid?)v["StudiengangModulId"],
                ["ModulId"] = (Guid?)v["ModulId"],
                ["ModulTitel"] = (string?)modul["ModulTitel"],
                ["ModulTypId"] = (int?)modul["ModulTypId"],
                ["ModulTyp"] = (string?)modul["ModulTyp"],
                ["ECTS"] = (double?)modul["Punkte"],
                ["Beschreibung"] = (string?)modul["Beschreibung"],
                ["ModulPreis"] = (decimal?)v["ModulPreis"],
                ["HinweisBuchung"] = (string?)v["HinweisBuchung"],
                ["NurInternBuchbar"] = (bool?)v["NurInternBuchbar"] ?? false,
                ["BuchungsHinweis"] = (string?)v["BuchungsHinweis"],
                ["IsInBookingTimeSpan"] = !(DateTime.Today > (DateTime?)v["BuchungBis"]),
                ["BuchungszeitraumBegonnen"] = !(DateTime.Today < (DateTime?)v["BuchungVon"]),
                ["MindestEcts"] = (double?)v["MindestEcts"],
                ["MindestEctsErreicht"] = !(ects < (double?)v["MindestEcts"]),
                ["ModulVorraussetzungenErfuellt"] = v["VoraussetzungModulId"] is null || bestanden.Contains((Guid?)v["VoraussetzungModulId"]),
                ["PublishingDate"] = (DateTime?)v["ModulStart"]
            };
        }).ToArray());
    }

    /// <summary>The limits of the course of study, with what the learner has booked of them.</summary>
    public static JsonObject GetStudiengangsettingsForBuchbareModuleAsync(Call call)
    {
        var regeln = call.Data.Items("Modulbuchungsregeln").FirstOrDefault(r => (string?)r["StudiengangKey"] == (string?)call.Kurs()["StudiengangKey"]);
        var settings = regeln?.DeepClone() as JsonObject ?? new JsonObject(Data.NodeOptions);
        var wahl = ModulVorlagen(call).Where(v => ModulGebucht(call, v) && (int?)KatalogModul(call.Data, (Guid?)v["ModulId"])?["ModulTypId"] == 2).ToList();
        var anzahl = wahl.Count;
        var punkte = wahl.Sum(v => (double?)KatalogModul(call.Data, (Guid?)v["ModulId"])?["Punkte"] ?? 0);
        settings["AktuelleAnzahlGebuchterAufbauModule"] = anzahl;
        settings["AktuellePunkteGebuchterAufbauModule"] = punkte;
        settings["MaxAufbaumodulErreicht"] = (bool?)settings["UseAnzahlAufbaumodule"] == true ? anzahl >= (int?)settings["MaxAnzahlAufbauModule"] : punkte >= (double?)settings["MaxPunkteAufbaumodul"];
        settings["AktuelleAnzahlGebuchterPflichtModule"] = ModulVorlagen(call).Count(v => ModulGebucht(call, v) && (int?)KatalogModul(call.Data, (Guid?)v["ModulId"])?["ModulTypId"] == 4);
        return settings;
    }

    /// <summary>Books a module of the learner's course of study within its booking period and limits; false otherwise.</summary>
    public static bool AddTeilnehmerBuchbaresModulAsync(Call call)
    {
        var buchung = call["modulBuchung"];
        var kurs = call.Kurs((string?)buchung?["kursKey"]);
        Eigene(call, (int?)buchung?["studid"]);
        var vorlage = ModulVorlagen(call, kurs).FirstOrDefault(v => (Guid?)v["StudiengangModulId"] == (Guid?)buchung?["templateStudiengangModulId"]);
        if (vorlage is null || ModulGebucht(call, vorlage, kurs) || DateTime.Today > (DateTime?)vorlage["BuchungBis"] || DateTime.Today < (DateTime?)vorlage["BuchungVon"])
        {
            return false;
        }
        var modul = KatalogModul(call.Data, (Guid?)vorlage["ModulId"])!;
        var regeln = call.Data.Items("Modulbuchungsregeln").FirstOrDefault(r => (string?)r["StudiengangKey"] == (string?)kurs["StudiengangKey"]);
        var gebuchteGleichenTyps = ModulVorlagen(call, kurs).Where(v => ModulGebucht(call, v, kurs)).Select(v => KatalogModul(call.Data, (Guid?)v["ModulId"])!).Where(m => (int?)m["ModulTypId"] == (int?)modul["ModulTypId"]).ToList();
        var voll = (int?)modul["ModulTypId"] switch
        {
            2 when (bool?)regeln?["UseAnzahlAufbaumodule"] == true => gebuchteGleichenTyps.Count >= (int?)regeln?["MaxAnzahlAufbauModule"],
            2 => gebuchteGleichenTyps.Sum(m => (double?)m["Punkte"] ?? 0) + ((double?)modul["Punkte"] ?? 0) > (double?)regeln?["MaxPunkteAufbaumodul"],
            4 => gebuchteGleichenTyps.Count >= (int?)regeln?["MaxAnzahlPflichtModule"],
            _ => false
        };
        if (voll) return false;
        var start = (DateTime?)buchung?["startDatum"] ?? (DateTime?)vorlage["ModulStart"];
        // A university course's module carries the semester it starts in, as the data names it: summer
        // from April to September, winter from October to March; three months back, summer falls in
        // the first half of the year.
        var semester = (bool?)kurs["IsHochschule"] == true ? start?.AddMonths(-3) : null;
        call.Data.List("TeilnehmerModule").Add(new JsonObject(Data.NodeOptions)
        {
            ["TeilnehmerModulId"] = Guid.NewGuid(), ["Studid"] = call.Studid, ["KursKey"] = (string?)kurs["KursKey"], ["ModulId"] = (Guid?)vorlage["ModulId"],
            ["Semester"] = semester is not { } s ? null : s.Month <= 6 ? $"SoSe {s.Year}" : $"WiSe {s.Year}/{(s.Year + 1) % 100:00}",
            ["ModulStartDatum"] = start, ["BuchungszeitraumBis"] = (DateTime?)vorlage["BuchungBis"]
        });
        if ((bool?)buchung?["autoMail"] == true)
        {
            Outbox.Send(call.Data, (string)call.Learner!["Email"]!, "Modulbuchung", $"Du hast das Modul „{modul["ModulTitel"]}“ gebucht.");
        }
        return true;
    }

    private static IEnumerable<JsonObject> ModulVorlagen(Call call, JsonObject? kurs = null)
    {
        var studiengang = (string?)(kurs ?? call.Kurs())["StudiengangKey"];
        return call.Data.Items("StudiengangModule").Where(v => (string?)v["StudiengangKey"] == studiengang && KatalogModul(call.Data, (Guid?)v["ModulId"]) is not null);
    }

    private static bool ModulGebucht(Call call, JsonObject vorlage, JsonObject? kurs = null) =>
        call.Data.Items("TeilnehmerModule").Any(tm => (int?)tm["Studid"] == call.Studid && (string?)tm["KursKey"] == (string?)(kurs ?? call.Kurs())["KursKey"] && (Guid?)tm["ModulId"] == (Guid?)vorlage["ModulId"]);

    private static JsonObject? KatalogModul(Data data, Guid? modulId) => data.Items("Module").FirstOrDefault(m => (Guid?)m["ModulId"] == modulId);

    /// <summary>The units of the learner's course, or of the course module <c>teilnehmerModulId</c> names.</summary>
    private static IEnumerable<JsonObject> Einheiten(Call call)
    {
        var teilnehmerModulId = call.Arg<Guid?>("teilnehmerModulId");
        var modulId = teilnehmerModulId is null ? (Guid?)null : (Guid?)call.Mine("TeilnehmerModule").FirstOrDefault(tm => (Guid?)tm["TeilnehmerModulId"] == teilnehmerModulId)?["ModulId"] ?? Guid.Empty;
        return call.OfKurs("SeminarEinheiten").Where(s => modulId is null || (Guid?)s["ModulId"] == modulId);
    }

    private static IEnumerable<JsonObject> Buchbar(Call call, List<int>? formen)
    {
        var gebucht = call.Mine("Buchungen").Select(b => (int?)b["SeminarEinheitId"]).ToHashSet();
        return Einheiten(call).Where(s => !gebucht.Contains((int?)s["SeminarEinheitId"]) && !FristAbgelaufen(s) && (formen is null || formen.Contains((int?)s["SeminarFormId"] ?? 0)));
    }

    private static IEnumerable<(JsonObject Buchung, JsonObject Einheit)> MeineBuchungen(Call call)
    {
        var einheiten = Einheiten(call).ToDictionary(s => (int)s["SeminarEinheitId"]!);
        return call.Mine("Buchungen").Where(b => einheiten.ContainsKey((int)b["SeminarEinheitId"]!)).Select(b => (b, einheiten[(int)b["SeminarEinheitId"]!]));
    }

    private static JsonObject EinheitDesKurses(Call call) =>
        call.OfKurs("SeminarEinheiten").FirstOrDefault(s => (int?)s["SeminarEinheitId"] == (int?)call["seminarEinheitId"])
        ?? throw new ApiException(HttpStatusCode.NotFound);

    private static DateTime? Frist(JsonObject einheit) => ((DateTime?)einheit["DatumVon"])?.Date.AddDays(-((int?)einheit["AnmeldeFristInTagenVorher"] ?? 0));

    private static bool FristAbgelaufen(JsonObject einheit) => DateTime.Today > Frist(einheit);

    private static int Frei(Data data, JsonObject einheit) =>
        ((int?)einheit["Plaetze"] ?? 0) - data.Items("Buchungen").Count(b => (int?)b["SeminarEinheitId"] == (int?)einheit["SeminarEinheitId"] && (bool?)b["NurUnterlagen"] != true);

    private static string Zeitraum(JsonObject einheit)
    {
        var von = (DateTime)einheit["DatumVon"]!;
        var bis = (DateTime)einheit["DatumBis"]!;
        return von.Date == bis.Date ? $"{von.ToString("dd.MM.yyyy HH:mm", De)} - {bis.ToString("HH:mm", De)} Uhr" : $"{von.ToString("dd.MM.yyyy", De)} - {bis.ToString("dd.MM.yyyy", De)}";
    }

    /// <summary>A unit as the learner sees it; <paramref name="details"/> brings the lecturers' details, else only their ids.</summary>
    private static JsonObject Einheit(Call call, JsonObject s, bool details)
    {
        var id = (int)s["SeminarEinheitId"]!;
        var buchung = call.Mine("Buchungen").FirstOrDefault(b => (int?)b["SeminarEinheitId"] == id);
        var plaetze = (int?)s["Plaetze"] ?? 0;
        var frei = Math.Max(0, Frei(call.Data, s));
        var kurs = call.Kurs();
        var von = (DateTime?)s["DatumVon"];
        var dozentenIds = s["DozentenIds"]?.AsArray().Select(d => (int)d!).ToList() ?? new();
        var dozenten = call.Data.Items("Dozenten").Where(d => dozentenIds.Contains((int)d["DozentenId"]!)).ToList();
        return new JsonObject(Data.NodeOptions)
        {
            ["SeminarEinheitId"] = id,
            ["SeminarTemplateId"] = (int?)s["SeminarId"] ?? 0,
            ["SeminarFormId"] = (int?)s["SeminarFormId"] ?? 0,
            ["SeminarTyp"] = (string?)s["SeminarForm"],
            ["Titel"] = (string?)s["Titel"],
            ["Beschreibung"] = (string?)s["Beschreibung"],
            ["BeschreibungAnzeigen"] = s["Beschreibung"] is not null,
            ["DatumVon"] = von,
            ["DatumBis"] = (DateTime?)s["DatumBis"],
            ["DatumsAngabe"] = Zeitraum(s),
            ["OrtsAngabe"] = (string?)s["Anschrift"] ?? (string?)s["Ort"],
            ["AblaufDatum"] = Frist(s),
            ["FreiePlaetze"] = frei,
            ["HasFreiePlaetze"] = frei > 0,
            ["RestKapazitaet"] = plaetze == 0 ? 0 : frei * 100 / plaetze,
            ["ZoomUserId"] = (string?)s["ZoomUserId"],
            ["ShowUrls"] = buchung is not null && s["ZoomUserId"] is not null,
            ["Dozenten"] = new JsonArray(details ? dozenten.Select(d => d.DeepClone()).ToArray() : dozentenIds.Select(d => (JsonNode)new JsonObject { ["DozentenId"] = d }).ToArray()),
            ["SeminarDetails"] = new JsonArray(s["Details"]?.AsArray().Select(d => (JsonNode)new JsonObject(Data.NodeOptions)
            {
                ["Titel"] = (string?)d?["Titel"], ["Von"] = (DateTime?)d?["Von"], ["Bis"] = (DateTime?)d?["Bis"], ["DozentenListe"] = string.Join(", ", dozenten.Select(x => (string?)x["Name"]))
            }).ToArray() ?? []),
            ["Skripte"] = new JsonArray(s["Skripte"]?.AsArray().Select(k => (JsonNode)new JsonObject { ["SkriptId"] = (int?)k?["SkriptId"], ["SeminarEinheitId"] = id, ["Titel"] = (string?)k?["Titel"], ["Dateiname"] = (string?)k?["Dateiname"] }).ToArray() ?? []),
            ["Angemeldet"] = buchung is not null,
            ["NurUnterlagen"] = (bool?)buchung?["NurUnterlagen"] ?? false,
            ["AufWarteListe"] = call.Mine("Warteliste").Any(w => (int?)w["SeminarEinheitId"] == id),
            ["VeranstaltungInBetreuungszeitraum"] = (bool?)kurs["UseBetreuungszeitraum"] != true || !(von < (DateTime?)kurs["BetreungszeitraumStart"] || von > (DateTime?)kurs["BetreungszeitraumEnde"]),
            ["BuchbarNurUnterlagenGesperrt"] = (bool?)s["BuchbarNurUnterlagenGesperrt"] ?? false,
            ["EvaluationAbgegeben"] = call.Mine("SeminarEvaluationen").Any(e => (int?)e["SeminarEinheitId"] == id),
            ["EvaluationFragen"] = new JsonArray(call.Data.Items("SeminarEvaluationFragen").Select(f => f.DeepClone()).ToArray())
        };
    }
}
