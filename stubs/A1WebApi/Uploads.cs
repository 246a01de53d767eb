// Stand-in for the institute's web API server(s): the upload route (multipart posts of the campus's upload fields).
using System.Text.Json.Nodes;

namespace A1WebApi;

public static class Uploads
{
    /// <summary>
    /// Keeps each posted file (name, type, bytes) in the list "Uploads" with the learner, the
    /// course and the other form fields that came with it, and answers with the new ids.
    /// </summary>
    public static async Task<IResult> Save(HttpContext context, Store store)
    {
        var form = await context.Request.ReadFormAsync();
        var token = context.Request.Headers.Authorization.ToString().Replace("Bearer ", "");
        var files = new List<(IFormFile File, byte[] Bytes)>();
        foreach (var file in form.Files)
        {
            using var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            files.Add((file, stream.ToArray()));
        }
        return store.Write(data =>
        {
            var learner = data.LearnerByToken(token);
            if (learner is null) return Results.Unauthorized();
            var ids = new JsonArray();
            foreach (var (file, bytes) in files)
            {
                var upload = new JsonObject(Data.NodeOptions)
                {
                    ["UploadId"] = data.NextId("Uploads", "UploadId"),
                    ["Studid"] = (int)learner["Studid"]!,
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
    /// A profile picture (api/upload/profilbild/save, sent without a token): kept in the list
    /// "Profilbilder"; the answer is the path it is then served under, which the profile saves.
    /// A file that is not an image: 415.
    /// </summary>
    public static async Task<IResult> SaveProfilbild(HttpContext context, Store store)
    {
        var file = (await context.Request.ReadFormAsync()).Files.FirstOrDefault();
        if (file is null || !file.ContentType.StartsWith("image/")) return Results.StatusCode(StatusCodes.Status415UnsupportedMediaType);
        using var stream = new MemoryStream();
        await file.CopyToAsync(stream);
        return store.Write(data =>
        {
            var id = data.NextId("Profilbilder", "ProfilbildId");
            data.List("Profilbilder").Add(new JsonObject(Data.NodeOptions) { ["ProfilbildId"] = id, ["Dateiname"] = file.FileName, ["ContentType"] = file.ContentType, ["Inhalt"] = Convert.ToBase64String(stream.ToArray()) });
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
}
