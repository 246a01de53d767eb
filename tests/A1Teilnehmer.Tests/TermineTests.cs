/*
 * Covers the dates page, an event's booking window and the module booking page. Tests sign in,
 * click grid rows, tabs and dialog buttons, then compare the tab count badges with the stored
 * bookings, waiting list entries, evaluations and modules read with ApiData. One test books the
 * last place through the HTTP API as a second learner while the page is open, to reach the full
 * case. OpenBookingWindow, Anzahl, Row and Button find controls by their visible text: Row takes
 * the innermost master row and Button the last match.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using AngleSharp.Dom;
using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Dates and booking: /termine, /veranstaltungen/{id}, /modulebuchen.</summary>
public class TermineTests() : CampusTestContext("termine.json")
{
    [Fact]
    public async Task BookingADateMovesItFromTheBookableToTheBookedOnes()
    {
        await SignIn("anna");
        var page = Open("/termine");
        page.WaitForAssertion(() =>
        {
            // The badges give the counts per tab before booking; booking one date moves it from
            // Seminare buchen to the booked tab.
            Assert.Equal("2", Anzahl(page, "Meine Veranstaltungstermine"));
            Assert.Equal("2", Anzahl(page, "Seminare buchen"));
            Assert.Equal("1", Anzahl(page, "Online-Tutorien buchen"));
        });

        OpenBookingWindow(page, "Statistik", "04.02.2099");
        Act(() => Button(page, "Buchen").Click());
        page.WaitForAssertion(() => Assert.Contains("erfolgreich für die Veranstaltung \"Statistik\"", page.Find(".modal-body").TextContent));
        Act(() => Button(page, "OK").Click());

        page.WaitForAssertion(() => { Assert.Equal("3", Anzahl(page, "Meine Veranstaltungstermine")); Assert.Equal("1", Anzahl(page, "Seminare buchen")); });
        // The stored booking ties learner 1 to seminar unit 13, the one that was chosen.
        await Eventually(() => Assert.Contains(ApiData("Buchungen"), b => (int?)b["Studid"] == 1 && (int?)b["SeminarEinheitId"] == 13));
    }

    [Fact]
    public async Task AFullDateTakesTheLearnerOntoTheWaitingListAndOffAgain()
    {
        await SignIn("anna");
        var page = Open("/termine");
        OpenBookingWindow(page, "Marketing", "06.03.2099");
        // The date is full, so Buchen is disabled and only the waiting list is offered.
        Assert.True(Button(page, "Buchen").HasAttribute("disabled"));

        Act(() => Button(page, "Auf Warteliste setzen").Click());
        page.WaitForAssertion(() => Assert.Contains("auf die Warteliste gesetzt", page.Find(".modal-body").TextContent));
        Act(() => Button(page, "OK").Click());
        await Eventually(() => Assert.Contains(ApiData("Warteliste"), w => (int?)w["Studid"] == 1 && (int?)w["SeminarEinheitId"] == 14));
        // The booking window closes in the background; a click before that would be undone by it.
        page.WaitForAssertion(() => Assert.Empty(page.FindAll("button[title*=Warteliste]")));

        // Clicking the date's row again reopens its window, which now offers removal from the
        // waiting list.
        Act(() => Row(page, "06.03.2099").Click());
        Act(() => Button(page, "Von Warteliste entfernen").Click());
        page.WaitForAssertion(() => Assert.Contains("von der Warteliste", page.Find(".modal-body").TextContent));
        // Removal must empty the stored waiting list.
        await Eventually(() => Assert.Empty(ApiData("Warteliste")));
    }

    [Fact]
    public async Task WhenTheLastPlaceIsTakenMeanwhileTheBookingShowsItsErrorMessage()
    {
        await SignIn("anna");
        var page = Open("/termine");
        OpenBookingWindow(page, "Statistik", "04.02.2099");

        // A second learner logs in through the API, gets a bearer token and books the last place
        // of unit 13 while the first learner's booking window is still open.
        using var ben = new HttpClient { BaseAddress = new Uri(ApiUrl) };
        var token = await (await ben.PostAsJsonAsync("auth/Login", new { loginRequest = new { username = "ben", password = "Campus-2026" } })).Content.ReadFromJsonAsync<string>();
        ben.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        await ben.PostAsJsonAsync("teilnehmer/AddTeilnehmerVeranstaltungsAnmeldung", new { teilnehmer = new { studid = 2, kursKey = "K1" }, seminarEinheitId = 13, nurUnterlagen = false });

        // The page's Buchen must end in the exact error text, with no booking stored for learner
        // 1.
        Act(() => Button(page, "Buchen").Click());
        page.WaitForAssertion(() => Assert.Equal("Fehler bei der Anmeldung zur Veranstaltung.", page.Find(".modal-body").TextContent));
        Assert.DoesNotContain(ApiData("Buchungen"), b => (int?)b["Studid"] == 1 && (int?)b["SeminarEinheitId"] == 13);
    }

    [Fact]
    public async Task ABookingCanBeCancelledUntilItsDeadlineOnly()
    {
        await SignIn("anna");
        var page = Open("/termine");
        // Cancelling a future booking moves it back: one booked date is left, three are bookable,
        // and unit 11 is gone from the data.
        Act(() => Row(page, "Kostenrechnung").Click());
        Act(() => Button(page, "Abmelden").Click());

        page.WaitForAssertion(() => { Assert.Equal("1", Anzahl(page, "Meine Veranstaltungstermine")); Assert.Equal("3", Anzahl(page, "Seminare buchen")); });
        await Eventually(() => Assert.DoesNotContain(ApiData("Buchungen"), b => (int?)b["SeminarEinheitId"] == 11));

        // The past date shows once the filter reaches back to it; its deadline has passed.
        Act(() => page.Find("#start-date").Change("2020-01-01"));
        Act(() => Row(page, "Fallstudie").Click());
        page.WaitForAssertion(() => Assert.True(Button(page, "Abmelden").HasAttribute("disabled")));
    }

    [Fact]
    public async Task CancellingTheOnlyBookingTakesAwayTheTabOfBookedDates()
    {
        // The booking is stored before sign-in, so the page loads it as the second learner's only
        // booked date. Cancelling it leaves no booked tab, which Anzahl reports as null.
        ApiAdd("Buchungen", new { Studid = 2, KursKey = "K1", SeminarEinheitId = 11 });
        await SignIn("ben");
        var page = Open("/termine");
        Act(() => Row(page, "Kostenrechnung").Click());
        Act(() => Button(page, "Abmelden").Click());

        page.WaitForAssertion(() => Assert.Equal("3", Anzahl(page, "Seminare buchen")));
        Assert.Null(Anzahl(page, "Meine Veranstaltungstermine"));
    }

    [Fact]
    public async Task TheEvaluationOfAPastDateIsSaved()
    {
        await SignIn("anna");
        var page = Open("/termine");
        // Row throws until a matching row is there, so this waits for the grid before the filter
        // is changed.
        page.WaitForAssertion(() => Row(page, "Kostenrechnung"));
        Act(() => page.Find("#start-date").Change("2020-01-01"));
        Act(() => Row(page, "Fallstudie").Click());
        Act(() => Button(page, "Evaluation").Click());

        // The fourth radio button is stored as rating 4 in the first answer, and the text field's
        // input as the second answer.
        Act(() => page.FindAll(".evaluation input[type=radio]")[3].Change(true));
        Act(() => page.Find(".evaluation input:not([type=radio])").Change("Mehr Pausen"));
        Act(() => Button(page, "Bewertung absenden").Click());

        page.WaitForAssertion(() => Assert.Contains("Vielen Dank", page.Markup));
        await Eventually(() =>
        {
            var antworten = Assert.Single(ApiData("SeminarEvaluationen"), e => (int?)e["SeminarEinheitId"] == 12)["Antworten"]!.AsArray();
            Assert.Equal(4, (int?)antworten[0]!["bewertung"]);
            Assert.Equal("Mehr Pausen", (string?)antworten[1]!["antwort"]);
        });
    }

    [Fact]
    public async Task TheFutureDatesAreExportedAsOneCalendarFile()
    {
        await SignIn("anna");
        var page = Open("/termine");
        page.WaitForAssertion(() => Row(page, "Kostenrechnung"));
        Act(() => Button(page, "Zukünftige Termine exportieren").Click());

        // The file name is the first argument of the downloadFileFromStream interop call.
        await Eventually(() => Assert.Equal("OC_Termine.ics", JSInterop.VerifyInvoke("downloadFileFromStream").Arguments[0]));
    }

    [Fact]
    public async Task BookingAModuleTakesItFromTheListAndCountsItsPointsAgainstTheLimit()
    {
        await SignIn("anna");
        var page = Open("/modulebuchen");
        // Booking one of the two elective modules stores it for learner 1 and lowers the badge to
        // 1.
        page.WaitForAssertion(() => Assert.Equal("2", Anzahl(page, "Wahlmodule buchen")));

        Act(() => Row(page, "Personalmanagement").QuerySelector("button")!.Click());
        Act(() => Button(page, "Anmelden").Click());
        page.WaitForAssertion(() => Assert.Equal("Das Modul wurde erfolgreich gebucht.", page.Find(".modal-body").TextContent));
        Act(() => Button(page, "OK").Click());

        // The booked module is matched by its GUID in the stored module bookings.
        await Eventually(() => Assert.Contains(ApiData("TeilnehmerModule"), m => (int?)m["Studid"] == 1 && (Guid?)m["ModulId"] == Guid.Parse("00000000-0000-4000-8000-000000000001")));
        page.WaitForAssertion(() => Assert.Equal("1", Anzahl(page, "Wahlmodule buchen")));
        // 5 booked + 10 would pass the limit of 10 points: no booking, the reason instead.
        Assert.Null(Row(page, "Controlling").QuerySelector("button"));
        Assert.Contains("maximal möglichen Wert in Höhe von 10 Punkten", Row(page, "Controlling").InnerHtml);
    }

    [Fact]
    public async Task BookingTheLastModuleOfAKindTakesAwayItsTab()
    {
        await SignIn("anna");
        var page = Open("/modulebuchen");
        // Opens the supplementary module tab. Once its only module is booked, the tab disappears
        // while the electives keep their count of 2.
        Act(() => page.FindAll("button[role=tab]").First(t => t.TextContent.Contains("Ergänzungsmodul buchen")).Click());
        Act(() => Row(page, "Wirtschaftsenglisch").QuerySelector("button")!.Click());
        Act(() => Button(page, "Anmelden").Click());
        page.WaitForAssertion(() => Assert.Equal("Das Modul wurde erfolgreich gebucht.", page.Find(".modal-body").TextContent));
        Act(() => Button(page, "OK").Click());

        page.WaitForAssertion(() => Assert.Null(Anzahl(page, "Ergänzungsmodul buchen")));
        Assert.Equal("2", Anzahl(page, "Wahlmodule buchen"));
    }

    /// <summary>Expands the event in the bookable list and opens the booking window of its date.</summary>
    [Fact]
    public async Task AViewInTheAddressOpensItsOwnTabAlsoBehindAHiddenOne()
    {
        await SignIn("anna");

        // The escaped space in the path decodes to the tab title, and that tab must be the active
        // one.
        var page = Open("/termine/Wahlmodule%20buchen");

        page.WaitForAssertion(() => Assert.Contains("Wahlmodule buchen", page.Find(".k-tabstrip .nav-link.active").TextContent));
    }

    private void OpenBookingWindow(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string titel, string datum)
    {
        // Selects the bookable seminars tab, expands the event's row and clicks its date row. It
        // then waits until the Buchen button exists, since Button throws until then.
        Act(() => page.FindAll("button[role=tab]").First(t => t.TextContent.Contains("Seminare buchen")).Click());
        Act(() => Row(page, titel).Click());
        Act(() => Row(page, datum).Click());
        page.WaitForAssertion(() => Button(page, "Buchen"));
    }

    /// <summary>The count badge of a tab.</summary>
    private static string? Anzahl(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string tab) =>
        page.FindAll("button[role=tab]").FirstOrDefault(t => t.TextContent.Contains(tab))?.QuerySelector(".badge")?.TextContent.Trim();

    /// <summary>The innermost grid row that shows the text.</summary>
    private static IElement Row(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string text) =>
        page.FindAll("tr.k-master-row").Last(r => r.TextContent.Contains(text));

    /// <summary>
    /// Matches the trimmed text or the title attribute, so icon buttons count too; the last match
    /// in markup order wins.
    /// </summary>
    private static IElement Button(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string text) =>
        page.FindAll("button").Last(b => b.TextContent.Trim() == text || b.GetAttribute("title") == text);
}
