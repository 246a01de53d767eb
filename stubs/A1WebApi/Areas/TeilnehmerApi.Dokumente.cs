// Stand-in for the institute's web API server(s): the documents of the learner's course (area
// "teilnehmer"), kept in the list "Dokumente" by their kind (Art): "Organisation" (organisational
// documents) and "Arbeit" (work material).
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>The organisational documents of the learner's course, with their files.</summary>
    public static JsonArray GetOrganisationsunterlagen(Call call) => new(Dokumente(call, "Organisation").Select(d => (JsonNode)Dokument(call, d)).ToArray());

    /// <summary>A document of one of the learner's courses with its file; its bytes when asked for (LoadPdfBytes).</summary>
    public static JsonObject GetOrganisationsunterlagenDetails(Call call)
    {
        var kurse = call.Kurse.Select(k => (string?)k["KursKey"]).ToHashSet();
        var dokument = call.Data.Items("Dokumente").FirstOrDefault(d => (int?)d["DokumentId"] == (int?)call["dokument"]?["dokumentId"] && kurse.Contains((string?)d["KursKey"]))
            ?? throw new ApiException(HttpStatusCode.NotFound);
        var details = Dokument(call, dokument);
        if ((bool?)call["dokument"]?["loadPdfBytes"] == true && Dateien.Bytes(dokument, (string?)dokument["Dateiname"] ?? "") is { } bytes)
        {
            details["PdfBytes"] = Convert.ToBase64String(bytes);
        }
        return details;
    }

    /// <summary>The documents of a kind of the call's course.</summary>
    private static IEnumerable<JsonObject> Dokumente(Call call, string art) => call.OfKurs("Dokumente").Where(d => (string?)d["Art"] == art);

    /// <summary>The document with its file as the server has it: a podcast's MP3, a video's MP4, a training's address (its Dateiname), else the file of its text.</summary>
    private static JsonObject Dokument(Call call, JsonObject dokument)
    {
        var item = (JsonObject)dokument.DeepClone();
        item.Remove("Text");
        item.Remove("Art");
        var id = (int?)dokument["DokumentId"] ?? 0;
        var name = (string?)dokument["Dateiname"] ?? "";
        switch ((int?)dokument["DokumentenTyp"])
        {
            case 17:
                item["DateiVorhandenMP3"] = dokument["Dauer"] is not null;
                item["VirtualFilePathMP3"] = Dateien.Url(call, "dokumente", id, name + ".mp3");
                break;
            case 10:
                item["DateiVorhandenMP4"] = dokument["Dauer"] is not null;
                item["VirtualFilePathMP4"] = Dateien.Url(call, "dokumente", id, name + ".mp4");
                break;
            case 11:
                item["DateiVorhanden"] = name.Length > 0;
                break;
            default:
                var bytes = Dateien.Bytes(dokument, name);
                item["DateiVorhanden"] = bytes is not null;
                item["Dateigroeße"] = bytes?.Length;
                item["VirtualFilePath"] = Dateien.Url(call, "dokumente", id, name);
                break;
        }
        return item;
    }
}
