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
}
