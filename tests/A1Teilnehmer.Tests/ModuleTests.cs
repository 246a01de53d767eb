using AngleSharp.Dom;
using Bunit;
using Bunit.Rendering;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Page = Bunit.IRenderedComponent<A1Teilnehmer.Host.Components.Routes>;

namespace A1Teilnehmer.Tests;

/// <summary>Modules: the module list, a module's page, its evaluation, final exam and unenrolment, and the study-booklet evaluation.</summary>
public class ModuleTests() : CampusTestContext("module.json")
{
    /// <summary>Loads go through the layout, the page and the stand-in, which on a busy machine takes longer than bunit's default second.</summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private const string Kostenrechnung = "00000000-0000-0000-0000-0000000000a1";

    [Fact]
    public async Task TheModuleListShowsTheCoursesModulesAndARowOpensTheModulesTabs()
    {
        await SignIn("anna");
        var page = Open("/module");

        page.WaitForAssertion(() => Assert.Contains("Σ 25", page.Markup), Wait);
        Assert.Contains("Ø 2,3", page.Markup);
        Do(() => Row(page, "Kostenrechnung").Click());

        page.WaitForAssertion(() => Assert.Contains("BWL-110 Kostenrechnung", page.Markup), Wait);
        page.WaitForAssertion(() => Assert.Contains("Grundlagen der Kostenrechnung", page.Markup), Wait);
        Assert.Contains("Abschlussprüfung", page.Find(".k-tabstrip-items").TextContent);
    }

    [Fact]
    public async Task ACreditedModuleStaysLockedAndAnUnknownModuleShowsTheErrorDialog()
    {
        await SignIn("anna");
        var page = Open("/module");
        page.WaitForAssertion(() => Row(page, "Mathematik"), Wait);
        Do(() => Row(page, "Mathematik").Click());
        page.WaitForAssertion(() => Assert.Contains("Dieses Modul wurde Dir angerechnet.", page.Markup), Wait);
        Assert.Empty(page.FindAll(".k-tabstrip"));

        page = Open("/module/00000000-0000-0000-0000-0000000000ff");
        page.WaitForAssertion(() => Assert.Contains("Fehler bei der Ermittlung der Moduldetails.", page.Find(".k-dialog").TextContent), Wait);
    }

