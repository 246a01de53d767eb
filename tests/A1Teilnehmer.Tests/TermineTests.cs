using System.Net.Http.Headers;
using System.Net.Http.Json;
using AngleSharp.Dom;
using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Dates and booking: /termine, /veranstaltungen/{id}, /modulebuchen.</summary>
public class TermineTests : CampusTestContext
{
    /// <summary>Each step waits for the stand-in's answers, which take longer than bunit's default second on a busy machine.</summary>
    public TermineTests() : base("termine.json") => DefaultWaitTimeout = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task BookingADateMovesItFromTheBookableToTheBookedOnes()
    {
        await SignIn("anna");
        var page = Open("/termine");
        page.WaitForAssertion(() => Assert.Equal("2", Anzahl(page, "Meine Veranstaltungstermine")));
        Assert.Equal("2", Anzahl(page, "Seminare buchen"));
        Assert.Equal("1", Anzahl(page, "Online-Tutorien buchen"));

        OpenBookingWindow(page, "Statistik", "04.02.2099");
        Klick(page, () => Button(page, "Buchen"));
        page.WaitForAssertion(() => Assert.Contains("erfolgreich für die Veranstaltung \"Statistik\"", page.Find(".modal-body").TextContent));
        Klick(page, () => Button(page, "OK"));

        page.WaitForAssertion(() => Assert.Equal("3", Anzahl(page, "Meine Veranstaltungstermine")));
        Assert.Equal("1", Anzahl(page, "Seminare buchen"));
        Assert.Contains(ApiData("Buchungen"), b => (int?)b["Studid"] == 1 && (int?)b["SeminarEinheitId"] == 13);
    }

    [Fact]
    public async Task AFullDateTakesTheLearnerOntoTheWaitingListAndOffAgain()
    {
        await SignIn("anna");
        var page = Open("/termine");
        OpenBookingWindow(page, "Marketing", "06.03.2099");
        Assert.True(Button(page, "Buchen").HasAttribute("disabled"));

        Klick(page, () => Button(page, "Auf Warteliste setzen"));
        page.WaitForAssertion(() => Assert.Contains("auf die Warteliste gesetzt", page.Find(".modal-body").TextContent));
        Klick(page, () => Button(page, "OK"));
        Assert.Contains(ApiData("Warteliste"), w => (int?)w["Studid"] == 1 && (int?)w["SeminarEinheitId"] == 14);

        Klick(page, () => Row(page, "06.03.2099"));
        Klick(page, () => Button(page, "Von Warteliste entfernen"));
        page.WaitForAssertion(() => Assert.Contains("von der Warteliste", page.Find(".modal-body").TextContent));
        Assert.Empty(ApiData("Warteliste"));
    }

    [Fact]
    public async Task WhenTheLastPlaceIsTakenMeanwhileTheBookingShowsItsErrorMessage()
    {
        await SignIn("anna");
        var page = Open("/termine");
        OpenBookingWindow(page, "Statistik", "04.02.2099");

        using var ben = new HttpClient { BaseAddress = new Uri(ApiUrl) };
        var token = await (await ben.PostAsJsonAsync("auth/Login", new { loginRequest = new { username = "ben", password = "Campus-2026" } })).Content.ReadFromJsonAsync<string>();
        ben.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        await ben.PostAsJsonAsync("teilnehmer/AddTeilnehmerVeranstaltungsAnmeldung", new { teilnehmer = new { studid = 2, kursKey = "K1" }, seminarEinheitId = 13, nurUnterlagen = false });

        Klick(page, () => Button(page, "Buchen"));
        page.WaitForAssertion(() => Assert.Equal("Fehler bei der Anmeldung zur Veranstaltung.", page.Find(".modal-body").TextContent));
        Assert.DoesNotContain(ApiData("Buchungen"), b => (int?)b["Studid"] == 1 && (int?)b["SeminarEinheitId"] == 13);
    }

    [Fact]
    public async Task ABookingCanBeCancelledUntilItsDeadlineOnly()
    {
        await SignIn("anna");
        var page = Open("/termine");
        Klick(page, () => Row(page, "Kostenrechnung"));
        Klick(page, () => Button(page, "Abmelden"));

        page.WaitForAssertion(() => Assert.Equal("1", Anzahl(page, "Meine Veranstaltungstermine")));
        Assert.Equal("3", Anzahl(page, "Seminare buchen"));
        Assert.DoesNotContain(ApiData("Buchungen"), b => (int?)b["SeminarEinheitId"] == 11);

        // The past date shows once the filter reaches back to it; its deadline has passed.
        Tue(page, () => page.Find("#start-date").Change("2020-01-01"));
        Klick(page, () => Row(page, "Fallstudie"));
        page.WaitForAssertion(() => Assert.True(Button(page, "Abmelden").HasAttribute("disabled")));
    }

