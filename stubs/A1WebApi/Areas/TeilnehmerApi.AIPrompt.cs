// Stand-in for the institute's web API server(s): the course's AI assistant (area "teilnehmer").
// There is no language model: the answer quotes the passages of the course's documents (list
// "Dokumente", one passage a line of their text) that share the most words with the question, each
// marked [docN] for its citation N.
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>Words that say nothing about what is asked.</summary>
    private static readonly HashSet<string> Fuellwoerter = ["aber", "alle", "auch", "bitte", "dann", "dass", "deine", "deinen", "deiner", "dich", "diese", "dieser", "eine", "einem", "einen", "einer", "eines", "habe", "haben", "hast", "kann", "kannst", "keine", "mein", "meine", "mich", "möchte", "nach", "nicht", "noch", "oder", "sein", "seine", "sich", "sind", "soll", "über", "unter", "wann", "warum", "weil", "welche", "wenn", "werde", "werden", "wieder", "will", "wird", "wurde", "zwischen"];

    /// <summary>
    /// Answers from the documents of the learner's course whose search index the request names (403
    /// for an index none of his courses has): at most three passages, those sharing most words
    /// with the prompt first, each cited with its document.
    /// </summary>
    public static AzureOpenAIResponse GetOpenAIResponse(Call call)
    {
        var index = (string?)call["request"]?["searchIndexName"];
        var kurs = call.Kurse.FirstOrDefault(k => string.Equals((string?)k["SearchIndexAI"], index, StringComparison.OrdinalIgnoreCase))
            ?? throw new ApiException(HttpStatusCode.Forbidden);
        var gesucht = Woerter((string?)call["request"]?["prompt"]);
        var treffer = call.Data.Items("Dokumente").Where(d => (string?)d["KursKey"] == (string?)kurs["KursKey"] && d["Text"] is not null)
            .SelectMany(d => ((string)d["Text"]!).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(passage => (Dokument: d, Passage: passage, Gemeinsam: Woerter(passage).Count(w => gesucht.Any(g => Gleich(g, w))))))
            .Where(t => t.Gemeinsam > 0)
            .OrderByDescending(t => t.Gemeinsam)
            .Take(3)
            .ToList();
        return new AzureOpenAIResponse
        {
            Intend = "Gesucht: " + string.Join(", ", gesucht),
            Content = treffer.Count == 0
                ? "In den Unterlagen Deines Studiengangs steht dazu nichts."
                : "Dazu steht in den Unterlagen Deines Studiengangs: " + string.Join(" ", treffer.Select((t, i) => $"„{t.Passage}“ [doc{i + 1}]")),
            Citations = treffer.Select(t => new AzureChatCitationViewModel
            {
                Title = (string?)t.Dokument["Titel"],
                Content = t.Passage,
                Filepath = ((string?)t.Dokument["Art"] == "Organisation" ? "Organisationsunterlagen/" : "Arbeitsunterlagen/") + t.Dokument["Dateiname"],
                Url = Dateien.Url(call, "dokumente", (int?)t.Dokument["DokumentId"] ?? 0, (string?)t.Dokument["Dateiname"] ?? "")
            }).ToList()
        };
    }

    /// <summary>The words of a text that carry meaning: lower case, at least four letters, no filler.</summary>
    private static List<string> Woerter(string? text) =>
        Regex.Matches((text ?? "").ToLowerInvariant(), @"\p{L}{4,}").Select(m => m.Value).Where(w => !Fuellwoerter.Contains(w)).Distinct().ToList();

    /// <summary>The same word, or one the other's stem (at least five letters), e.g. "klausur" and "klausuren".</summary>
    private static bool Gleich(string a, string b) =>
        a == b || (Math.Min(a.Length, b.Length) >= 5 && (a.StartsWith(b) || b.StartsWith(a)));
}
