/*
 * Tests the module pages against the module.json data: the module list with its totals, a module's
 * tabs, the locked page for a credited module, and the error for an unknown module. It also covers
 * the evaluation wizard, booking the final exam, leaving a module, lecture playback tracking, and
 * the study-booklet evaluation. Each action goes through Act, and each result is checked in the
 * rendered markup or, through Eventually, in the API's lists.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Page = Bunit.IRenderedComponent<A1Teilnehmer.Host.Components.Routes>;

namespace A1Teilnehmer.Tests;

/// <summary>Modules: the module list, a module's page, its evaluation, final exam and unenrolment, and the study-booklet evaluation.</summary>
public class ModuleTests() : CampusTestContext("module.json")
{
    /// <summary>
    /// The module id that the exam and lecture tests open directly by address.
    /// </summary>
    private const string Kostenrechnung = "00000000-0000-0000-0000-0000000000a1";

    [Fact]
    public async Task TheModuleListShowsTheCoursesModulesAndARowOpensTheModulesTabs()
    {
        await SignIn("anna");
        var page = Open("/module");

        // Waits for the list to load before checking its totals.
        page.WaitForAssertion(() => Assert.Contains("Σ 25", page.Markup));
        // The comma as decimal mark comes from the de-DE culture the test context sets.
        Assert.Contains("Ø 2,3", page.Markup);
        // Row is called inside Act, so a grid that has not rendered yet is retried rather than
        // failing.
        Act(() => Row(page, "Kostenrechnung").Click());

        page.WaitForAssertion(() => Assert.Contains("BWL-110 Kostenrechnung", page.Markup));
        // The title and the content load separately, so each one is waited for.
        page.WaitForAssertion(() => Assert.Contains("Grundlagen der Kostenrechnung", page.Markup));
        Assert.Contains("Abschlussprüfung", page.Find(".k-tabstrip-items").TextContent);
    }

    [Fact]
    public async Task ACreditedModuleStaysLockedAndAnUnknownModuleShowsTheErrorDialog()
    {
        await SignIn("anna");
        var page = Open("/module");
        Act(() => Row(page, "Mathematik").Click());
        page.WaitForAssertion(() => Assert.Contains("Dieses Modul wurde Dir angerechnet.", page.Markup));
        // A credited module shows no tabs at all.
        Assert.Empty(page.FindAll(".k-tabstrip"));

        page = Open("/module/00000000-0000-0000-0000-0000000000ff");
        // An id that matches no module ends in the page's error dialog, not an empty page.
        page.WaitForAssertion(() => Assert.Contains("Fehler bei der Ermittlung der Moduldetails.", page.Find(".k-dialog").TextContent));
    }

    [Fact]
    public async Task TheModuleEvaluationWizardSavesAndTheModuleThenShowsAsEvaluated()
    {
        await SignIn("anna");
        var page = Open("/module");
        // The pending-evaluation icon sits inside a button, and Closest finds that button to
        // click.
        Act(() => page.Find("i[title='Ausstehende Modulevaluation']").Closest("button")!.Click());

        page.WaitForAssertion(() => Assert.Contains("Würdest Du das Modul weiterempfehlen?", page.Markup));
        Act(() => page.Find(".k-wizard input[type=radio]").Change(true));
        // Finishing the wizard is what saves the evaluation.
        Act(() => page.FindAll(".k-wizard button").Single(b => b.TextContent == "Fertig").Click());

        await Eventually(() => Assert.Contains(ApiData("ModulEvaluationen"), e => (Guid?)e["ModulId"] == Guid.Parse("00000000-0000-0000-0000-000000000001")));
        // After saving, the list's icon changes to the evaluated one.
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("i[title='Modulevaluation wurde ausgeführt']")));
    }

    [Fact]
    public async Task TheFinalExamIsBookedOnlyOnce()
    {
        await SignIn("anna");
        var page = Open($"/module/{Kostenrechnung}");

        Act(() => page.Find("#pruefungsseminar").Click());
        Act(() => page.Find("li[role=option]").Click());
        // Picks the first seminar offered, then books it.
        Act(() => page.Find("button[title='Zur Prüfung anmelden']").Click());

        page.WaitForAssertion(() => Assert.Contains("Du hast Dich erfolgreich zur Prüfung angemeldet.", page.Find(".k-dialog").TextContent));
        // The test data makes this the unit id expected for the seminar chosen above.
        await Eventually(() => Assert.Contains(ApiData("PruefungsAnmeldungen"), b => (int?)b["SeminarEinheitId"] == 61));
        Act(() => page.Find(".k-dialog button").Click());
        // Once the dialog is closed, the page says a booking exists.
        page.WaitForAssertion(() => Assert.Contains("Eine Prüfungsanmeldung liegt bereits vor.", page.Markup));
        // The booking button is disabled, so the exam cannot be booked a second time.
        Assert.True(page.Find("button[title='Zur Prüfung anmelden']").HasAttribute("disabled"));
    }

    [Fact]
    public async Task UnenrollingFromABookableModuleRemovesItAndReturnsToTheList()
    {
        await SignIn("anna");
        var page = Open("/module/00000000-0000-0000-0000-0000000000a3");

        Act(() => page.Find("#btnAbmeldenModul").Click());

        page.WaitForAssertion(() => Assert.Contains("Erfolgreich vom Modul \"Digitales Marketing\" abgemeldet.", page.Find(".k-dialog").TextContent));
        // The module's record must be gone from the API's data.
        await Eventually(() => Assert.DoesNotContain(ApiData("TeilnehmerModule"), m => (string?)m["TeilnehmerModulId"] == "00000000-0000-0000-0000-0000000000a3"));
        Act(() => page.Find(".k-dialog button").Click());
        // Closing the dialog takes the learner back to the list.
        await Eventually(() => Assert.EndsWith("/module", Services.GetRequiredService<NavigationManager>().Uri));
    }

    [Fact]
    public async Task PlayingAndPausingALectureIsTrackedAndItsPositionStored()
    {
        await SignIn("anna");
        var page = Open($"/module/{Kostenrechnung}");

        Act(() => page.Find(".videoliste video").TriggerEvent("onplay", EventArgs.Empty));
        // Playing and then pausing the video together cause a position and a tracking entry to be
        // written.
        Act(() => page.Find(".videoliste video").TriggerEvent("onpause", EventArgs.Empty));

        await Eventually(() => Assert.Contains(ApiData("ModulDokumentPositionen"), p => (int?)p["ModulDokumentId"] == 1 && (int?)p["Studid"] == 1));
        // The tracking entry nests the document id inside a modulDokument object.
        await Eventually(() => Assert.Contains(ApiData("OCTracking"), t => (int?)t["modulDokument"]?["modulDokumentId"] == 1));
    }

    [Fact]
    public async Task TheStudyBookletEvaluationPageLoadsAndSaves()
    {
        await SignIn("anna");
        var page = Open("/evaluation/studienheft/KLR-01");

        page.WaitForAssertion(() => Assert.Contains("Evaluation Studienheft \"Grundlagen der Kostenrechnung\"", page.Markup));
        // Picking the second radio button is expected to store a rating of 2 in the first answer.
        Act(() => page.FindAll(".evaluation input[type=radio]")[1].Change(true));
        Act(() => page.Find(".evaluation button").Click());

        await Eventually(() => Assert.Contains(ApiData("StudienheftEvaluationen"), e => (string?)e["Druckvorstufe"] == "KLR-01" && (int?)e["Antworten"]?[0]?["bewertung"] == 2));
    }

    [Theory]
    [InlineData("KLR-02", "Du hast dieses Studienheft bereits bewertet.")]
    [InlineData("XYZ-99", "Der angegebene Link ist ungültig")]
    public async Task AStudyBookletRatedBeforeOrAnUnknownLinkGetsItsMessage(string druckvorstufe, string message)
    {
        await SignIn("anna");
        var page = Open($"/evaluation/studienheft/{druckvorstufe}");

        page.WaitForAssertion(() => Assert.Contains(message, page.Markup));
        // In both cases no evaluation form is rendered.
        Assert.Empty(page.FindAll(".evaluation"));
    }

    /// <summary>
    /// Single throws InvalidOperationException if no row, or more than one row, contains the title.
    /// </summary>
    private static IElement Row(Page page, string titel) => page.FindAll("tr.k-master-row").Single(r => r.TextContent.Contains(titel));
}
