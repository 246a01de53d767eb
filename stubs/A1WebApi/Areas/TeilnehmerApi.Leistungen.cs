// Stand-in for the institute's web API server(s): the learner's records and exams (/leistungen):
// records by course, exam dates to book, change and cancel within the platform's deadlines,
// exam registration, work handed in by upload, medical certificates and web tests.
using System.Net;
using System.Text.Json.Nodes;
using lorvirex.AcademyOne.Models.Core.Enums;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>The learner's records of the course (of one of his modules, where named), as the campus shows them.</summary>
    public static JsonArray GetTeilnehmerLeistungenAsync(Call call)
    {
        var modulId = (string?)call["teilnehmerModulId"];
        return new(LeistungenOf(call).Where(l => modulId is null || (string?)l["TeilnehmerModulId"] == modulId).Select(l => (JsonNode)LeistungView(call, l)).ToArray());
    }

    /// <summary>
    /// Whether the learner may register for an exam: every record marked as a prerequisite must be
    /// passed and he must not be registered already (a module's final exam aside). The last issue
    /// date of his study material bounds the exams he can choose.
    /// </summary>
    public static JsonObject ValidateTeilnehmerLeistungenAsync(Call call) => new(Data.NodeOptions)
    {
        ["AblehnungsGründe"] = new JsonArray(LeistungenOf(call)
            .Where(l => (bool?)l["Voraussetzung"] == true && (bool?)l["Bestanden"] != true)
            .Select(l => (JsonNode)$"„{l["Titel"]}“ ist noch nicht bestanden.")
            .Concat(call.Mine("PruefungsAnmeldungen").Where(a => a["TeilnehmerModulId"] is null).Take(1).Select(_ => (JsonNode)"Eine Prüfungsanmeldung liegt bereits vor.")).ToArray()),
        ["LastVersandDatum"] = LeistungenOf(call).Select(l => (DateTime?)l["LzDatum"]).Where(d => d <= DateTime.Today).Max()
    };

    /// <summary>The exam dates of the learner's platform of that form (and template) that can still be booked.</summary>
    public static JsonArray GetPruefungsSeminare(Call call)
    {
        var form = (int?)call["seminarForm"];
        var template = (int?)call["seminarTemplateId"];
        return new(PruefungsSeminare(call)
            .Where(s => (int?)s["SeminarFormId"] == form && (template is null || (int?)s["SeminarTemplateId"] == template))
            .Select(s => (JsonNode)SeminarView(call, s)).ToArray());
    }

    /// <summary>Registers the learner for an exam date with free places, when nothing speaks against it.</summary>
    public static bool AddTeilnehmerPruefungsAnmeldung(Call call)
    {
        var seminar = PruefungsSeminare(call).FirstOrDefault(s => (int?)s["SeminarEinheitId"] == (int?)call["seminarEinheitId"]);
        if (seminar is null || FreiePlaetze(call, seminar) <= 0 || ValidateTeilnehmerLeistungenAsync(call)["AblehnungsGründe"]!.AsArray().Count > 0)
        {
            return false;
        }
        call.Data.List("PruefungsAnmeldungen").Add(new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = call.KursKey, ["SeminarEinheitId"] = seminar["SeminarEinheitId"]!.DeepClone(), ["Datum"] = DateTime.Now });
        return true;
    }

    /// <summary>Books a slot of an exam date for a bookable record: the slot must be open, free and not closed to the record's module.</summary>
    public static JsonObject AddTeilnehmerKlausurAnmeldung(Call call)
    {
        var leistung = Leistung(call, (int?)call["modulLzDetailId"], null);
        var detail = PruefungsSeminare(call).Where(s => (int?)s["SeminarEinheitId"] == (int?)call["seminarEinheitId"])
            .SelectMany(s => s["SeminarDetails"]!.AsArray().OfType<JsonObject>())
            .FirstOrDefault(d => (int?)d["SeminarEinheitDetailId"] == (int?)call["seminarEinheitDetailId"]);
        if ((bool?)leistung["Buchbar"] != true || (bool?)leistung["Angemeldet"] == true || detail is null || FreiePlaetze(call, detail) <= 0
            || detail["ExcludeModulIds"]?.AsArray().Any(m => (string?)m == (string?)leistung["ModulId"]) == true)
        {
            return KlausurAnmeldung(false, call, leistung);
        }
        leistung["Angemeldet"] = true;
        leistung["SeminarEinheitId"] = call["seminarEinheitId"]!.DeepClone();
        leistung["SeminarEinheitDetailId"] = detail["SeminarEinheitDetailId"]!.DeepClone();
        leistung["DatumVeranstaltung"] = detail["Von"]!.DeepClone();
        return KlausurAnmeldung(true, call, leistung);
    }

    /// <summary>
    /// Cancels the record's booked exam date while it is more than MinFristTageAbmeldungKlausur
    /// days away. A learner holds one booking per record, so the record names it.
    /// </summary>
    public static JsonObject RemoveTeilnehmerKlausurAnmeldung(Call call)
    {
        var leistung = Leistung(call, (int?)call["modulLzDetailId"], null);
        var datum = (DateTime?)leistung["DatumVeranstaltung"];
        if ((bool?)leistung["Angemeldet"] != true || datum?.AddDays(-Setting(call, "MinFristTageAbmeldungKlausur")) <= DateTime.Today)
        {
            return KlausurAnmeldung(false, call, leistung);
        }
        leistung["Angemeldet"] = false;
        foreach (var field in new[] { "SeminarEinheitId", "SeminarEinheitDetailId", "DatumVeranstaltung" }) leistung.Remove(field);
        return KlausurAnmeldung(true, call, leistung);
    }

    /// <summary>
    /// The learner's other exam or event booked at a time that overlaps the slot chosen for the
    /// record (its WorkShopId), or nothing.
    /// </summary>
    public static JsonObject? CheckKlausurBuchungExist(Call call)
    {
        var gewaehlt = call["leistung"];
        var kursKey = (string?)gewaehlt?["kursKey"];
        var slot = PruefungsSeminare(call).SelectMany(s => s["SeminarDetails"]!.AsArray().OfType<JsonObject>())
            .FirstOrDefault(d => (int?)d["SeminarEinheitDetailId"] == (int?)gewaehlt?["workShopId"]);
        if (slot is null) return null;
        bool Overlaps(DateTime? von, DateTime? bis) => von < (DateTime?)slot["Bis"] && bis > (DateTime?)slot["Von"];

        var klausur = LeistungenOf(call, kursKey).Where(l => (int?)l["ModulLzDetailId"] != (int?)gewaehlt?["modulLzDetailId"] && (bool?)l["Angemeldet"] == true)
            .Select(l => (Leistung: l, Slot: Slot(call, l))).FirstOrDefault(l => l.Slot is not null && Overlaps((DateTime?)l.Slot["Von"], (DateTime?)l.Slot["Bis"]));
        if (klausur.Leistung is not null)
        {
            return new JsonObject(Data.NodeOptions) { ["SeminarEinheitId"] = klausur.Leistung["SeminarEinheitId"]?.DeepClone(), ["Titel"] = klausur.Leistung["Titel"]?.DeepClone() };
        }
        var termin = call.Data.Items("SeminarEinheiten").FirstOrDefault(s => Gebucht(call, (int?)s["SeminarEinheitId"]) && Overlaps((DateTime?)s["DatumVon"], (DateTime?)s["DatumBis"]));
        return termin is null ? null : new JsonObject(Data.NodeOptions) { ["SeminarEinheitId"] = termin["SeminarEinheitId"]?.DeepClone(), ["Titel"] = termin["Titel"]?.DeepClone() };
    }

    /// <summary>The files the learner and the corrector handed in for the record's current work.</summary>
    public static JsonArray GetMultiUploads(Call call)
    {
        var leistung = Leistung(call, (int?)call["modulLzDetailId"], null);
        return UploadViews(call, u => (int?)u["ModulLzDetailId"] == (int?)leistung["ModulLzDetailId"] && u["VersuchId"] is null);
    }

    /// <summary>The files of an earlier attempt of one of the learner's records.</summary>
    public static JsonArray GetVersuchMultiUploads(Call call)
    {
        var versuchId = (int?)call["versuchId"];
        if (!LeistungenOf(call).Any(l => l["Versuche"]?.AsArray().Any(v => (int?)v?["VersuchIdForDocument"] == versuchId) == true))
        {
            throw new ApiException(HttpStatusCode.NotFound);
        }
        return UploadViews(call, u => (int?)u["VersuchId"] == versuchId);
    }

    /// <summary>Adds a file the upload route keeps to the learner's files of a record open for handing in.</summary>
    public static object AddMultiUpload(Call call)
    {
        var upload = call["upload"];
        var leistung = Leistung(call, (int?)upload?["modulLzDetailId"], (int?)upload?["studiumLzId"], (string?)upload?["kursKey"]);
        if ((int?)leistung["Arbeitsschritt"] != (int)LzArbeitsschritt.AbgabeMoeglich) return Results.Conflict();
        var file = Uploads.Claim(call, (string?)upload?["filePath"]).FirstOrDefault() ?? throw new ApiException(HttpStatusCode.NotFound);
        file["KursKey"] = leistung["KursKey"]?.DeepClone();
        file["ModulLzDetailId"] = leistung["ModulLzDetailId"]?.DeepClone();
        file["UploadTyp"] = 1;
        return UploadView(call, file);
    }

    /// <summary>Removes one of the learner's own files of work not yet handed in.</summary>
    public static object? DeleteMultiUpload(Call call)
    {
        var file = call.Data.Items("Uploads").FirstOrDefault(u => (int?)u["UploadId"] == (int?)call["uploadId"] && (int?)u["Studid"] == call.Studid && (int?)u["UploadTyp"] == 1);
        var leistung = LeistungenOf(call).FirstOrDefault(l => file is not null && (int?)l["ModulLzDetailId"] == (int?)file["ModulLzDetailId"]);
        if (file is null || leistung is null) return Results.NotFound();
        if ((int?)leistung["Arbeitsschritt"] != (int)LzArbeitsschritt.AbgabeMoeglich) return Results.Conflict();
        call.Data.List("Uploads").Remove(file);
        return null;
    }

    /// <summary>Hands in the record's work from the file the upload route keeps.</summary>
    public static object? ArbeitEinreichen(Call call)
    {
        var upload = call["upload"];
        var leistung = Leistung(call, (int?)upload?["modulLzDetailId"], (int?)upload?["studiumLzId"], (string?)upload?["kursKey"]);
        var files = Uploads.Claim(call, (string?)upload?["filePath"]);
        if (files.Count == 0) return Results.NotFound();
        foreach (var file in files)
        {
            file["KursKey"] = leistung["KursKey"]?.DeepClone();
            file["ModulLzDetailId"] = leistung["ModulLzDetailId"]?.DeepClone();
            file["StudiumLzId"] = leistung["StudiumLzId"]?.DeepClone();
        }
        leistung["HasDocument"] = true;
        return Eingereicht(leistung);
    }

    /// <summary>Hands in the record's work from the learner's files added to it.</summary>
    public static object? ArbeitEinreichenMultiUpload(Call call)
    {
        var leistung = Leistung(call, (int?)call["modulLzDetailId"], null);
        if (UploadViews(call, u => (int?)u["ModulLzDetailId"] == (int?)leistung["ModulLzDetailId"] && u["VersuchId"] is null && (int?)u["UploadTyp"] == 1).Count == 0)
        {
            return Results.Conflict();
        }
        leistung["HasMultiUploadDocument"] = true;
        return Eingereicht(leistung);
    }

    /// <summary>The learner's medical certificates of the course.</summary>
    public static JsonArray GetTeilnehmerAtteste(Call call) => new(call.Mine("Atteste").Select(a => (JsonNode)AttestView(call, a)).ToArray());

    /// <summary>Keeps a medical certificate for one of the learner's records, with the file the upload route keeps.</summary>
    public static object AddAttest(Call call)
    {
        var attest = call["attest"];
        var leistung = Leistung(call, int.TryParse((string?)attest?["value"], out var id) ? id : null, null, (string?)attest?["kurskey"]);
        var files = Uploads.Claim(call, (string?)attest?["fileName"]);
        if (files.Count == 0) return Results.NotFound();
        var neu = new JsonObject(Data.NodeOptions)
        {
            ["AttestId"] = call.Data.NextId("Atteste", "AttestId"),
            ["Studid"] = call.Studid,
            ["KursKey"] = leistung["KursKey"]?.DeepClone(),
            ["ModulLzDetailId"] = leistung["ModulLzDetailId"]?.DeepClone(),
            ["UploadDatum"] = DateTime.Now,
            ["Typ"] = "Attest",
            ["Status"] = "In Bearbeitung",
            ["UploadIds"] = new JsonArray(files.Select(f => f["UploadId"]!.DeepClone()).ToArray())
        };
        call.Data.List("Atteste").Add(neu);
        return AttestView(call, neu);
    }

    /// <summary>The address of a file of one of the learner's medical certificates.</summary>
    public static object GetAttestDokument(Call call) => Uploads.Link(call, AttestUpload(call));

    /// <summary>A file of one of the learner's medical certificates, with its bytes.</summary>
    public static JsonObject GetAttestDokumentViewModel(Call call)
    {
        var file = AttestUpload(call);
        return new JsonObject(Data.NodeOptions)
        {
            ["Titel"] = file["Dateiname"]?.DeepClone(),
            ["Dateiname"] = file["Dateiname"]?.DeepClone(),
            ["PdfBytes"] = file["Inhalt"]?.DeepClone(),
            ["Dateigroeße"] = Convert.FromBase64String((string?)file["Inhalt"] ?? "").Length,
            ["DateiVorhanden"] = true
        };
    }

    /// <summary>Starts an attempt at the web test of one of the learner's records: its questions, without the right answers.</summary>
    public static JsonObject CreateWebtest(Call call)
    {
        var webtest = call["webtest"];
        var leistung = Leistung(call, (int?)webtest?["modulLZDetailId"], (int?)webtest?["studiumLZId"], (string?)webtest?["kurskey"]);
        var test = call.Data.Items("Webtests").FirstOrDefault(w => (int?)w["ModulLzDetailId"] == (int?)leistung["ModulLzDetailId"] && (int?)w["StudiumLzId"] == (int?)leistung["StudiumLzId"])
            ?? throw new ApiException(HttpStatusCode.NotFound);
        var versuch = new JsonObject(Data.NodeOptions)
        {
            ["VoterId"] = call.Data.NextId("WebtestVersuche", "VoterId"),
            ["STUDID"] = call.Studid,
            ["KURSKEY"] = leistung["KursKey"]?.DeepClone(),
            ["ModulLZDetailId"] = leistung["ModulLzDetailId"]?.DeepClone(),
            ["StudiumLZId"] = leistung["StudiumLzId"]?.DeepClone(),
            ["Titel"] = test["Titel"]?.DeepClone(),
            ["Fragen"] = test["Fragen"]?.DeepClone()
        };
        call.Data.List("WebtestVersuche").Add(versuch);
        var offen = (JsonObject)versuch.DeepClone();
        foreach (var antwort in Antworten(offen)) antwort["MusterAntwortChecked"] = false;
        return offen;
    }

    /// <summary>A finished attempt at a web test of the learner, with the right answers and his.</summary>
    public static JsonObject GetWebtest(Call call) =>
        call.Data.Items("WebtestVersuche").FirstOrDefault(v => (int?)v["VoterId"] == (int?)call["voterId"] && (int?)v["STUDID"] == call.Studid && v["Bestanden"] is not null)
        ?? throw new ApiException(HttpStatusCode.NotFound);

    /// <summary>
    /// Finishes the learner's open attempt: a question scores a point when his ticks match the
    /// right answers; the record is passed at the test's MindestPunkte.
    /// </summary>
    public static JsonObject SaveWebtest(Call call)
    {
        var abgabe = call["webtest"];
        var versuch = call.Data.Items("WebtestVersuche").FirstOrDefault(v => (int?)v["VoterId"] == (int?)abgabe?["voterId"] && (int?)v["STUDID"] == call.Studid && v["Bestanden"] is null)
            ?? throw new ApiException(HttpStatusCode.NotFound);
        var leistung = Leistung(call, (int?)versuch["ModulLZDetailId"], (int?)versuch["StudiumLZId"], (string?)versuch["KURSKEY"]);
        var test = call.Data.Items("Webtests").First(w => (int?)w["ModulLzDetailId"] == (int?)leistung["ModulLzDetailId"] && (int?)w["StudiumLzId"] == (int?)leistung["StudiumLzId"]);
        var angekreuzt = Antworten(abgabe).Where(a => (bool?)a["antwortChecked"] == true).Select(a => (int?)a["antwortId"]).ToHashSet();
        foreach (var antwort in Antworten(versuch)) antwort["AntwortChecked"] = angekreuzt.Contains((int?)antwort["AntwortId"]);
        var fragen = versuch["Fragen"]!.AsArray();
        var punkte = fragen.Count(f => f!["Antworten"]!.AsArray().All(a => (bool?)a!["AntwortChecked"] == (bool?)a["MusterAntwortChecked"]));
        versuch["Punkte"] = punkte;
        versuch["MaxPunkte"] = fragen.Count;
        versuch["Bestanden"] = punkte >= ((int?)test["MindestPunkte"] ?? fragen.Count);
        leistung["Bestanden"] = (bool)versuch["Bestanden"]!;
        leistung["VoterId"] = versuch["VoterId"]!.DeepClone();
        leistung["Versuch"] = ((int?)leistung["Versuch"] ?? 0) + 1;
        return versuch;
    }

    private static IEnumerable<JsonObject> LeistungenOf(Call call, string? kursKey = null)
    {
        var kurs = (string?)call.Kurs(kursKey)["KursKey"];
        return call.Data.Items("Leistungen").Where(l => (int?)l["Studid"] == call.Studid && (string?)l["KursKey"] == kurs);
    }

    /// <summary>The learner's record with that id; 404 when he has none.</summary>
    private static JsonObject Leistung(Call call, int? modulLzDetailId, int? studiumLzId, string? kursKey = null) =>
        LeistungenOf(call, kursKey).FirstOrDefault(l => modulLzDetailId is not null ? (int?)l["ModulLzDetailId"] == modulLzDetailId : studiumLzId is not null && (int?)l["StudiumLzId"] == studiumLzId)
        ?? throw new ApiException(HttpStatusCode.NotFound);

    /// <summary>A record as the campus reads it: with its booked slot and the attempts taken.</summary>
    private static JsonObject LeistungView(Call call, JsonObject leistung)
    {
        var view = (JsonObject)leistung.DeepClone();
        view["SeminarEinheitDetail"] = Slot(call, leistung) is { } slot ? DetailView(call, slot) : null;
        view["AngetreteneVersucheMitErstVersuch"] = leistung["Versuche"]?.DeepClone() ?? new JsonArray();
        return view;
    }

    private static JsonObject KlausurAnmeldung(bool success, Call call, JsonObject leistung) =>
        new(Data.NodeOptions) { ["Success"] = success, ["Leistung"] = LeistungView(call, leistung) };

    /// <summary>Work handed in goes to correction.</summary>
    private static object? Eingereicht(JsonObject leistung)
    {
        leistung["EingangsDatum"] = DateTime.Now;
        leistung["EinreichungsDatum"] = DateTime.Now;
        leistung["EinreichnugsTyp"] = "u";
        leistung["Arbeitsschritt"] = (int)LzArbeitsschritt.Korrektur;
        return null;
    }

    private static int Setting(Call call, string name) => (int?)GetA1SettingsAsync(call)?[name] ?? 0;

    /// <summary>
    /// The exam dates of the learner's platform open for booking: their booking closes
    /// MinFristAnmeldungKlausur days before, and they lie at most MaxFristAnmeldungKlausur weeks ahead.
    /// </summary>
    private static IEnumerable<JsonObject> PruefungsSeminare(Call call) =>
        call.Data.Items("PruefungsSeminare")
            .Where(s => (string?)s["Plattform"] == (string?)call.Learner!["Plattform"]
                && ((DateTime?)s["DatumVon"])?.AddDays(-Setting(call, "MinFristAnmeldungKlausur")) >= DateTime.Today
                && (DateTime?)s["DatumVon"] <= DateTime.Today.AddDays(Setting(call, "MaxFristAnmeldungKlausur") * 7))
            .OrderBy(s => (DateTime?)s["DatumVon"]);

    /// <summary>The slot booked for a record, wherever its exam date now stands.</summary>
    private static JsonObject? Slot(Call call, JsonObject leistung) =>
        call.Data.Items("PruefungsSeminare").SelectMany(s => s["SeminarDetails"]!.AsArray().OfType<JsonObject>())
            .FirstOrDefault(d => leistung["SeminarEinheitDetailId"] is not null && (int?)d["SeminarEinheitDetailId"] == (int?)leistung["SeminarEinheitDetailId"]);

    /// <summary>A slot's places less its bookings; an exam date's, less its registrations too.</summary>
    private static int FreiePlaetze(Call call, JsonObject seminarOderDetail)
    {
        if (seminarOderDetail["SeminarDetails"] is JsonArray details)
        {
            return details.OfType<JsonObject>().Sum(d => FreiePlaetze(call, d))
                - call.Data.Items("PruefungsAnmeldungen").Count(a => (int?)a["SeminarEinheitId"] == (int?)seminarOderDetail["SeminarEinheitId"]);
        }
        return ((int?)seminarOderDetail["Plaetze"] ?? 0)
            - call.Data.Items("Leistungen").Count(l => (bool?)l["Angemeldet"] == true && (int?)l["SeminarEinheitDetailId"] == (int?)seminarOderDetail["SeminarEinheitDetailId"]);
    }

    private static JsonObject DetailView(Call call, JsonObject detail)
    {
        var view = (JsonObject)detail.DeepClone();
        view["FreiePlaetze"] = FreiePlaetze(call, detail);
        return view;
    }

    private static JsonObject SeminarView(Call call, JsonObject seminar)
    {
        var view = (JsonObject)seminar.DeepClone();
        var von = (DateTime)seminar["DatumVon"]!;
        view["DatumsAngabe"] = von.ToString("dd.MM.yyyy", De);
        view["AblaufDatum"] = von.AddDays(-Setting(call, "MinFristAnmeldungKlausur"));
        var frei = FreiePlaetze(call, seminar);
        view["FreiePlaetze"] = frei;
        view["HasFreiePlaetze"] = frei > 0;
        view["SeminarDetails"] = new JsonArray(seminar["SeminarDetails"]!.AsArray().OfType<JsonObject>().Select(d => (JsonNode)DetailView(call, d)).ToArray());
        return view;
    }

    /// <summary>The learner's files of the course that match, as the campus lists them.</summary>
    private static JsonArray UploadViews(Call call, Func<JsonObject, bool> match) =>
        new(call.Data.Items("Uploads").Where(u => (int?)u["Studid"] == call.Studid && (string?)u["KursKey"] == call.KursKey && match(u))
            .Select(u => (JsonNode)UploadView(call, u)).ToArray());

    private static JsonObject UploadView(Call call, JsonObject file) => new(Data.NodeOptions)
    {
        ["UploadId"] = file["UploadId"]?.DeepClone(),
        ["Studid"] = call.Studid,
        ["KursKey"] = file["KursKey"]?.DeepClone(),
        ["ModulLzDetailId"] = file["ModulLzDetailId"]?.DeepClone(),
        ["FileName"] = file["Dateiname"]?.DeepClone(),
        ["FilePath"] = Uploads.Link(call, file),
        ["FileSize"] = Convert.FromBase64String((string?)file["Inhalt"] ?? "").Length,
        ["UploadDate"] = file["Datum"]?.DeepClone(),
        ["UploadTyp"] = file["UploadTyp"]?.DeepClone() ?? 1
    };

    private static JsonObject AttestView(Call call, JsonObject attest)
    {
        var leistung = call.Data.Items("Leistungen").FirstOrDefault(l => (int?)l["Studid"] == call.Studid && (int?)l["ModulLzDetailId"] == (int?)attest["ModulLzDetailId"]);
        var ids = attest["UploadIds"]?.AsArray().Select(i => (int?)i).ToList() ?? new();
        return new JsonObject(Data.NodeOptions)
        {
            ["AttestId"] = attest["AttestId"]?.DeepClone(),
            ["Studid"] = call.Studid,
            ["Kurskey"] = attest["KursKey"]?.DeepClone(),
            ["Value"] = attest["ModulLzDetailId"]?.ToString(),
            ["Lernzielname"] = leistung?["Titel"]?.DeepClone(),
            ["UploadDatum"] = attest["UploadDatum"]?.DeepClone(),
            ["Typ"] = attest["Typ"]?.DeepClone(),
            ["Status"] = attest["Status"]?.DeepClone(),
            ["Bemerkung"] = attest["Bemerkung"]?.DeepClone(),
            ["Uploads"] = new JsonArray(call.Data.Items("Uploads").Where(u => ids.Contains((int?)u["UploadId"]))
                .Select(u => (JsonNode)new JsonObject(Data.NodeOptions) { ["TeilnehmerDokumenteUploadId"] = u["UploadId"]?.DeepClone(), ["FileName"] = u["Dateiname"]?.DeepClone() }).ToArray())
        };
    }

    /// <summary>A file of one of the learner's medical certificates; 404 otherwise.</summary>
    private static JsonObject AttestUpload(Call call)
    {
        var id = (int?)call["teilnehmerDokumenteUploadId"];
        return call.Mine("Atteste").Any(a => a["UploadIds"]?.AsArray().Any(i => (int?)i == id) == true)
            ? call.Data.Items("Uploads").First(u => (int?)u["UploadId"] == id)
            : throw new ApiException(HttpStatusCode.NotFound);
    }

    private static IEnumerable<JsonObject> Antworten(JsonNode? webtest) =>
        webtest?["Fragen"]?.AsArray().SelectMany(f => f?["Antworten"]?.AsArray().OfType<JsonObject>() ?? []) ?? [];
}
