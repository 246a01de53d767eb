// Stand-in for the institute's web API server(s): its file server (GET dateien/{list}/{id}/{name}).
// The files are made from the data: a PDF of a document's text, the sound of a video or podcast as
// long as its Dauer (a WAV, which browsers play in their video and audio players).
using System.Text;
using System.Text.Json.Nodes;

namespace A1WebApi;

public static class Dateien
{
    public static IResult Get(Store store, string list, int id, string name) => store.Read(data =>
    {
        var item = Item(data, list, id);
        var bytes = item is null ? null : Bytes(item, name);
        return bytes is null ? Results.NotFound() : Results.File(bytes, ContentType(name), enableRangeProcessing: true);
    });

    /// <summary>The study materials, each followed by its extra material.</summary>
    public static IEnumerable<JsonObject> MitZusatzmaterial(IEnumerable<JsonObject> materialien) =>
        materialien.SelectMany(m => new[] { m }.Concat(m["ZusatzMaterial"]?.AsArray().OfType<JsonObject>() ?? []));

    public static JsonObject? Item(Data data, string list, int id) => list switch
    {
        "studienmaterial" => MitZusatzmaterial(data.Items("Studienmaterial")).FirstOrDefault(m => (int?)m["StudiumDokumentId"] == id),
        "dokumente" => data.Items("Dokumente").FirstOrDefault(d => (int?)d["DokumentId"] == id),
        _ => null
    };

    /// <summary>The address of the item's file <paramref name="name"/> on this server.</summary>
    public static string Url(Call call, string list, int id, string name) => $"{call.BaseUrl}dateien/{list}/{id}/{Uri.EscapeDataString(name)}";

    /// <summary>The file, or null where the item has none of that kind (no text, no Dauer).</summary>
    public static byte[]? Bytes(JsonObject item, string name)
    {
        if (Path.GetExtension(name).ToLowerInvariant() is ".mp4" or ".mp3")
        {
            return item["Dauer"] is null ? null : Ton(TimeSpan.Parse((string)item["Dauer"]!));
        }
        var text = (string?)item["Text"];
        return text is null ? null : Pdf.File(name, Zeilen((string?)item["Titel"] ?? "", text));
    }

    private static string ContentType(string name) => Path.GetExtension(name).ToLowerInvariant() switch
    {
        ".pdf" => "application/pdf",
        ".mp4" or ".mp3" => "audio/wav",
        _ => "application/octet-stream"
    };

    /// <summary>The title, a blank line and the text broken into lines of at most 80 characters.</summary>
    private static string[] Zeilen(string titel, string text)
    {
        var zeilen = new List<string> { titel, "" };
        foreach (var absatz in text.Split('\n'))
        {
            var zeile = "";
            foreach (var wort in absatz.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (zeile.Length + wort.Length >= 80) { zeilen.Add(zeile); zeile = ""; }
                zeile += (zeile.Length > 0 ? " " : "") + wort;
            }
            zeilen.Add(zeile);
        }
        return zeilen.ToArray();
    }

    /// <summary>A soft 440 Hz tone (8 kHz, 8 bit, mono WAV) of the given length.</summary>
    private static byte[] Ton(TimeSpan dauer)
    {
        const int rate = 8000;
        var samples = (int)(rate * dauer.TotalSeconds);
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream, Encoding.ASCII);
        writer.Write("RIFF"u8); writer.Write(36 + samples); writer.Write("WAVE"u8);
        writer.Write("fmt "u8); writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(rate); writer.Write(rate); writer.Write((short)1); writer.Write((short)8);
        writer.Write("data"u8); writer.Write(samples);
        for (var i = 0; i < samples; i++) writer.Write((byte)(128 + 6 * Math.Sin(2 * Math.PI * 440 * i / rate)));
        writer.Flush();
        return stream.ToArray();
    }
}