    [Fact]
    public async Task TheEvaluationOfAPastDateIsSaved()
    {
        await SignIn("anna");
        var page = Open("/termine");
        page.WaitForAssertion(() => Row(page, "Kostenrechnung"));
        Tue(page, () => page.Find("#start-date").Change("2020-01-01"));
        Klick(page, () => Row(page, "Fallstudie"));
        Klick(page, () => Button(page, "Evaluation"));

        Tue(page, () => page.FindAll(".evaluation input[type=radio]")[3].Change(true));
        Tue(page, () => page.Find(".evaluation input:not([type=radio])").Change("Mehr Pausen"));
        Klick(page, () => Button(page, "Bewertung absenden"));

        page.WaitForAssertion(() => Assert.Contains("Vielen Dank", page.Markup));
        var antworten = Assert.Single(ApiData("SeminarEvaluationen"), e => (int?)e["SeminarEinheitId"] == 12)["Antworten"]!.AsArray();
        Assert.Equal(4, (int?)antworten[0]!["bewertung"]);
        Assert.Equal("Mehr Pausen", (string?)antworten[1]!["antwort"]);
    }

    [Fact]
    public async Task TheFutureDatesAreExportedAsOneCalendarFile()
    {
        await SignIn("anna");
        var page = Open("/termine");
        page.WaitForAssertion(() => Row(page, "Kostenrechnung"));
        Klick(page, () => Button(page, "Zukünftige Termine exportieren"));

        page.WaitForAssertion(() => Assert.Equal("OC_Termine.ics", JSInterop.VerifyInvoke("downloadFileFromStream").Arguments[0]));
    }

    [Fact]
    public async Task BookingAModuleTakesItFromTheListAndCountsItsPointsAgainstTheLimit()
    {
        await SignIn("anna");
        var page = Open("/modulebuchen");
        page.WaitForAssertion(() => Assert.Equal("2", Anzahl(page, "Wahlmodule buchen")));

        Klick(page, () => Row(page, "Personalmanagement").QuerySelector("button")!);
        Klick(page, () => Button(page, "Anmelden"));
        page.WaitForAssertion(() => Assert.Equal("Das Modul wurde erfolgreich gebucht.", page.Find(".modal-body").TextContent));
        Klick(page, () => Button(page, "OK"));

        Assert.Contains(ApiData("TeilnehmerModule"), m => (int?)m["Studid"] == 1 && (Guid?)m["ModulId"] == Guid.Parse("00000000-0000-4000-8000-000000000001"));
        page.WaitForAssertion(() => Assert.Equal("1", Anzahl(page, "Wahlmodule buchen")));
        // 5 booked + 10 would pass the limit of 10 points: no booking, the reason instead.
        Assert.Null(Row(page, "Controlling").QuerySelector("button"));
        Assert.Contains("maximal möglichen Wert in Höhe von 10 Punkten", Row(page, "Controlling").InnerHtml);
    }

    /// <summary>Expands the event in the bookable list and opens the booking window of its date.</summary>
    private static void OpenBookingWindow(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string titel, string datum)
    {
        Klick(page, () => page.FindAll("button[role=tab]").First(t => t.TextContent.Contains("Seminare buchen")));
        Klick(page, () => Row(page, titel));
        Klick(page, () => Row(page, datum));
        page.WaitForAssertion(() => Button(page, "Buchen"));
    }

    /// <summary>The count badge of a tab.</summary>
    private static string? Anzahl(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string tab) =>
        page.FindAll("button[role=tab]").FirstOrDefault(t => t.TextContent.Contains(tab))?.QuerySelector(".badge")?.TextContent.Trim();

    /// <summary>The innermost grid row that shows the text.</summary>
    private static IElement Row(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string text) =>
        page.FindAll("tr.k-master-row").Last(r => r.TextContent.Contains(text));

    /// <summary>Finds and clicks the element in one step, so no render comes between, once it is there.</summary>
    private static void Klick(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, Func<IElement> element) =>
        Tue(page, () => element().Click());

    private static void Tue(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, Action action) =>
        page.WaitForAssertion(() => page.InvokeAsync(action).Wait());

    private static IElement Button(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string text) =>
        page.FindAll("button").Last(b => b.TextContent.Trim() == text || b.GetAttribute("title") == text);
}
