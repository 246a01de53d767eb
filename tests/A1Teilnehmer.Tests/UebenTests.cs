/*
 * Walks the practice area for a signed-in learner with ueben.json: a mode card, then an exam card,
 * then piles of questions, a quiz or past results. Card finds a card by its exact title, and Badge
 * reads the number on a card's badge, returning null while the card is missing so that waits keep
 * retrying. Practice answers are checked in the UebungsHistorie records and quiz results in
 * QuizHistorie, and the piles' counts follow that stored history.
 */
using A1TeilnehmerLibrary.Classes;
using AngleSharp.Dom;
using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Practice: catalogues of the learner's exams, practice mode, quiz and results.</summary>
public class UebenTests() : CampusTestContext("ueben.json")
{
    [Fact]
    public async Task APractisedQuestionIsStoredInTheHistoryAndThenCountsAsWrong()
    {
        await SignIn("anna");
        var page = Open("/ueben");
        Act(() => Card(page, "Üben").Click());
        Act(() => Card(page, "Management").Click());

        // The exam has one catalogue, so practice mode opens at once; question 1012 was answered before.
        page.WaitForAssertion(() => Assert.Equal("1", Badge(page, "Unbeantwortet")));
        Assert.Equal("0", Badge(page, "Falsch beantwortet"));
        Assert.Equal("2", Badge(page, "Alle Fragen"));

        Act(() => Card(page, "Unbeantwortet").Click());
        // Ticking answer 10112 and showing the solution stores the question in the history with
        // that answer checked.
        Act(() => page.Find("input[id='10112']").Change(true));
        Act(() => page.Find("button[title='Lösung anzeigen']").Click());

        page.WaitForAssertion(() => Assert.Contains("Zur nächsten Frage", page.Markup));
        await Eventually(() => Assert.Contains(Assert.Single(ApiData("UebungsHistorie"), h => (int?)h["FrageId"] == 1011)["Antworten"]!.AsArray(),
            a => (int?)a!["AntwortId"] == 10112 && (bool?)a["IsChecked"] == true));

        // Closing the question returns to the piles, where it now counts in the wrong pile and no
        // longer as unanswered.
        Act(() => page.Find(".closable-header-close").Click());
        page.WaitForAssertion(() => Assert.Equal("1", Badge(page, "Falsch beantwortet")));
        Assert.Equal("0", Badge(page, "Unbeantwortet"));
    }

    [Fact]
    public async Task AWrongQuestionAnsweredRightLeavesTheWrongPile()
    {
        await SignIn("anna");
        var page = Open("/ueben");
        Act(() => Card(page, "Üben").Click());
        Act(() => Card(page, "Management").Click());
        // A wrong answer first puts the question on the wrong pile; answering it again with 10111
        // takes it off, and the history keeps one entry whose first answer is checked.
        Practise(page, "Unbeantwortet", "10112");
        page.WaitForAssertion(() => Assert.Equal("1", Badge(page, "Falsch beantwortet")));

        Practise(page, "Falsch beantwortet", "10111");

        page.WaitForAssertion(() => Assert.Equal("0", Badge(page, "Falsch beantwortet")));
        await Eventually(() => Assert.True((bool?)Assert.Single(ApiData("UebungsHistorie"), h => (int?)h["FrageId"] == 1011)["Antworten"]![0]!["IsChecked"]));
    }

    [Fact]
    public async Task ResettingThePracticeQuestionsClearsTheHistory()
    {
        await SignIn("anna");
        var page = Open("/ueben");
        Act(() => Card(page, "Üben").Click());
        Act(() => Card(page, "Management").Click());

        // Resetting returns both questions, including the one with an earlier history entry, to
        // unanswered and empties the stored history.
        Act(() => page.Find("button[title='Übungsfragen zurücksetzen']").Click());

        page.WaitForAssertion(() => Assert.Equal("2", Badge(page, "Unbeantwortet")));
        await Eventually(() => Assert.Empty(ApiData("UebungsHistorie")));
    }

    [Fact]
    public async Task TheQuizIsScoredByTheExamsSchemaAndItsResultStored()
    {
        await SignIn("anna");
        var page = Open("/ueben");
        Act(() => Card(page, "Quiz").Click());
        Act(() => Card(page, "Marketing").Click());

        // Schema 1 scores each answer: Price ticked, Place missed, People left out gives 2 of 3.
        Act(() => page.Find("input[id='10211']").Change(true));
        Act(() => page.Find("button[title='Zum Ergebnis']").Click());

        // The score of 2 of 3 shows with its grade, and the quiz is stored for exam 2 with its
        // points.
        page.WaitForAssertion(() => Assert.Contains("(2/3)", page.Markup));
        Assert.Contains("Note 3+ (Leistung: \"befriedigend\")", page.Find(".container").TextContent);
        await Eventually(() => Assert.Contains(ApiData("QuizHistorie"), q => (int?)q["PruefungId"] == 2 && (int?)q["QuizPunkte"] == 9));
    }

    [Fact]
    public async Task ResultsShowPastQuizzesAndResettingThemClearsTheResults()
    {
        await SignIn("anna");
        var page = Open("/ueben");
        Act(() => Card(page, "Meine Ergebnisse").Click());
        Act(() => Card(page, "Marketing").Click());

        page.WaitForAssertion(() => Assert.Contains("Note 2 (Leistung: \"gut\")", page.Markup));
        // Resetting the results removes the stored quiz history, so the page falls back to the
        // message for a quiz not yet taken.
        Act(() => page.FindAll("div[role=button]").Single(b => b.TextContent.Contains("Ergebnisse zurücksetzen")).Click());

        page.WaitForAssertion(() => Assert.Contains("Du hast diesen Quiz noch nicht absolviert", page.Markup));
        await Eventually(() => Assert.Empty(ApiData("QuizHistorie")));
    }

    [Theory]
    [InlineData("Ernährung", "In dieser Kategorie sind derzeit keine Kataloge hinterlegt.")]
    [InlineData("Trainingslehre", "Fehler bei der Ermittlung der Pruefungskataloge.")]
    public async Task AnExamWithoutCataloguesOrAMissingCatalogueGetsTheCodesMessage(string pruefung, string meldung)
    {
        // Under course K2 one exam has no catalogues and the other a missing catalogue, and each
        // gets its own message.
        await SignIn("anna");
        await Storage.SetItemAsStringAsync(LayoutBasePage.KursKeyStorageKey, "K2");
        var page = Open("/ueben");
        Act(() => Card(page, "Üben").Click());
        Act(() => Card(page, pruefung).Click());

        page.WaitForAssertion(() => Assert.Contains(meldung, page.Markup));
    }

    /// <summary>Answers the one question of a pile with the answer ticked, shows the solution and goes back to the piles.</summary>
    private void Practise(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string stapel, string antwort)
    {
        Act(() => Card(page, stapel).Click());
        Act(() => page.Find($"input[id='{antwort}']").Change(true));
        Act(() => page.Find("button[title='Lösung anzeigen']").Click());
        page.WaitForAssertion(() => Assert.Contains("Zur nächsten Frage", page.Markup));
        Act(() => page.Find(".closable-header-close").Click());
    }

    private static IElement Card(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string titel) =>
        page.FindAll(".quiz-katalog-card").Single(c => c.GetAttribute("title") == titel);

    private static string? Badge(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string titel) =>
        page.FindAll(".quiz-katalog-card").SingleOrDefault(c => c.GetAttribute("title") == titel)?.QuerySelector(".badge")?.TextContent.Trim();
}
