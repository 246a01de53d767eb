// Stand-in for the institute's web API server(s): the files of the enrolment centre's student
// files: uploads for a prerequisite (api/teilnehmer/studentakte/upload|remove/{id}) and the
// files handed out under material/{key}/{name} (see TeilnehmerApi.Anmeldecenter.cs).
using System.Text.Json.Nodes;

namespace A1WebApi;

public static class AktenDateien
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/teilnehmer/studentakte/upload/{id:int}", (int id, HttpRequest request) => Upload(request, store, id));
        app.MapPost("api/teilnehmer/studentakte/remove/{id:int}", (int id, HttpRequest request) => Remove(request, store, id));
        app.MapGet("material/{key}/{name}", (string key, string name) => Get(store, key));
    }

    /// <summary>Keeps each posted file with the applicant's prerequisite; another's or an unknown one: 404.</summary>
    private static async Task<IResult> Upload(HttpRequest request, Store store, int id)
    {
        var files = await Uploads.Read((await request.ReadFormAsync()).Files);
        return store.Write(data =>
        {
            var fehler = Pruefen(data, request, id);
            if (fehler is not null) return fehler;
            foreach (var (file, bytes) in files)
            {
                data.List("AktenUploads").Add(new JsonObject(Data.NodeOptions)
                {
                    ["UploadId"] = data.NextId("AktenUploads", "UploadId"),
                    ["StudentVoraussetzungId"] = id,
                    ["FileName"] = file.FileName,
                    ["ContentType"] = file.ContentType,
                    ["UploadDatum"] = DateTime.Now,
                    ["Inhalt"] = Convert.ToBase64String(bytes)
                });
            }
            return Results.Ok();
        });
    }

    /// <summary>Removes the applicant's file of that name (form field "files") from the prerequisite.</summary>
    private static async Task<IResult> Remove(HttpRequest request, Store store, int id)
    {
        var name = (await request.ReadFormAsync())["files"].ToString();
        return store.Write(data =>
        {
            var fehler = Pruefen(data, request, id);
            if (fehler is not null) return fehler;
            var upload = data.Items("AktenUploads").LastOrDefault(u => (int?)u["StudentVoraussetzungId"] == id && (string?)u["FileName"] == name);
            if (upload is null) return Results.NotFound();
            data.List("AktenUploads").Remove(upload);
            return Results.Ok();
        });
    }

    private static IResult? Pruefen(Data data, HttpRequest request, int id)
    {
        var learner = data.LearnerByToken(Api.Token(request));
        if (learner is null) return Results.Unauthorized();
        var akten = data.Items("StudentAkten").Where(a => (int?)a["Studid"] == (int?)learner["Studid"]).Select(a => (int?)a["StudentAkteId"]).ToHashSet();
        var eintrag = data.Items("StudentVoraussetzungen").FirstOrDefault(e => (int?)e["StudentVoraussetzungId"] == id && akten.Contains((int?)e["StudentAkteId"]));
        return eintrag is null ? Results.NotFound() : null;
    }

    /// <summary>The uploaded file or contract handed out under this key.</summary>
    private static IResult Get(Store store, string key) => store.Read(data =>
    {
        var item = data.Items("AktenUploads").Concat(data.Items("Vertraege")).FirstOrDefault(i => (string?)i["Freigabe"] == key);
        return item is null ? Results.NotFound() : Results.File(Bytes(item), (string?)item["ContentType"] ?? "application/pdf");
    });

    /// <summary>The bytes uploaded, or else a PDF of the item's name and text.</summary>
    public static byte[] Bytes(JsonObject item) =>
        item["Inhalt"] is { } inhalt
            ? Convert.FromBase64String((string)inhalt!)
            : Pdf.File((string?)item["FileName"] ?? "dokument.pdf", (string?)item["Name"] ?? "", "", (string?)item["Text"] ?? "");
}
