// Stand-in for the institute's web API server(s): the upload route (multipart posts of the campus's upload fields).
using System.Text.Json.Nodes;

namespace A1WebApi;

public static class Uploads
{
    /// <summary>
    /// Keeps each posted file (name, type, bytes) in the list "Uploads" with the learner, the
    /// course and the other form fields that came with it, and answers with the new ids. A post
    /// without a token (the campus's upload fields send none) keeps the file without a learner
    /// until a call of his names its id.
    /// </summary>
    public static async Task<IResult> Save(HttpContext context, Store store)
    {
        var form = await context.Request.ReadFormAsync();
        var token = Api.Token(context.Request);
        var files = await Read(form.Files);
        return store.Write(data =>
        {
            var learner = data.LearnerByToken(token);
            if (learner is null && !string.IsNullOrEmpty(token)) return Results.Unauthorized();
            var ids = new JsonArray();
            foreach (var (file, bytes) in files)
            {
                var upload = new JsonObject(Data.NodeOptions)
                {
                    ["UploadId"] = data.NextId("Uploads", "UploadId"),
                    ["Studid"] = (int?)learner?["Studid"],
                    ["Dateiname"] = file.FileName,
                    ["ContentType"] = file.ContentType,
                    ["Inhalt"] = Convert.ToBase64String(bytes),
                    ["Datum"] = DateTime.Now
                };
                foreach (var (key, value) in form.Where(f => !f.Key.Equals("files", StringComparison.OrdinalIgnoreCase)))
                {
                    upload[key] = value.ToString();
                }
                data.List("Uploads").Add(upload);
                ids.Add((int)upload["UploadId"]!);
            }
            return Results.Json(ids);
        });
    }

    /// <summary>
    /// Hands a stored file to its learner; a browser tab sends no bearer header, so the link
    /// names his sign-in token.
    /// </summary>
    public static IResult Download(int id, string? token, Store store) => store.Read(data =>
    {
        var learner = data.LearnerByToken(token ?? "");
        var upload = data.Items("Uploads").FirstOrDefault(u => (int?)u["UploadId"] == id);
        if (learner is null || upload is null || (int?)upload["Studid"] != (int?)learner["Studid"]) return Results.NotFound();
        return Results.File(Convert.FromBase64String((string?)upload["Inhalt"] ?? ""), (string?)upload["ContentType"] ?? "application/octet-stream", (string?)upload["Dateiname"]);
    });

    /// <summary>The address of a stored file for the learner of the call.</summary>
    public static string Link(Call call, JsonNode upload) => $"{call.BaseUrl}api/upload/{upload["UploadId"]}?token={call.Token}";

    /// <summary>
    /// The uploads whose ids the upload route answered (e.g. "[7]"), given to the learner of the
    /// call: kept without a learner or already his.
    /// </summary>
    public static List<JsonObject> Claim(Call call, string? answer)
    {
        var ids = JsonNode.Parse(string.IsNullOrEmpty(answer) ? "[]" : answer) as JsonArray ?? new JsonArray();
        var uploads = call.Data.Items("Uploads")
            .Where(u => ids.Any(id => (int?)id == (int?)u["UploadId"]) && ((int?)u["Studid"] is null || (int?)u["Studid"] == call.Studid))
            .ToList();
        uploads.ForEach(u => u["Studid"] = call.Studid);
        return uploads;
    }

    /// <summary>
    /// A profile picture (api/upload/profilbild/save, sent without a token): kept in the list
    /// "Profilbilder"; the answer is the path it is then served under, which the profile saves.
    /// A file that is not an image: 415.
    /// </summary>
    public static async Task<IResult> SaveProfilbild(HttpContext context, Store store)
    {
        var file = (await context.Request.ReadFormAsync()).Files.FirstOrDefault();
        if (file is null || !file.ContentType.StartsWith("image/")) return Results.StatusCode(StatusCodes.Status415UnsupportedMediaType);
        var bytes = (await Read([file]))[0].Bytes;
        return store.Write(data =>
        {
            var id = data.NextId("Profilbilder", "ProfilbildId");
            data.List("Profilbilder").Add(new JsonObject(Data.NodeOptions) { ["ProfilbildId"] = id, ["Dateiname"] = file.FileName, ["ContentType"] = file.ContentType, ["Inhalt"] = Convert.ToBase64String(bytes) });
            return Results.Text($"profilbild/{id}");
        });
    }

    /// <summary>GET profilbild/{id}: the picture.</summary>
    public static IResult GetProfilbild(Store store, int id) => store.Read(data =>
        data.Items("Profilbilder").FirstOrDefault(b => (int?)b["ProfilbildId"] == id) is { } bild
            ? Results.File(Convert.FromBase64String((string)bild["Inhalt"]!), (string?)bild["ContentType"])
            : Results.NotFound());

    public static bool IsProfilbild(Data data, string path) =>
        data.Items("Profilbilder").Any(b => path == $"profilbild/{b["ProfilbildId"]}");

    /// <summary>The posted files with their bytes, read before the data is locked.</summary>
    public static async Task<List<(IFormFile File, byte[] Bytes)>> Read(IEnumerable<IFormFile> files)
    {
        var read = new List<(IFormFile File, byte[] Bytes)>();
        foreach (var file in files)
        {
            using var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            read.Add((file, stream.ToArray()));
        }
        return read;
    }
}
