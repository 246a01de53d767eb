/*
 * Drives the enrolment centre end to end through the campus's Routes component: each test signs in
 * a user, opens /anmeldecenter, clicks through the rendered markup and then checks the markup, the
 * recorded JavaScript calls or the records the API holds, read through ApiData. The page fills in
 * after the test acts, so checks that depend on that wait with WaitForAssertion or Eventually
 * instead of asserting at once.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using System.Net;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Enrolment centre: admission route, prerequisites with their state, contracts, the applicant kept on the page.</summary>
public class AnmeldecenterTests() : CampusTestContext("anmeldecenter.json")
{
    /// <summary>
    /// Clicks the toggle button of the Telerik dropdown at position dropDown (counted from 0 in
    /// page order), then the first li on the whole page whose trimmed text equals text, so an
    /// earlier list item with the same text would be chosen instead.
    /// </summary>
    private void Choose(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, int dropDown, string text)
    {
        Act(() => page.FindAll(".k-dropdownlist button")[dropDown].Click());
        Act(() => page.FindAll("li").First(li => li.TextContent.Trim() == text).Click());
    }

    [Fact]
    public async Task AnApplicantChoosesHisAdmissionRouteAndGetsItsPrerequisites()
    {
        await SignIn("david");
        var page = Open("/anmeldecenter");
        page.WaitForAssertion(() => Assert.Contains("Bitte wähle zunächst Deinen Zulassungsweg", page.Markup));

        // The first dropdown is set to Hochschulreife and the second to Nein; the check below
        // expects these stored as ZulassungswegId 1 and ImmatrikulationAndereHS false.
        Choose(page, 0, "Hochschulreife");
        Choose(page, 1, "Nein");
        Act(() => page.FindAll("button").First(b => b.TextContent.Contains("Weiter zum nächsten Anmeldeschritt")).Click());

        page.WaitForAssertion(() => Assert.Contains("Studiengang: BWL", page.Markup));
        await Eventually(() =>
        {
            // Applicant file 1 must hold both choices, and a prerequisite row with VoraussetzungId
            // 3 must now exist for it.
            var akte = ApiData("StudentAkten").Single(a => (int)a["StudentAkteId"]! == 1);
            Assert.Equal((1, false), ((int)akte["ZulassungswegId"]!, (bool)akte["ImmatrikulationAndereHS"]!));
            Assert.Contains(ApiData("StudentVoraussetzungen"), v => (int)v["StudentAkteId"]! == 1 && (int)v["VoraussetzungId"]! == 3);
        });
    }

    [Fact]
    public async Task ThePrerequisitesTableShowsTheStateOfEachDocument()
    {
        await SignIn("eva");
        var page = Open("/anmeldecenter");
        // Waiting for the five rows of eva's documents makes sure the table has loaded before
        // Status reads it.
        page.WaitForAssertion(() => Assert.Equal(5, page.FindAll("tbody tr").Count));

        // Status reads the last cell of the one row that contains the name; Single throws if no
        // row or more than one row contains it.
        string Status(string name) => page.FindAll("tbody tr").Single(r => r.TextContent.Contains(name)).Children.Last().TextContent.Trim();
        Assert.Contains("Geprüft", Status("Personalausweis"));
        Assert.Contains("In Prüfung", Status("Lebenslauf"));
        Assert.Contains("Hochladen", Status("Zeugnis"));
        Assert.Contains("Vertrag unterschreiben", Status("Ausbildungsvertrag"));
        Assert.Contains("Der Vertragspartner hat noch nicht unterschrieben.", Status("Praktikumsvertrag"));
    }

    [Fact]
    public async Task OnASmallScreenEachDocumentShowsItsOwnStateUnderItsName()
    {
        await SignIn("eva");
        var page = Open("/anmeldecenter");
        page.WaitForAssertion(() => Assert.Equal(5, page.FindAll("tbody tr").Count));
        // The browser reports a phone's window to every media query.
        foreach (var query in page.FindComponents<Telerik.Blazor.Components.TelerikMediaQuery>())
        {
            // Each media query is told it matches exactly when its text contains max-width, so the
            // small-screen queries turn on and the others turn off.
            await page.InvokeAsync(() => query.Instance.OnChange.InvokeAsync(query.Instance.Media.Contains("max-width")));
        }

        // This Status reads the whole row text, because on a small screen the state is shown under
        // the name rather than in a separate last cell.
        string Status(string name) => page.FindAll("tbody tr").Single(r => r.TextContent.Contains(name)).TextContent;
        page.WaitForAssertion(() => Assert.Contains("Geprüft", Status("Personalausweis")));
        Assert.Contains("In Prüfung", Status("Lebenslauf"));
        Assert.DoesNotContain("Der Vertrag wird bearbeitet.", page.Find("tbody").TextContent);
    }

    [Fact]
    public async Task ACompletedContractOpensItsDocumentAndAMissingDocumentShowsTheErrorDialog()
    {
        await SignIn("eva");
        var page = Open("/anmeldecenter");
        Act(() => page.FindAll("button").First(b => b.TextContent.Contains("Voraussetzungen verwalten")).Click());
        Act(() => page.FindAll("button").First(b => b.TextContent.Contains("Verträge")).Click());

        Act(() => page.FindAll("span").First(s => s.TextContent.Contains("Download studienvertrag.pdf")).Click());
        // The download must end in a JavaScript call to open whose first argument starts with
        // material/ and ends with /studienvertrag.pdf.
        await Eventually(() => Assert.Contains(JSInterop.Invocations, i => i.Identifier == "open" && ((string)i.Arguments[0]!).StartsWith("material/") && ((string)i.Arguments[0]!).EndsWith("/studienvertrag.pdf")));

        Act(() => page.FindAll("span").First(s => s.TextContent.Contains("Download alt.pdf")).Click());
        // Per the test's name, alt.pdf is the missing document, so the error dialog must appear.
        page.WaitForAssertion(() => Assert.Contains("Fehler bei der Verbindung zum Datendienst", page.Markup));
    }

    [Fact]
    public async Task AContractSignedInTheOnlineEditorIsRecordedAndTheNoticeShown()
    {
        await SignIn("eva");
        var page = Open("/anmeldecenter");
        Act(() => page.FindAll("button").First(b => b.TextContent.Contains("Voraussetzungen verwalten")).Click());
        Act(() => page.FindAll("button").First(b => b.TextContent.Contains("Verträge")).Click());
        Act(() => page.FindAll("span").First(s => s.TextContent.Trim() == "Ausbildungsvertrag").Click());

        // What the editor in the frame does: its sign button posts to its own address, then it presses helperBtn.
        var editor = page.WaitForElement("iframe").GetAttribute("src")!;
        // The empty POST to the frame's address must return 200 OK before helperBtn is pressed.
        Assert.Equal(HttpStatusCode.OK, (await new HttpClient().PostAsync(editor, null)).StatusCode);
        Act(() => page.Find("#helperBtn").Click());

        page.WaitForAssertion(() => Assert.Contains("Das Dokument wurde erfolgreich signiert.", page.Markup));
        // The second signature (index 1) of the contract for upload 31 must now be marked
        // complete.
        Assert.True((bool?)ApiData("Vertraege").Single(v => (int?)v["StudentVoraussetzungenUploadId"] == 31)["Unterschriften"]![1]!["IsSignComplete"]);
    }

    [Fact]
    public async Task OnlyAnApplicantWithNothingButOpenFilesIsKeptOnThePage()
    {
        await SignIn("david");
        var page = Open("/anmeldecenter");
        page.WaitForAssertion(() => Assert.Contains("Willkommen im Anmeldecenter", page.Markup));
        var navigation = Services.GetRequiredService<NavigationManager>();

        navigation.NavigateTo("/hilfe");
        // For david, the move to /hilfe must be recorded as Prevented, and the address must stay
        // on /anmeldecenter.
        await Eventually(() => Assert.Equal(NavigationState.Prevented, ((BunitNavigationManager)navigation).History.First().State));
        Assert.EndsWith("/anmeldecenter", navigation.Uri);

        // The first render is disposed before signing in as anna, who per the test's name is not
        // kept; her page must end up on the base address.
        await DisposeComponentsAsync();
        await SignIn("anna");
        page = Open("/anmeldecenter");
        await Eventually(() => Assert.Equal(navigation.BaseUri, navigation.Uri));
    }
}
