// Stand-in for the institute's online editor (its own server there, a route of the API stand-in
// here), as the enrolment centre opens it in a frame to sign a contract:
// editor/vertrag/{uploadId}?authkey={token}. The page shows the contract of the token's learner
// with one button; its post records the learner's signature and presses the campus's hidden
// helperBtn in the framing page (the host serves editor/... as its own, so the frame may).
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi;

public static class Editor
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("editor/vertrag/{uploadId:int}", (int uploadId, string? authkey) => store.Read(data => Vertrag(data, uploadId, authkey, false)));
        app.MapPost("editor/vertrag/{uploadId:int}", (int uploadId, string? authkey) => store.Write(data => Vertrag(data, uploadId, authkey, true)));
    }

    /// <summary>The contract with its sign button, or once signed the press of helperBtn; an unknown token or another's contract: 403.</summary>
    private static IResult Vertrag(Data data, int uploadId, string? authkey, bool signieren)
    {
        var learner = data.LearnerByToken(authkey ?? "");
        var vertrag = learner is null ? null : Areas.TeilnehmerApi.Vertrag(data, (int)learner["Studid"]!, uploadId);
        if (vertrag is null)
        {
            return Results.Content("<p>Dieser Vertrag kann mit diesem Schlüssel nicht geöffnet werden.</p>", "text/html; charset=utf-8", statusCode: 403);
        }
        if (signieren)
        {
            foreach (var unterschrift in vertrag["Unterschriften"]?.AsArray().OfType<JsonObject>().Where(u => (bool?)u["IsAuszubildener"] == true) ?? [])
            {
                unterschrift["IsSignComplete"] = true;
            }
            return Results.Content("<p>Der Vertrag ist unterschrieben.</p><script>window.parent.document.getElementById('helperBtn')?.click()</script>", "text/html; charset=utf-8");
        }
        string Text(string feld) => WebUtility.HtmlEncode((string?)vertrag[feld] ?? "");
        return Results.Content($"<h3>{Text("Name")}</h3><p>{Text("Beschreibung")}</p><p>{Text("Text")}</p><form method=\"post\"><button>Unterschreiben</button></form>", "text/html; charset=utf-8");
    }
}
