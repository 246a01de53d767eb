// Stand-in for the institute's web API server(s): the enrolment centre. An applicant's student
// files ("StudentAkten") hold his prerequisites ("StudentVoraussetzungen", each of a kind in
// "Voraussetzungen": Art "Allgemein", "Intern" (a contract of "Vertraege") or "Optional"), the
// files uploaded for them ("AktenUploads") and the contracts.
using System.Net;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    public static JsonArray GetZulassungswege(Call call) =>
        new(call.Data.Items("Zulassungswege").Select(z => (JsonNode)new JsonObject(Data.NodeOptions)
        {
            ["Id"] = z["Id"]?.DeepClone(),
            ["Bezeichnung"] = z["Bezeichnung"]?.DeepClone(),
            ["Beschreibung"] = z["Beschreibung"]?.DeepClone()
        }).ToArray());

    /// <summary>
    /// Gives each of the applicant's files without an admission route the chosen one and the
    /// other-university answer, and adds the prerequisites the route asks for. Unknown route: 404.
    /// </summary>
    public static object? SetZulassungswege(Call call)
    {
        var id = (int?)call["zulassungsweg"]?["id"];
        var weg = call.Data.Items("Zulassungswege").FirstOrDefault(z => (int?)z["Id"] == id) ?? throw new ApiException(HttpStatusCode.NotFound);
        foreach (var akte in Akten(call).Where(a => a["ZulassungswegId"] is null))
        {
            akte["ZulassungswegId"] = id;
            akte["ImmatrikulationAndereHS"] = (bool?)call["zulassungsweg"]?["immatrikulationOtherHS"] ?? false;
            foreach (var voraussetzungId in weg["Voraussetzungen"]?.AsArray().Select(v => (int)v!) ?? [])
            {
                call.Data.List("StudentVoraussetzungen").Add(new JsonObject(Data.NodeOptions)
                {
                    ["StudentVoraussetzungId"] = call.Data.NextId("StudentVoraussetzungen", "StudentVoraussetzungId"),
                    ["StudentAkteId"] = akte["StudentAkteId"]?.DeepClone(),
                    ["VoraussetzungId"] = voraussetzungId,
                    ["Checked"] = false
                });
            }
        }
        return null;
    }

    /// <summary>The applicant's files with their prerequisites by kind and the state of each.</summary>
    public static JsonArray GetStudentAktenInformationen(Call call) =>
        new(Akten(call).Select(akte =>
        {
            var infos = Voraussetzungen(call, akte).Select(v => (Art: (string?)v.Art["Art"], Info: VoraussetzungInfo(call, v.Eintrag, v.Art))).ToList();
            JsonArray Von(string art) => new(infos.Where(i => i.Art == art).Select(i => (JsonNode)i.Info).ToArray());
            return (JsonNode)new JsonObject(Data.NodeOptions)
            {
                ["StudentAkteId"] = akte["StudentAkteId"]?.DeepClone(),
                ["Name"] = akte["Name"]?.DeepClone(),
                ["ZulassungswegId"] = akte["ZulassungswegId"]?.DeepClone(),
                ["ImmatrikulationAndereHS"] = akte["ImmatrikulationAndereHS"]?.DeepClone(),
                ["AllgemeinePflichtInfos"] = Von("Allgemein"),
                ["InternePflichtInfos"] = Von("Intern"),
                ["OptionaleDokumente"] = Von("Optional")
            };
        }).ToArray());

    /// <summary>The prerequisites of one of the applicant's files that he uploads: open, uploaded (being checked), checked.</summary>
    public static JsonObject GetStudentAkte(Call call)
    {
        var liste = Voraussetzungen(call, Akte(call, (int?)call["aktenId"])).Where(v => (string?)v.Art["Art"] != "Intern")
            .Select(v => (v.Eintrag, Voraussetzung: AktenVoraussetzung(call, v.Eintrag, v.Art))).ToList();
        JsonArray Von(Func<JsonObject, bool> passt) => new(liste.Where(v => passt(v.Eintrag)).Select(v => (JsonNode)v.Voraussetzung.DeepClone()).ToArray());
        return new JsonObject(Data.NodeOptions)
        {
            ["OffeneVoraussetzungen"] = Von(e => (bool?)e["Checked"] != true && !UploadsOf(call, e).Any()),
            ["BearbeiteteVoraussetzungen"] = Von(e => (bool?)e["Checked"] != true && UploadsOf(call, e).Any()),
            ["AbeschlosseneVoraussetzungen"] = Von(e => (bool?)e["Checked"] == true)
        };
    }

    public static JsonArray GetStudentAKtenVertraege(Call call)
    {
        var akteId = (int?)Akte(call, (int?)call["aktenId"])["StudentAkteId"];
        return new(call.Data.Items("Vertraege").Where(v => (int?)v["StudentAkteId"] == akteId).Select(v => (JsonNode)new JsonObject(Data.NodeOptions)
        {
            ["StudentVoraussetzungenUploadId"] = v["StudentVoraussetzungenUploadId"]?.DeepClone(),
            ["Name"] = v["Name"]?.DeepClone(),
            ["Beschreibung"] = v["Beschreibung"]?.DeepClone(),
            ["FileName"] = v["FileName"]?.DeepClone(),
            ["StatusId"] = v["StatusId"]?.DeepClone(),
            ["Unterschriften"] = v["Unterschriften"]?.DeepClone()
        }).ToArray());
    }

    /// <summary>One prerequisite of the applicant's files with its uploads; another's or an unknown one: 404.</summary>
    public static JsonObject GetStudentVoraussetungUploadInfos(Call call)
    {
        var eintrag = StudentVoraussetzung(call, (int?)call["studentVoraussetzungId"]);
        return AktenVoraussetzung(call, eintrag, Art(call, eintrag));
    }

    /// <summary>The address (under material/) of a file the applicant uploaded.</summary>
    public static string GetAktenUpload(Call call) => Freigabe(AktenUpload(call));

    /// <summary>A file the applicant uploaded, with its bytes.</summary>
    public static JsonObject GetAktenUploadDokument(Call call)
    {
        var upload = AktenUpload(call);
        return new JsonObject(Data.NodeOptions)
        {
            ["DokumentId"] = upload["UploadId"]?.DeepClone(),
            ["Titel"] = upload["FileName"]?.DeepClone(),
            ["Dateiname"] = upload["FileName"]?.DeepClone(),
            ["PdfBytes"] = Convert.ToBase64String(AktenDateien.Bytes(upload))
        };
    }

    /// <summary>The address (under material/) of a contract of the applicant's files; another's or an unknown one: 404.</summary>
    public static string GetVertragsDokumentAsync(Call call)
    {
        var uploadId = (int?)call["uploadId"] ?? throw new ApiException(HttpStatusCode.NotFound);
        return Freigabe(Vertrag(call.Data, call.Studid, uploadId) ?? throw new ApiException(HttpStatusCode.NotFound));
    }

    /// <summary>The contract of the learner's files with this upload id, or null (also the online editor's lookup).</summary>
    public static JsonObject? Vertrag(Data data, int studid, int uploadId)
    {
        var akten = data.Items("StudentAkten").Where(a => (int?)a["Studid"] == studid).Select(a => (int?)a["StudentAkteId"]).ToHashSet();
        return data.Items("Vertraege").FirstOrDefault(v => (int?)v["StudentVoraussetzungenUploadId"] == uploadId && akten.Contains((int?)v["StudentAkteId"]));
    }

    private static IEnumerable<JsonObject> Akten(Call call) => call.Data.Items("StudentAkten").Where(a => (int?)a["Studid"] == call.Studid);

    private static JsonObject Akte(Call call, int? id) =>
        Akten(call).FirstOrDefault(a => (int?)a["StudentAkteId"] == id) ?? throw new ApiException(HttpStatusCode.NotFound);

    private static IEnumerable<(JsonObject Eintrag, JsonObject Art)> Voraussetzungen(Call call, JsonObject akte) =>
        call.Data.Items("StudentVoraussetzungen").Where(e => (int?)e["StudentAkteId"] == (int?)akte["StudentAkteId"])
            .Select(e => (e, Art(call, e))).OrderBy(v => (int?)v.Item2["Ranking"]);

    private static JsonObject Art(Call call, JsonObject eintrag) =>
        call.Data.Items("Voraussetzungen").First(v => (int?)v["VoraussetzungId"] == (int?)eintrag["VoraussetzungId"]);

    private static JsonObject StudentVoraussetzung(Call call, int? id)
    {
        var akten = Akten(call).Select(a => (int?)a["StudentAkteId"]).ToHashSet();
        return call.Data.Items("StudentVoraussetzungen").FirstOrDefault(e => (int?)e["StudentVoraussetzungId"] == id && akten.Contains((int?)e["StudentAkteId"]))
            ?? throw new ApiException(HttpStatusCode.NotFound);
    }

    private static IEnumerable<JsonObject> UploadsOf(Call call, JsonObject eintrag) =>
        call.Data.Items("AktenUploads").Where(u => (int?)u["StudentVoraussetzungId"] == (int?)eintrag["StudentVoraussetzungId"]);

    private static JsonObject AktenUpload(Call call)
    {
        var upload = call.Data.Items("AktenUploads").FirstOrDefault(u => (int?)u["UploadId"] == (int?)call["uploadId"]) ?? throw new ApiException(HttpStatusCode.NotFound);
        StudentVoraussetzung(call, (int?)upload["StudentVoraussetzungId"]);
        return upload;
    }

    /// <summary>
    /// A prerequisite's state: uploaded ones have a document once a file is there; a contract
    /// ("Intern") once it exists, and needs the signatures it lacks, the company's first.
    /// </summary>
    private static JsonObject VoraussetzungInfo(Call call, JsonObject eintrag, JsonObject art)
    {
        var intern = (string?)art["Art"] == "Intern";
        var vertrag = call.Data.Items("Vertraege").FirstOrDefault(v => (int?)v["StudentVoraussetzungId"] == (int?)eintrag["StudentVoraussetzungId"]);
        var offen = vertrag?["Unterschriften"]?.AsArray().OfType<JsonObject>().Where(u => (bool?)u["IsSignComplete"] != true).ToList() ?? [];
        var partnerOffen = offen.Any(u => (bool?)u["IsBildungspartner"] == true);
        return new JsonObject(Data.NodeOptions)
        {
            ["StudentVoraussetzungId"] = eintrag["StudentVoraussetzungId"]?.DeepClone(),
            ["Name"] = art["Name"]?.DeepClone(),
            ["Info"] = art["Info"]?.DeepClone(),
            ["Ranking"] = art["Ranking"]?.DeepClone(),
            ["Checked"] = (bool?)eintrag["Checked"] == true,
            ["Upload"] = !intern,
            ["UploadIntern"] = intern,
            ["DokumentVorhanden"] = intern ? vertrag is not null : UploadsOf(call, eintrag).Any(),
            ["NeedBildungspartnerUnterschrift"] = partnerOffen,
            ["NeedTeilnehmerUnterschrift"] = !partnerOffen && offen.Any(u => (bool?)u["IsAuszubildener"] == true),
            ["StudentVoraussetzungenUploadId"] = vertrag?["StudentVoraussetzungenUploadId"]?.DeepClone()
        };
    }

    private static JsonObject AktenVoraussetzung(Call call, JsonObject eintrag, JsonObject art) => new(Data.NodeOptions)
    {
        ["VoraussetzungId"] = eintrag["StudentVoraussetzungId"]?.DeepClone(),
        ["Name"] = art["Name"]?.DeepClone(),
        ["AllowedExtensions"] = art["AllowedExtensions"]?.DeepClone(),
        ["Uploads"] = new JsonArray(UploadsOf(call, eintrag).Select(u => (JsonNode)new JsonObject(Data.NodeOptions)
        {
            ["UploadId"] = u["UploadId"]?.DeepClone(),
            ["FileName"] = u["FileName"]?.DeepClone(),
            ["UploadDatum"] = u["UploadDatum"]?.DeepClone()
        }).ToArray())
    };

    /// <summary>The item's file is served at material/{key}/{name} under a new random key kept with it.</summary>
    private static string Freigabe(JsonObject item)
    {
        item["Freigabe"] ??= Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        return $"{item["Freigabe"]}/{Uri.EscapeDataString((string?)item["FileName"] ?? "dokument.pdf")}";
    }
}
