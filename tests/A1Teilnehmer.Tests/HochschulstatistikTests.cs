/*
 * Tests the university statistics page against the hochschulstatistik.json data. It fills each
 * dropdown through Waehle, submits, and reads the API's Hochschulstatistiken and Notifications
 * lists to see what was stored and whether the start page's reminder is gone. It also covers the
 * form's messages, the hint shown for a second study, a course that has no statistics, and a
 * submit that fails because the token was removed.
 */
using A1TeilnehmerLibrary.Classes;
using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>University statistics: the form, finishing it, and the page's checks.</summary>
public class HochschulstatistikTests() : CampusTestContext("hochschulstatistik.json")
{
    [Fact]
    public async Task FinishingTheStatisticsStoresTheAnswersAndTakesTheNoticeAway()
    {
        await SignIn("anna");
        var page = Open("/hochschulstatistik");

        // Each choice is made and its list closed before the next, so one dropdown's items never
        // mix with another's.
        Waehle(page, "Einschreibungsart", "Ersteinschreibung");
        Waehle(page, "Zugangsberechtigung", "Fachhochschulreife");
        // The year is typed into the input inside the field's wrapper, not picked from a list.
        Act(() => page.Find("[data-field=ZugangsberechtigungJahr] input").Change("2015"));
        Waehle(page, "ZugangsberechtigungLand", "Nordrhein-Westfalen");
        Waehle(page, "ErsteinschreibungSemester", "Sommersemester 2024");
        Waehle(page, "ErsteinschreibungHochschule", "Universität zu Köln");
        Act(() => page.Find("form").Submit());

        page.WaitForAssertion(() => Assert.Contains("Deine Daten wurden erfolgreich übermittelt", page.Markup));
        await Eventually(() =>
        {
            var statistik = Assert.Single(ApiData("Hochschulstatistiken"));
            // Each choice made above must be stored as its id. The degree is never chosen here,
            // and its message does not appear in the empty submit test, so its id is expected to
            // be filled in already.
            Assert.Equal((1, 2, 2015, 1, 2, 2), ((int)statistik["EinschreibungsartId"]!, (int)statistik["ZugangsberechtigungId"]!, (int)statistik["ZugangsberechtigungJahr"]!,
                (int)statistik["AbschlussId"]!, (int)statistik["ErsteinschreibungSemesterId"]!, (int)statistik["ErsteinschreibungHochschuleId"]!));
        });

        // A fresh render of the shell shows whether the reminder about the statistics is gone.
        var campus = Open("/notFound");
        campus.WaitForAssertion(() => Assert.Contains("Allgemeine Meldung", campus.Markup));
        // The reminder must be gone while the general notice is still shown.
        Assert.DoesNotContain("Bitte fülle die Hochschulstatistik aus.", campus.Markup);
    }

    [Fact]
    public async Task MissingAnswersGetTheFormsMessagesAndNothingIsStored()
    {
        await SignIn("anna");
        var page = Open("/hochschulstatistik");

        Act(() => page.Find("form").Submit());

        // An empty submit shows the form's message for the enrolment type.
        page.WaitForAssertion(() => Assert.Contains("Bitte wähle die Art der Einschreibung.", page.Markup));
        // The degree field shows no message on an empty submit.
        Assert.DoesNotContain("Bitte wähle den angestrebten Abschluss.", page.Markup);
        // The data file already holds a record, and it stays unfinished after a refused submit.
        Assert.Null(ApiData("Hochschulstatistiken")[0]["Abgeschlossen"]);
    }

    [Fact]
    public async Task ChoosingASecondStudyShowsTheHint()
    {
        await SignIn("anna");
        var page = Open("/hochschulstatistik");

        Waehle(page, "Einschreibungsart", "Zweitstudium");

        // Choosing the second-study type alone makes the hint appear, with no submit needed.
        page.WaitForAssertion(() => Assert.Contains("Sie haben als aktuelle Einschreibungsart \"Zweitstudium\" gewählt.", page.Markup));
    }

    [Fact]
    public async Task ACourseWithoutTheStatisticsGetsThePagesMessage()
    {
        await SignIn("anna");
        // Choosing course K2 before the page opens gives a course where the statistics are not
        // enabled.
        await Storage.SetItemAsStringAsync(LayoutBasePage.KursKeyStorageKey, "K2");

        var page = Open("/hochschulstatistik");

        page.WaitForAssertion(() => Assert.Contains("Die Hochschulstatistik ist nicht freigeschaltet für diese Weiterbildung", page.Markup));
    }

    [Fact]
    public async Task ARefusedSubmitShowsTheErrorAndKeepsTheNotice()
    {
        await SignIn("anna");
        var page = Open("/hochschulstatistik");
        Waehle(page, "Einschreibungsart", "Ersteinschreibung");
        Waehle(page, "Zugangsberechtigung", "Fachhochschulreife");
        Act(() => page.Find("[data-field=ZugangsberechtigungJahr] input").Change("2015"));
        Waehle(page, "ZugangsberechtigungLand", "Hamburg");
        Waehle(page, "ErsteinschreibungSemester", "Sommersemester 2024");
        Waehle(page, "ErsteinschreibungHochschule", "IST-Hochschule");

        // The session has ended: the stand-in answers 401.
        await Storage.RemoveItemAsync("IST" + lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1HttpClient.UserTokenKeySuffix);
        // The token key is the platform prefix plus the client's suffix; with it removed, this
        // submit is refused.
        Act(() => page.Find("form").Submit());

        // The page shows its save error instead of the success text.
        page.WaitForAssertion(() => Assert.Contains("Die Daten konnten nicht gespeichert werden.", page.Markup));
        // The reminder flag stays set, so the notice keeps showing.
        Assert.True((bool)ApiData("Notifications")[0]["ShowHochschulstatistik"]!);
    }

    /// <summary>
    /// Opens the dropdown with the given id and clicks the item whose trimmed text matches exactly.
    /// Single throws InvalidOperationException while the list has not rendered, which Act retries.
    /// The final wait makes sure the list has closed.
    /// </summary>
    private void Waehle(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string id, string eintrag)
    {
        Act(() => page.Find($"#{id}").Click());
        Act(() => page.FindAll(".k-list-item").Single(li => li.TextContent.Trim() == eintrag).Click());
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".k-list-item")));
    }
}
