using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Enrolment centre: admission route, prerequisites with their state, contracts, the applicant kept on the page.</summary>
public class AnmeldecenterTests() : CampusTestContext("anmeldecenter.json")
{
    /// <summary>Each step waits for the stand-in's answer, which a busy machine may give late.</summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    private static void Choose(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, int dropDown, string text)
    {
        page.FindAll(".k-dropdownlist button")[dropDown].Click();
        page.FindAll("li").First(li => li.TextContent.Trim() == text).Click();
    }

    [Fact]
    public async Task AnApplicantChoosesHisAdmissionRouteAndGetsItsPrerequisites()
    {
        await SignIn("david");
        var page = Open("/anmeldecenter");
        page.WaitForAssertion(() => Assert.Contains("Bitte wähle zunächst Deinen Zulassungsweg", page.Markup), Wait);

        Choose(page, 0, "Hochschulreife");
        Choose(page, 1, "Nein");
        page.FindAll("button").First(b => b.TextContent.Contains("Weiter zum nächsten Anmeldeschritt")).Click();

        page.WaitForAssertion(() => Assert.Contains("Studiengang: BWL", page.Markup), Wait);
        var akte = ApiData("StudentAkten").Single(a => (int)a["StudentAkteId"]! == 1);
        Assert.Equal((1, false), ((int)akte["ZulassungswegId"]!, (bool)akte["ImmatrikulationAndereHS"]!));
        Assert.Contains(ApiData("StudentVoraussetzungen"), v => (int)v["StudentAkteId"]! == 1 && (int)v["VoraussetzungId"]! == 3);
    }

    [Fact]
    public async Task ThePrerequisitesTableShowsTheStateOfEachDocument()
    {
        await SignIn("eva");
        var page = Open("/anmeldecenter");
        page.WaitForAssertion(() => Assert.Equal(5, page.FindAll("tbody tr").Count), Wait);

        string Status(string name) => page.FindAll("tbody tr").Single(r => r.TextContent.Contains(name)).Children.Last().TextContent.Trim();
        Assert.Contains("Geprüft", Status("Personalausweis"));
        Assert.Contains("In Prüfung", Status("Lebenslauf"));
        Assert.Contains("Hochladen", Status("Zeugnis"));
        Assert.Contains("Vertrag unterschreiben", Status("Ausbildungsvertrag"));
        Assert.Contains("Der Vertragspartner hat noch nicht unterschrieben.", Status("Praktikumsvertrag"));
    }

    [Fact]
    public async Task ACompletedContractOpensItsDocumentAndAMissingDocumentShowsTheErrorDialog()
    {
        await SignIn("eva");
        var page = Open("/anmeldecenter");
        page.WaitForAssertion(() => page.FindAll("button").First(b => b.TextContent.Contains("Voraussetzungen verwalten")).Click(), Wait);
        page.WaitForAssertion(() => page.FindAll("button").First(b => b.TextContent.Contains("Verträge")).Click(), Wait);

        page.WaitForAssertion(() => page.FindAll("span").First(s => s.TextContent.Contains("Download studienvertrag.pdf")).Click(), Wait);
        page.WaitForAssertion(() => Assert.Contains(JSInterop.Invocations, i => i.Identifier == "open" && ((string)i.Arguments[0]!).StartsWith("material/") && ((string)i.Arguments[0]!).EndsWith("/studienvertrag.pdf")), Wait);

        page.WaitForAssertion(() => page.FindAll("span").First(s => s.TextContent.Contains("Download alt.pdf")).Click(), Wait);
        page.WaitForAssertion(() => Assert.Contains("Fehler bei der Verbindung zum Datendienst", page.Markup), Wait);
    }

    [Fact]
    public async Task OnlyAnApplicantWithNothingButOpenFilesIsKeptOnThePage()
    {
        await SignIn("david");
        var page = Open("/anmeldecenter");
        page.WaitForAssertion(() => Assert.Contains("Willkommen im Anmeldecenter", page.Markup), Wait);
        var navigation = Services.GetRequiredService<NavigationManager>();

        navigation.NavigateTo("/hilfe");
        Assert.EndsWith("/anmeldecenter", navigation.Uri);

        await DisposeComponentsAsync();
        await SignIn("anna");
        page = Open("/anmeldecenter");
        page.WaitForAssertion(() => Assert.Equal(navigation.BaseUri, navigation.Uri), Wait);
    }
}
