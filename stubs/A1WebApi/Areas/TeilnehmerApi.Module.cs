// Stand-in for the institute's web API server(s): the learner's modules (area "teilnehmer") — the
// module list, a module's parts (teaching units, document pools, lecturer documents), the module and
// study-booklet evaluations and the module's final exam. A learner module ("TeilnehmerModule") names
// a module of the catalogue ("Module") by ModulId.
using System.Net;
using System.Text.Json.Nodes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    private const int PruefungSeminarFormId = 6;

    /// <summary>The learner's modules of the course, each joined with its catalogue entry.</summary>
    public static JsonArray GetTeilnehmerModuleAsync(Call call) =>
        new(call.Mine("TeilnehmerModule").Select(tm => (JsonNode)ModulZeile(call, tm)).ToArray());

    /// <summary>The average of the course's graded modules, weighted by their ECTS points; none without grades.</summary>
    public static object? GetAktuelleModulDurchschnittsNoteAsync(Call call)
    {
        var benotet = call.Mine("TeilnehmerModule")
            .Select(tm => (Note: (decimal?)tm["Note"], Punkte: (int?)Modul(call, tm)["Punkte"] ?? 0))
            .Where(m => m.Note is not null && m.Punkte > 0).ToList();
        return benotet.Count == 0 ? null : Math.Round(benotet.Sum(m => m.Note!.Value * m.Punkte) / benotet.Sum(m => m.Punkte), 2);
    }

    /// <summary>One of the learner's modules with its description, lecturers, exam and the counts of its parts.</summary>
    public static JsonObject GetTeilnehmerModulDetailsAsync(Call call)
    {
        var tm = TeilnehmerModul(call, (Guid?)call["teilnehmerModulId"]);
        var modul = Modul(call, tm);
        var modulId = (Guid)modul["ModulId"]!;
        var details = ModulZeile(call, tm);
        int Pool(int typ) => ModulDokumente(call, modulId, typ).Count();
        var termine = call.Data.Items("SeminarEinheiten").Where(s => (Guid?)s["ModulId"] == modulId).ToList();
        var gebucht = termine.Count(s => Gebucht(call, (int?)s["SeminarEinheitId"]));

        details["ModulNameMitCode"] = $"{modul["ModulCode"]} {modul["ModulTitel"]}";
        details["IsInBuchungszeitraum"] = DateTime.Today <= (DateTime?)tm["BuchungszeitraumBis"];
        details["HasModulAbschlusspruefung"] = modul["AbschlusspruefungSeminarTemplateId"] is not null;
        details["ModulAbschlusspruefungSeminarId"] = modul["AbschlusspruefungSeminarTemplateId"]?.DeepClone();
        details["ModulDozenten"] = modul["Dozenten"]?.DeepClone();
        details["CountLehreinheiten"] = call.Data.Items("Lehreinheiten").Count(l => (Guid?)l["ModulId"] == modulId);
        details["CountWebbbasedTrainings"] = Pool(1);
        details["CountWebbcasts"] = Pool(2);
        details["CountArbeitsunterlagen"] = Pool(3);
        details["CountWissenchecks"] = Pool(4);
        details["CountOnlineVorlesungen"] = Pool(10);
        details["CountPodcasts"] = Pool(17);
        details["CountDozentenDokumente"] = call.Data.Items("ModulDozentDokumente").Count(d => (Guid?)d["ModulId"] == modulId);
        details["CountModulDozenten"] = modul["Dozenten"]?.AsArray().Count ?? 0;
        details["CountModulVeranstaltungen"] = gebucht;
        details["CountModulveranstaltungenBuchbar"] = termine.Count(s => !Gebucht(call, (int?)s["SeminarEinheitId"]) && (DateTime?)s["DatumVon"] > DateTime.Now);
        details["CountLeistungen"] = LeistungenOf(call, (string?)tm["KursKey"]).Count(l => (Guid?)l["TeilnehmerModulId"] == (Guid?)tm["TeilnehmerModulId"]);
        return details;
    }

    /// <summary>The teaching units of one of the learner's modules of the course (without their files).</summary>
    public static JsonArray GetTeilnehmerModulLehreinheitenAsync(Call call)
    {
        var modulId = MeinModulId(call);
        return new(call.Data.Items("Lehreinheiten").Where(l => (Guid?)l["ModulId"] == modulId)
            .OrderBy(l => (DateTime?)l["VerfuegBarAb"])
            .Select(l => (JsonNode)new JsonObject(Data.NodeOptions) { ["Druckvorstufe"] = l["Druckvorstufe"]?.DeepClone(), ["Titel"] = l["Titel"]?.DeepClone(), ["VerfuegBarAb"] = l["VerfuegBarAb"]?.DeepClone() })
            .ToArray());
    }

    /// <summary>The file of a teaching unit of one of the learner's modules; its bytes only when asked for.</summary>
    public static JsonObject GetDokumentDetailsAsync(Call call)
    {
        var lehreinheit = Lehreinheit(call, (string?)call["druckvorstufe"]) ?? throw new ApiException(HttpStatusCode.NotFound);
        var dateiname = (string?)lehreinheit["Dateiname"];
        var datei = new JsonObject(Data.NodeOptions) { ["Druckvorstufe"] = lehreinheit["Druckvorstufe"]?.DeepClone(), ["Titel"] = lehreinheit["Titel"]?.DeepClone(), ["DateiVorhanden"] = dateiname is not null };
        if (dateiname is null) return datei;
        var bytes = Pdf.Text((string)lehreinheit["Titel"]!, $"Studienheft {lehreinheit["Druckvorstufe"]}");
        datei["Dateiname"] = dateiname;
        datei["Dateigroeße"] = Pdf.Size(bytes);
        datei["VirtualFilePath"] = "skripte/" + dateiname;
        if ((bool?)call["loadPdfBytes"] == true) datei["PdfBytes"] = Convert.ToBase64String(bytes);
        return datei;
    }

    /// <summary>The released documents of one pool of one of the learner's modules, with where the learner stopped in each.</summary>
    public static JsonArray GetTeilnehmerModulDokumente(Call call)
    {
        var modulId = MeinModulId(call);
        return new(ModulDokumente(call, modulId, (int?)call["dokumentPoolTyp"] ?? 0).Select(d =>
        {
            var dokument = (JsonObject)d.DeepClone();
            dokument["Position"] = Position(call, (int?)d["ModulDokumentId"])?["Position"]?.DeepClone();
            return (JsonNode)dokument;
        }).ToArray());
    }

    /// <summary>The file of a module document: whether there is one, its size and bytes.</summary>
    public static JsonObject GetMaterialDetailsAsync(Call call)
    {
        var dokument = ModulDokument(call, (int?)call["modulDokument"]?["modulDokumentId"]);
        var antwort = (JsonObject)dokument.DeepClone();
        antwort["DateiVorhanden"] = dokument["Dateiname"] is not null;
        if (dokument["Dateiname"] is not null)
        {
            var bytes = Pdf.File((string)dokument["Dateiname"]!, (string)dokument["Titel"]!);
            antwort["Dateigroeße"] = Pdf.Size(bytes);
            antwort["PdfBytes"] = Convert.ToBase64String(bytes);
        }
        return antwort;
    }

    /// <summary>Keeps where the learner stopped in a video or document, one position per learner and document.</summary>
    public static object? SetModulDokumentPosition(Call call)
    {
        var dokumentId = (int?)ModulDokument(call, (int?)call["modulDokument"]?["modulDokumentId"])["ModulDokumentId"];
        var position = Position(call, dokumentId);
        if (position is null)
        {
            position = new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["ModulDokumentId"] = dokumentId };
            call.Data.List("ModulDokumentPositionen").Add(position);
        }
        position["Position"] = call["modulDokument"]?["position"]?.DeepClone();
        return null;
    }

    /// <summary>The lecturers' documents of a module of the learner (without their files).</summary>
    public static JsonArray GetModulDozentDokumente(Call call)
    {
        var modulId = (Guid?)call["modulId"];
        if (!HatModul(call, modulId)) throw new ApiException(HttpStatusCode.Forbidden);
        return new(call.Data.Items("ModulDozentDokumente").Where(d => (Guid?)d["ModulId"] == modulId).Select(d => d.DeepClone()).ToArray());
    }

    /// <summary>A lecturer's document with its file.</summary>
    public static JsonObject GetModulDozentDokumentDetails(Call call)
    {
        var id = (int?)call["modulDokument"]?["modulDozentDokumentId"];
        var dokument = call.Data.Items("ModulDozentDokumente").FirstOrDefault(d => (int?)d["ModulDozentDokumentId"] == id && HatModul(call, (Guid?)d["ModulId"]))
            ?? throw new ApiException(HttpStatusCode.NotFound);
        var antwort = (JsonObject)dokument.DeepClone();
        antwort["DateiVorhanden"] = true;
        antwort["PdfBytes"] = Convert.ToBase64String(Pdf.File((string)dokument["Dateiname"]!, (string)dokument["Titel"]!));
        return antwort;
    }

    /// <summary>
    /// The questions on one of the learner's study booklets (module or study material); none for an unknown booklet.
    /// A booklet the learner has rated already comes with 208 Already Reported.
    /// </summary>
    public static object? GetStudienheftEvaluation(Call call)
    {
        var druckvorstufe = (string?)call["druckvorstufe"];
        var lehreinheit = Studienheft(call, druckvorstufe);
        if (lehreinheit is null) return null;
        var evaluation = new JsonObject(Data.NodeOptions)
        {
            ["Druckvorstufe"] = druckvorstufe,
            ["Titel"] = lehreinheit["Titel"]?.DeepClone(),
            ["EvaluationFragen"] = call.Data.List("StudienheftEvaluationFragen").DeepClone()
        };
        return call.Data.Items("StudienheftEvaluationen").Any(e => (int?)e["Studid"] == call.Studid && (string?)e["Druckvorstufe"] == druckvorstufe)
            ? Results.Json(evaluation, statusCode: (int)HttpStatusCode.AlreadyReported)
            : evaluation;
    }

    /// <summary>Keeps the learner's answers on one of his study booklets.</summary>
    public static object? SaveStudienheftEvaluation(Call call)
    {
        var evaluation = call["evaluation"];
        if (Studienheft(call, (string?)evaluation?["druckvorstufe"]) is null) throw new ApiException(HttpStatusCode.NotFound);
        call.Data.List("StudienheftEvaluationen").Add(new JsonObject(Data.NodeOptions)
        {
            ["Studid"] = call.Studid,
            ["KursKey"] = (string?)call["kursKey"],
            ["Druckvorstufe"] = evaluation?["druckvorstufe"]?.DeepClone(),
            ["Antworten"] = evaluation?["evaluationFragen"]?.DeepClone()
        });
        return null;
    }

    /// <summary>The evaluation questions of one of the learner's modules of the course; 404 for a module without evaluation.</summary>
    public static JsonObject GetTeilnehmerModulEvaluation(Call call)
    {
        var modulId = MeinModulId(call);
        if ((bool?)Modul(call, modulId)["HatEvaluation"] != true) throw new ApiException(HttpStatusCode.NotFound);
        return new JsonObject(Data.NodeOptions) { ["ModulId"] = modulId, ["Fragen"] = call.Data.List("ModulEvaluationFragen").DeepClone() };
    }

    /// <summary>Keeps the learner's answers on one of his modules; the module then counts as evaluated.</summary>
    public static bool SaveModulEvaluation(Call call)
    {
        var evaluation = call["modulEvaluation"];
        var modulId = (Guid?)evaluation?["modulId"];
        if (!HatModul(call, modulId)) throw new ApiException(HttpStatusCode.Forbidden);
        call.Data.List("ModulEvaluationen").Add(new JsonObject(Data.NodeOptions)
        {
            ["Studid"] = call.Studid,
            ["ModulId"] = modulId,
            ["Antworten"] = new JsonArray(evaluation!["fragen"]!.AsArray().Select(f => (JsonNode)new JsonObject(Data.NodeOptions) { ["ModulEvaluationFrageId"] = f?["modulEvaluationFrageId"]?.DeepClone(), ["Antwort"] = f?["antwort"]?.DeepClone() }).ToArray())
        });
        return true;
    }

    /// <summary>Why the learner may not sign up for the final exam of one of his modules (none: he may).</summary>
    public static TeilnehmerValidierungsResultViewModel CheckModulAbschlusspruefungVoraussetzungen(Call call) =>
        new() { AblehnungsGründe = Ablehnungsgruende(call, TeilnehmerModul(call, (Guid?)call["teilnehmerModulId"])) };

    /// <summary>Books a date of the module's final exam: the learner must meet its prerequisites, the date must be open and have room.</summary>
    public static object? AddModulAbschlussPruefung(Call call)
    {
        var tm = TeilnehmerModul(call, (Guid?)call["teilnehmerModulId"]);
        var template = (int?)Modul(call, tm)["AbschlusspruefungSeminarTemplateId"];
        var termin = PruefungsSeminare(call).FirstOrDefault(s => (int?)s["SeminarEinheitId"] == (int?)call["seminarEinheitId"]
            && (int?)s["SeminarFormId"] == PruefungSeminarFormId && template is not null && (int?)s["SeminarTemplateId"] == template);
        if (termin is null || FreiePlaetze(call, termin) <= 0 || Ablehnungsgruende(call, tm).Count > 0)
        {
            throw new ApiException(HttpStatusCode.Conflict);
        }
        call.Data.List("PruefungsAnmeldungen").Add(new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = tm["KursKey"]?.DeepClone(), ["SeminarEinheitId"] = termin["SeminarEinheitId"]?.DeepClone(), ["TeilnehmerModulId"] = tm["TeilnehmerModulId"]?.DeepClone(), ["Datum"] = DateTime.Now });
        return null;
    }

    /// <summary>Cancels a booked elective module (type 2) of the course before it starts and within its booking period.</summary>
    public static bool RemoveTeilnehmerBuchbaresModulAsync(Call call)
    {
        var tm = call.Mine("TeilnehmerModule").FirstOrDefault(t => (Guid?)t["TeilnehmerModulId"] == (Guid?)call["teilnehmerModul"]?["teilnehmerModulId"])
            ?? throw new ApiException(HttpStatusCode.NotFound);
        if ((int?)Modul(call, tm)["ModulTypId"] != 2 || (DateTime?)tm["ModulStartDatum"] <= DateTime.Today || !(DateTime.Today <= (DateTime?)tm["BuchungszeitraumBis"]))
        {
            throw new ApiException(HttpStatusCode.Conflict);
        }
        call.Data.List("TeilnehmerModule").Remove(tm);
        return true;
    }

    private static List<string> Ablehnungsgruende(Call call, JsonObject tm)
    {
        var gruende = new List<string>();
        var template = (int?)Modul(call, tm)["AbschlusspruefungSeminarTemplateId"];
        if ((bool?)tm["Anerkannt"] == true) gruende.Add("Das Modul wurde Dir angerechnet.");
        if ((DateTime?)tm["ModulStartDatum"] > DateTime.Today) gruende.Add("Das Modul hat noch nicht begonnen.");
        if (tm["Note"] is not null) gruende.Add("Für das Modul liegt bereits eine Note vor.");
        if (call.Data.Items("PruefungsAnmeldungen").Any(a => (int?)a["Studid"] == call.Studid && (Guid?)a["TeilnehmerModulId"] == (Guid?)tm["TeilnehmerModulId"]))
        {
            gruende.Add("Eine Prüfungsanmeldung liegt bereits vor.");
        }
        return gruende;
    }

    /// <summary>A row of the module list: the catalogue entry, the learner's module and whether its evaluation is open.</summary>
    private static JsonObject ModulZeile(Call call, JsonObject tm)
    {
        var modul = Modul(call, tm);
        var zeile = new JsonObject(Data.NodeOptions);
        foreach (var (name, value) in modul.Concat(tm))
        {
            zeile[name] = value?.DeepClone();
        }
        zeile["OffeneEvaluation"] = (bool?)modul["HatEvaluation"] == true
            ? !call.Data.Items("ModulEvaluationen").Any(e => (int?)e["Studid"] == call.Studid && (Guid?)e["ModulId"] == (Guid?)modul["ModulId"])
            : (bool?)null;
        return zeile;
    }

    private static JsonObject Modul(Call call, JsonObject tm) => Modul(call, (Guid?)tm["ModulId"]);

    private static JsonObject Modul(Call call, Guid? modulId) => KatalogModul(call.Data, modulId) ?? throw new ApiException(HttpStatusCode.NotFound);

    /// <summary>One of the learner's modules (of any of his courses) by its id; 404 otherwise.</summary>
    private static JsonObject TeilnehmerModul(Call call, Guid? teilnehmerModulId) =>
        call.Data.Items("TeilnehmerModule").FirstOrDefault(tm => (int?)tm["Studid"] == call.Studid && (Guid?)tm["TeilnehmerModulId"] == teilnehmerModulId)
        ?? throw new ApiException(HttpStatusCode.NotFound);

    /// <summary>The call's module (argument modulId), which must be one of the learner's modules of the call's course; 403 otherwise.</summary>
    private static Guid MeinModulId(Call call)
    {
        var modulId = (Guid?)call["modulId"];
        return call.Mine("TeilnehmerModule").Any(tm => (Guid?)tm["ModulId"] == modulId) ? modulId!.Value : throw new ApiException(HttpStatusCode.Forbidden);
    }

    private static bool HatModul(Call call, Guid? modulId) =>
        call.Data.Items("TeilnehmerModule").Any(tm => (int?)tm["Studid"] == call.Studid && (Guid?)tm["ModulId"] == modulId);

    /// <summary>One of the learner's study booklets by its print stage: a teaching unit of his modules or a booklet of his study material.</summary>
    private static JsonObject? Studienheft(Call call, string? druckvorstufe) =>
        Lehreinheit(call, druckvorstufe) ?? MeinStudienmaterial(call).FirstOrDefault(m => (string?)m["LehrformId"] == "l" && (string?)m["Dateiname"] == druckvorstufe);

    /// <summary>A teaching unit of one of the learner's modules by its print stage.</summary>
    private static JsonObject? Lehreinheit(Call call, string? druckvorstufe) =>
        call.Data.Items("Lehreinheiten").FirstOrDefault(l => (string?)l["Druckvorstufe"] == druckvorstufe && HatModul(call, (Guid?)l["ModulId"]));

    /// <summary>The documents of a pool of a module that are released (no release date, or one that has come).</summary>
    private static IEnumerable<JsonObject> ModulDokumente(Call call, Guid modulId, int pool) =>
        call.Data.Items("ModulDokumente").Where(d => (Guid?)d["ModulId"] == modulId && (int?)d["DokumentPoolTyp"] == pool && !((DateTime?)d["FreigabeDatum"] > DateTime.Now))
            .OrderBy(d => (string?)d["Titel"]);

    /// <summary>A document of one of the learner's modules by its id; 404 otherwise.</summary>
    private static JsonObject ModulDokument(Call call, int? modulDokumentId) =>
        call.Data.Items("ModulDokumente").FirstOrDefault(d => (int?)d["ModulDokumentId"] == modulDokumentId && HatModul(call, (Guid?)d["ModulId"]))
        ?? throw new ApiException(HttpStatusCode.NotFound);

    private static JsonObject? Position(Call call, int? modulDokumentId) =>
        call.Data.Items("ModulDokumentPositionen").FirstOrDefault(p => (int?)p["Studid"] == call.Studid && (int?)p["ModulDokumentId"] == modulDokumentId);

    /// <summary>Whether the learner has booked the unit (in any of his courses).</summary>
    private static bool Gebucht(Call call, int? seminarEinheitId) =>
        call.Data.Items("Buchungen").Any(b => (int?)b["Studid"] == call.Studid && (int?)b["SeminarEinheitId"] == seminarEinheitId);
}