    [Fact]
    public async Task TheModuleEvaluationWizardSavesAndTheModuleThenShowsAsEvaluated()
    {
        await SignIn("anna");
        var page = Open("/module");
        page.WaitForElement("i[title='Ausstehende Modulevaluation']", Wait);
        Do(() => page.Find("i[title='Ausstehende Modulevaluation']").Closest("button")!.Click());

        page.WaitForAssertion(() => Assert.Contains("Würdest Du das Modul weiterempfehlen?", page.Markup), Wait);
        Do(() => page.Find(".k-wizard input[type=radio]").Change(true));
        Do(() => page.FindAll(".k-wizard button").Single(b => b.TextContent == "Fertig").Click());

        page.WaitForAssertion(() => Assert.Contains(ApiData("ModulEvaluationen"), e => (Guid?)e["ModulId"] == Guid.Parse("00000000-0000-0000-0000-000000000001")), Wait);
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("i[title='Modulevaluation wurde ausgeführt']")), Wait);
    }

    [Fact]
    public async Task TheFinalExamIsBookedOnlyOnce()
    {
        await SignIn("anna");
        var page = Open($"/module/{Kostenrechnung}");

        page.WaitForElement("#pruefungsseminar", Wait);
        Do(() => page.Find("#pruefungsseminar").Click());
        page.WaitForElement("li[role=option]", Wait);
        Do(() => page.Find("li[role=option]").Click());
        Do(() => page.Find("button[title='Zur Prüfung anmelden']").Click());

        page.WaitForAssertion(() => Assert.Contains("Du hast Dich erfolgreich zur Prüfung angemeldet.", page.Find(".k-dialog").TextContent), Wait);
        Assert.Contains(ApiData("PruefungsAnmeldungen"), b => (int?)b["SeminarEinheitId"] == 61);
        Do(() => page.Find(".k-dialog button").Click());
        page.WaitForAssertion(() => Assert.Contains("Eine Prüfungsanmeldung liegt bereits vor.", page.Markup), Wait);
        Assert.True(page.Find("button[title='Zur Prüfung anmelden']").HasAttribute("disabled"));
    }

    [Fact]
    public async Task UnenrollingFromABookableModuleRemovesItAndReturnsToTheList()
    {
        await SignIn("anna");
        var page = Open("/module/00000000-0000-0000-0000-0000000000a3");

        page.WaitForElement("#btnAbmeldenModul", Wait);
        Do(() => page.Find("#btnAbmeldenModul").Click());

        page.WaitForAssertion(() => Assert.Contains("Erfolgreich vom Modul \"Digitales Marketing\" abgemeldet.", page.Find(".k-dialog").TextContent), Wait);
        Assert.DoesNotContain(ApiData("TeilnehmerModule"), m => (string?)m["TeilnehmerModulId"] == "00000000-0000-0000-0000-0000000000a3");
        Do(() => page.Find(".k-dialog button").Click());
        page.WaitForAssertion(() => Assert.EndsWith("/module", Services.GetRequiredService<NavigationManager>().Uri), Wait);
    }

    [Fact]
    public async Task PlayingAndPausingALectureIsTrackedAndItsPositionStored()
    {
        await SignIn("anna");
        var page = Open($"/module/{Kostenrechnung}");

        page.WaitForElement(".videoliste video", Wait);
        Do(() => page.Find(".videoliste video").TriggerEvent("onplay", EventArgs.Empty));
        Do(() => page.Find(".videoliste video").TriggerEvent("onpause", EventArgs.Empty));

        // Both calls are sent without waiting and without a render after them, so the data is polled.
        await Eventually(() => Assert.Contains(ApiData("ModulDokumentPositionen"), p => (int?)p["ModulDokumentId"] == 1 && (int?)p["Studid"] == 1));
        await Eventually(() => Assert.Contains(ApiData("OCTracking"), t => (int?)t["modulDokument"]?["modulDokumentId"] == 1));
    }

    [Fact]
    public async Task TheStudyBookletEvaluationPageLoadsAndSaves()
    {
        await SignIn("anna");
        var page = Open("/evaluation/studienheft/KLR-01");

        page.WaitForAssertion(() => Assert.Contains("Evaluation Studienheft \"Grundlagen der Kostenrechnung\"", page.Markup), Wait);
        Do(() => page.FindAll(".evaluation input[type=radio]")[1].Change(true));
        Do(() => page.Find(".evaluation button").Click());

        page.WaitForAssertion(() => Assert.Contains(ApiData("StudienheftEvaluationen"), e => (string?)e["Druckvorstufe"] == "KLR-01" && (int?)e["Antworten"]?[0]?["bewertung"] == 2), Wait);
    }

    [Theory]
    [InlineData("KLR-02", "Du hast dieses Studienheft bereits bewertet.")]
    [InlineData("XYZ-99", "Der angegebene Link ist ungültig")]
    public async Task AStudyBookletRatedBeforeOrAnUnknownLinkGetsItsMessage(string druckvorstufe, string message)
    {
        await SignIn("anna");
        var page = Open($"/evaluation/studienheft/{druckvorstufe}");

        page.WaitForAssertion(() => Assert.Contains(message, page.Markup), Wait);
        Assert.Empty(page.FindAll(".evaluation"));
    }

    private static IElement Row(Page page, string titel) => Assert.Single(page.FindAll("tr.k-master-row"), r => r.TextContent.Contains(titel));

    private static async Task Eventually(Action assertion)
    {
        var until = DateTime.Now + Wait;
        while (true)
        {
            try
            {
                assertion();
                return;
            }
            catch (Exception) when (DateTime.Now < until)
            {
                await Task.Delay(100);
            }
        }
    }

    /// <summary>
    /// Runs a user action again when the layout's own loads re-rendered the element in between: the
    /// event then never reached the page, so repeating it is safe.
    /// </summary>
    private static void Do(Action action)
    {
        for (var attempt = 1; ; attempt++)
        {
            try
            {
                action();
                return;
            }
            catch (UnknownEventHandlerIdException) when (attempt < 10)
            {
                Thread.Sleep(50);
            }
        }
    }
}
