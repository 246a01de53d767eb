// Stand-in for the institute's web API server(s): the learner's practice history and quiz results
// (area "teilnehmer", practice area).
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>The learner's practised questions of a catalogue, each with the ticks he set and the right answers.</summary>
    public static JsonArray GetUebungsQuizDaten(Call call)
    {
        var (kursKey, daten) = QuizDaten(call);
        var libraryId = (int?)daten["libraryId"];
        var fragen = LibraryApi.Library(call, libraryId ?? 0)["Fragen"]!.AsArray().OfType<JsonObject>().ToList();
        return new JsonArray(call.Data.Items("UebungsHistorie")
            .Where(h => (int?)h["Studid"] == call.Studid && (string?)h["KursKey"] == kursKey && (int?)h["LibraryId"] == libraryId)
            .Select(h =>
            {
                var frage = (JsonObject)fragen.First(f => (int?)f["FrageId"] == (int?)h["FrageId"]).DeepClone();
                foreach (var antwort in frage["Antworten"]!.AsArray().OfType<JsonObject>())
                {
                    antwort["IsChecked"] = h["Antworten"]!.AsArray().Any(a => (int?)a!["AntwortId"] == (int?)antwort["AntwortId"] && (bool?)a["IsChecked"] == true);
                }
                return (JsonNode)frage;
            }).ToArray());
    }

    /// <summary>Keeps each shown question with the learner's ticks in his practice history, in place of his earlier answer to it.</summary>
    public static bool UpdateUebungsHistory(Call call)
    {
        var (kursKey, daten) = QuizDaten(call);
        var liste = call.Data.List("UebungsHistorie");
        foreach (var frage in daten["fragen"]!.AsArray().OfType<JsonObject>())
        {
            foreach (var alt in liste.OfType<JsonObject>().Where(h => (int?)h["Studid"] == call.Studid && (string?)h["KursKey"] == kursKey
                && (int?)h["LibraryId"] == (int?)frage["libraryId"] && (int?)h["FrageId"] == (int?)frage["frageId"]).ToList())
            {
                liste.Remove(alt);
            }
            liste.Add(new JsonObject(Data.NodeOptions)
            {
                ["Studid"] = call.Studid,
                ["KursKey"] = kursKey,
                ["LibraryId"] = frage["libraryId"]?.DeepClone(),
                ["FrageId"] = frage["frageId"]?.DeepClone(),
                ["Antworten"] = new JsonArray(frage["antworten"]!.AsArray().Select(a => (JsonNode)new JsonObject(Data.NodeOptions) { ["AntwortId"] = a!["antwortId"]?.DeepClone(), ["IsChecked"] = a["isChecked"]?.DeepClone() }).ToArray()),
                ["Datum"] = DateTime.Now
            });
        }
        return true;
    }

    public static bool ResetUebungsfragen(Call call)
    {
        Eigene(call, (int?)call["studid"]);
        var kursKey = call.KursKey;
        var libraryId = (int?)call["libraryId"];
        var liste = call.Data.List("UebungsHistorie");
        foreach (var eintrag in liste.OfType<JsonObject>().Where(h => (int?)h["Studid"] == call.Studid && (string?)h["KursKey"] == kursKey && (int?)h["LibraryId"] == libraryId).ToList())
        {
            liste.Remove(eintrag);
        }
        return true;
    }

    /// <summary>How the exam's quiz is scored (1 per answer, 2 per whole question, 3 per answer with deductions).</summary>
    public static JsonNode? GetBewertungsschema(Call call) => Pruefung(call, (int?)call["pruefungsId"])["BewertungsSchema"]?.DeepClone();

    /// <summary>Adds a finished quiz with its result in grade points to the learner's results.</summary>
    public static bool UpdateQuizHistory(Call call)
    {
        var (kursKey, daten) = QuizDaten(call);
        var pruefung = Pruefung(call, (int?)daten["pruefungId"]);
        call.Data.List("QuizHistorie").Add(new JsonObject(Data.NodeOptions)
        {
            ["Studid"] = call.Studid,
            ["KursKey"] = kursKey,
            ["PruefungId"] = pruefung["PruefungsId"]?.DeepClone(),
            ["QuizPunkte"] = daten["quizErgebnis"]?.DeepClone(),
            ["QuizDateTime"] = DateTime.Now,
            ["FrageIds"] = new JsonArray(daten["fragen"]!.AsArray().Select(f => f!["frageId"]?.DeepClone()).ToArray())
        });
        return true;
    }

    public static JsonArray GetQuizHistory(Call call) =>
        new(QuizErgebnisse(call).OrderBy(q => (DateTime?)q["QuizDateTime"])
            .Select(q => (JsonNode)new JsonObject(Data.NodeOptions) { ["QuizDateTime"] = q["QuizDateTime"]?.DeepClone(), ["QuizPunkte"] = q["QuizPunkte"]?.DeepClone() }).ToArray());

    public static bool ResetQuizErgebnisse(Call call)
    {
        foreach (var eintrag in QuizErgebnisse(call).ToList())
        {
            call.Data.List("QuizHistorie").Remove(eintrag);
        }
        return true;
    }

    /// <summary>The learner's results of the quiz of the exam named by the call.</summary>
    private static IEnumerable<JsonObject> QuizErgebnisse(Call call)
    {
        Eigene(call, (int?)call["studid"]);
        var pruefungsId = (int?)Pruefung(call, (int?)call["pruefungsId"])["PruefungsId"];
        return call.Mine("QuizHistorie").Where(q => (int?)q["PruefungId"] == pruefungsId);
    }

    /// <summary>The course and the object of a <c>quizDaten</c> argument, which must be the learner's own.</summary>
    private static (string KursKey, JsonObject Daten) QuizDaten(Call call)
    {
        var daten = call["quizDaten"] as JsonObject ?? throw new ApiException(HttpStatusCode.BadRequest);
        Eigene(call, (int?)daten["studid"]);
        return ((string)call.Kurs((string?)daten["kurskey"])["KursKey"]!, daten);
    }

    /// <summary>An exam of the learner's course (403 for another course's, 404 for an unknown one).</summary>
    private static JsonObject Pruefung(Call call, int? pruefungsId)
    {
        var pruefung = call.Data.Items("Pruefungen").FirstOrDefault(p => (int?)p["PruefungsId"] == pruefungsId) ?? throw new ApiException(HttpStatusCode.NotFound);
        call.Kurs((string?)pruefung["KursKey"]);
        return pruefung;
    }
}
