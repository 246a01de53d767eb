// Stand-in for the institute's web API server(s): the question libraries (area "library") of the
// practice area: the exams of the learner's course and their question catalogues.
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class LibraryApi
{
    /// <summary>The exams of the learner's course, each with its catalogues' titles and how many questions a quiz draws of each.</summary>
    public static JsonArray GetTeilnehmerPruefungen(Call call)
    {
        return new JsonArray(call.OfKurs("Pruefungen").Select(p =>
        {
            var libraries = p["Libraries"]!.AsArray().OfType<JsonObject>().Select(l => (JsonNode)new JsonObject(Data.NodeOptions)
            {
                ["LibraryId"] = l["LibraryId"]?.DeepClone(),
                ["Titel"] = call.Data.Items("Libraries").FirstOrDefault(b => (int?)b["LibraryId"] == (int?)l["LibraryId"])?["Titel"]?.DeepClone(),
                ["CountFragen"] = l["CountFragen"]?.DeepClone()
            }).ToArray();
            return (JsonNode)new JsonObject(Data.NodeOptions)
            {
                ["PruefungsId"] = p["PruefungsId"]?.DeepClone(),
                ["Titel"] = p["Titel"]?.DeepClone(),
                ["IsModulpruefung"] = (bool?)p["IsModulpruefung"] ?? false,
                ["Libraries"] = new JsonArray(libraries),
                ["CountLibraries"] = libraries.Length
            };
        }).ToArray());
    }

    public static JsonObject GetLibrary(Call call) => Library(call, (int)call["libraryId"]!);

    public static JsonArray GetLibraries(Call call) =>
        new(call["libraryIds"]!.AsArray().Select(id => (JsonNode)Library(call, (int)id!)).ToArray());

    /// <summary>
    /// A catalogue of an exam of one of the learner's courses, its questions and answers carrying
    /// the ids they belong to; an unknown catalogue 404, another course's 403.
    /// </summary>
    internal static JsonObject Library(Call call, int libraryId)
    {
        var library = call.Data.Items("Libraries").FirstOrDefault(l => (int?)l["LibraryId"] == libraryId)
            ?? throw new ApiException(HttpStatusCode.NotFound);
        var kurse = call.Kurse.Select(k => (string?)k["KursKey"]).ToHashSet();
        if (!call.Data.Items("Pruefungen").Any(p => kurse.Contains((string?)p["KursKey"]) && p["Libraries"]!.AsArray().Any(l => (int?)l!["LibraryId"] == libraryId)))
        {
            throw new ApiException(HttpStatusCode.Forbidden);
        }

        var kopie = (JsonObject)library.DeepClone();
        foreach (var frage in kopie["Fragen"]!.AsArray().OfType<JsonObject>())
        {
            frage["LibraryId"] = libraryId;
            foreach (var antwort in frage["Antworten"]!.AsArray().OfType<JsonObject>())
            {
                antwort["FrageId"] = frage["FrageId"]?.DeepClone();
            }
        }
        return kopie;
    }
}
