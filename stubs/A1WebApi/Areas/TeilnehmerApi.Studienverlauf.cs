// Stand-in for the institute's web API server(s): the learner's course of study and media (area
// "teilnehmer") — the study plan, the study material sent to him with its extra material, videos and
// podcasts (and where he stopped in them), the booklet evaluation and the course's work material.
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>
    /// The learner's plan of the course in date order, each entry with its month, the short address
    /// its booklet goes to and, for an event, the unit of it he booked.
    /// </summary>
    public static JsonObject GetStudienverlauf(Call call)
    {
        var adressen = Adressen(call).ToList();
        var buchungen = MeineBuchungen(call).ToList();
        var verlauf = call.Mine("Studienplan").OrderBy(p => (DateTime?)p["Datum"]).Select(p =>
        {
            var eintrag = (JsonObject)p.DeepClone();
            eintrag["CalcDatum"] = ((DateTime)p["Datum"]!).ToString("MMM yyyy", De);
            eintrag["AnschriftKurz"] = adressen.FirstOrDefault(a => (int?)a["AID"] == (int?)p["Adr_AID"])?["AnschriftKurz"]?.DeepClone();
            eintrag["SeminarEinheitId"] ??= buchungen.Where(b => p["SeminarTemplateId"] is not null && (int?)b.Einheit["SeminarId"] == (int?)p["SeminarTemplateId"])
                .Select(b => b.Einheit["SeminarEinheitId"]?.DeepClone()).FirstOrDefault();
            return (JsonNode)eintrag;
        });
        return new JsonObject(Data.NodeOptions) { ["KompletterVerlauf"] = new JsonArray(verlauf.ToArray()) };
    }

    public static int CountTeilnehmerStudienmaterialAsync(Call call) => call.Mine("Studienmaterial").Count();

    /// <summary>The material sent to the learner for the course, without the details of its files.</summary>
    public static JsonArray GetTeilnehmerStudienmaterialAsync(Call call) =>
        new(call.Mine("Studienmaterial").Select(m =>
        {
            var material = (JsonObject)m.DeepClone();
            material.Remove("Text");
            material.Remove("ZusatzMaterial");
            return (JsonNode)material;
        }).ToArray());

    /// <summary>The asked-for materials of the learner with their files (there or not, size, address) and their extra material.</summary>
    public static JsonArray GetTeilnehmerStudienmaterialDetailsAsync(Call call)
    {
        var lhids = call["studienmaterial"]?.AsArray().Select(m => (int?)m?["lhid"]).ToHashSet() ?? new();
        return new(call.Data.Items("Studienmaterial").Where(m => (int?)m["Studid"] == call.Studid && lhids.Contains((int?)m["LHID"]))
            .Select(m => (JsonNode)MitDatei(call, m)).ToArray());
    }

    public static JsonObject GetTeilnehmerStudiumDokumentDetailsAsync(Call call) => StudienmaterialDetails(call, "StudiumDokumentId", (int?)call["material"]?["studiumDokumentId"]);

    public static JsonObject GetTeilnehmerStudiumLHDetailsAsync(Call call) => StudienmaterialDetails(call, "LHID", (int?)call["material"]?["lhid"]);

    /// <summary>One of the learner's materials as the media library shows it on its own; 404 for one he does not have.</summary>
    public static JsonObject GetStudienmaterialAsync(Call call)
    {
        var material = MeinStudienmaterial(call).FirstOrDefault(m => (int?)m["StudiumDokumentId"] == (int?)call["idStudienmaterial"]) ?? throw new ApiException(HttpStatusCode.NotFound);
        var details = MitDatei(call, material);
        var item = new JsonObject(Data.NodeOptions);
        foreach (var name in new[] { "StudiumDokumentId", "Titel", "DokumentenTyp", "VirtualFilePath", "VirtualFilePathMP4", "VirtualFilePathMP3" })
        {
            item[name] = details[name]?.DeepClone();
        }
        if (Dateien.Bytes(material, PdfName(material)) is { } pdf) item["PdfBytes"] = Convert.ToBase64String(pdf);
        return item;
    }

    /// <summary>Keeps where the learner stopped in a video or podcast of his; the next read shows it.</summary>
    public static object? SetStudiumDokumentPosition(Call call)
    {
        var material = MeinStudienmaterial(call).FirstOrDefault(m => (int?)m["StudiumDokumentId"] == (int?)call["material"]?["studiumDokumentId"]) ?? throw new ApiException(HttpStatusCode.NotFound);
        material["DokumentPosition"] = call["material"]?["dokumentPosition"]?.DeepClone();
        return null;
    }

    public static int CountArbeitsunterlagen(Call call) => Dokumente(call, "Arbeit").Count();

    /// <summary>The work material of the learner's course, with its files.</summary>
    public static JsonArray GetArbeitsunterlagen(Call call) => new(Dokumente(call, "Arbeit").Select(d => (JsonNode)Dokument(call, d)).ToArray());

    /// <summary>The learner's materials of all his courses, each followed by its extra material (the stored items).</summary>
    private static IEnumerable<JsonObject> MeinStudienmaterial(Call call) =>
        Dateien.MitZusatzmaterial(call.Data.Items("Studienmaterial").Where(m => (int?)m["Studid"] == call.Studid));

    /// <summary>One of the learner's materials with its file; its bytes when asked for (LoadPdfBytes).</summary>
    private static JsonObject StudienmaterialDetails(Call call, string idField, int? id)
    {
        var material = MeinStudienmaterial(call).FirstOrDefault(m => m[idField] is not null && (int?)m[idField] == id) ?? throw new ApiException(HttpStatusCode.NotFound);
        var details = MitDatei(call, material);
        if ((bool?)call["material"]?["loadPdfBytes"] == true && Dateien.Bytes(material, PdfName(material)) is { } pdf)
        {
            details["PdfBytes"] = Convert.ToBase64String(pdf);
        }
        return details;
    }

    private static string PdfName(JsonObject material) =>
        (string?)material["Dateiname"] is { } name && name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? name : material["Dateiname"] + ".pdf";

    /// <summary>
    /// The material (and its extra material) with its files as the server has them: a video's MP4
    /// and sound track, a podcast's MP3, a training's address (its Dateiname), else the PDF.
    /// </summary>
    private static JsonObject MitDatei(Call call, JsonObject material)
    {
        var item = (JsonObject)material.DeepClone();
        item.Remove("Text");
        var id = (int?)material["StudiumDokumentId"] ?? 0;
        var name = (string?)material["Dateiname"] ?? "";
        switch ((int?)material["DokumentenTyp"])
        {
            case 10:
                var video = Dateien.Bytes(material, name + ".mp4");
                item["DateiVorhandenMP4"] = video is not null;
                item["DateigroeßeMP4"] = video?.Length;
                item["VirtualFilePathMP4"] = Dateien.Url(call, "studienmaterial", id, name + ".mp4");
                item["SourcePathMP4"] = Dateien.Url(call, "studienmaterial", id, name + ".mp4");
                item["DateiVorhandenMP3"] = video is not null;
                item["VirtualFilePathMP3"] = Dateien.Url(call, "studienmaterial", id, name + ".mp3");
                break;
            case 17:
                item["DateiVorhandenMP3"] = material["Dauer"] is not null;
                item["VirtualFilePathMP3"] = Dateien.Url(call, "studienmaterial", id, name + ".mp3");
                break;
            case 11:
                item["DateiVorhanden"] = name.Length > 0;
                item["VirtualFilePath"] = name;
                break;
            default:
                var pdf = Dateien.Bytes(material, PdfName(material));
                item["DateiVorhanden"] = pdf is not null;
                item["Dateigroeße"] = pdf?.Length;
                item["VirtualFilePath"] = Dateien.Url(call, "studienmaterial", id, PdfName(material));
                break;
        }
        if (material["ZusatzMaterial"] is JsonArray zusatz)
        {
            item["ZusatzMaterial"] = new JsonArray(zusatz.OfType<JsonObject>().Select(z => (JsonNode)MitDatei(call, z)).ToArray());
        }
        return item;
    }
}
