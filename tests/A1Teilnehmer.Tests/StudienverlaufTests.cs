/*
 * Opens the course-of-study route for a signed-in learner with data from studienverlauf.json and
 * checks the plan, the PDF viewer for booklets and work material, event booking, video progress,
 * booklet ratings and the media library. Stored effects are read through ApiData: tracking
 * records, bookings, ratings and the DokumentPosition of the additional material under study
 * material 104. Video progress is driven by calling TimeUpdated on the VideoItem component
 * directly rather than by playing media. One test switches the course by writing K2 under the
 * course key in storage before the route is opened.
 */
using A1TeilnehmerLibrary.Classes;
using Bunit;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Media;
using System.Text.Json.Nodes;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Course of study and media: the study plan, study material, videos, the booklet rating, work material and the media library.</summary>
public class StudienverlaufTests() : CampusTestContext("studienverlauf.json")
{
    [Fact]
    public async Task TheCourseOfStudyShowsThePlanAndOpensBookletAndWorkMaterialInThePdfViewer()
    {
        await SignIn("anna");
        var page = Open("/studienverlauf");

        // The plan of the current course shows, and an entry of the other course does not.
        page.WaitForAssertion(() => Assert.Contains("Marketing-Workshop", page.Markup));
        Assert.DoesNotContain("Trainingsprinzipien", page.Markup);

        // The button is matched on InnerHtml, so its label may sit in its markup rather than in
        // its visible text.
        Act(() => page.FindAll("button").First(b => b.InnerHtml.Contains("Wirtschaftsmathematik in Pdf-Viewer öffnen")).Click());
        page.WaitForAssertion(() => Assert.StartsWith("data:application/pdf;base64,", page.Find(".k-window iframe").GetAttribute("src")));
        // Opening the booklet records a tracking entry for material 101.
        await Eventually(() => Assert.Contains(ApiData("OCTracking"), t => (int?)t["material"]?["lhid"] == 101));

        // The first window is closed so that the iframe found next belongs to the work material
        // window.
        Act(() => page.Find(".k-window button[data-action=Close]").Click());
        Act(() => page.Find("button[title='Vorlage Hausarbeit']").Click());
        page.WaitForAssertion(() => Assert.StartsWith("data:application/pdf;base64,", page.Find(".k-window iframe").GetAttribute("src")));
    }

    [Fact]
    public async Task AnEventBookedFromThePlanClosesTheWindowAndStaysBookedAfterAReload()
    {
        await SignIn("anna");
        var page = Open("/studienverlauf");
        // The row's button opens the booking window, where the event and then its date are picked
        // before booking and confirming.
        Act(() => Row(page, "Klausurvorbereitung").QuerySelector("button")!.Click());
        Act(() => page.FindAll(".k-window tr.k-master-row").Last(r => r.TextContent.Contains("Klausurvorbereitung")).Click());
        Act(() => page.FindAll(".k-window tr.k-master-row").Last(r => r.TextContent.Contains("13.02.2099")).Click());
        Act(() => page.FindAll(".k-window button").Last(b => b.TextContent.Trim() == "Buchen").Click());
        Act(() => page.FindAll(".k-dialog button").Last(b => b.TextContent.Trim() == "OK").Click());

        page.WaitForAssertion(() => Assert.Contains("Du hast Dich erfolgreich zu \"Klausurvorbereitung\" angemeldet.", page.Markup));
        // After booking, the row loses its button; reopening the route below shows the same, so
        // the state comes from stored data and not only from the page.
        Assert.Null(Row(page, "Klausurvorbereitung").QuerySelector("button"));
        await Eventually(() => Assert.Contains(ApiData("Buchungen"), b => (int?)b["SeminarEinheitId"] == 31));

        page = Open("/studienverlauf");
        page.WaitForAssertion(() => Assert.Null(Row(page, "Klausurvorbereitung").QuerySelector("button")));
    }

    [Fact]
    public async Task PlayingAVideoStoresHowFarTheLearnerGotAndNeverGoesBack()
    {
        await SignIn("anna");
        var page = Open("/studienverlauf");
        Act(() => page.FindAll("tr").First(r => r.TextContent.Contains("Online-Vorlesungen")).QuerySelector("button")!.Click());
        Act(() => page.Find("span[title=Start]").Click());
        var video = page.WaitForComponent<VideoItem>();

        // Position 12 seconds is stored as 00:00:12; the later update to 8 seconds lies behind it,
        // so neither the progress bar nor the stored value goes back.
        await page.InvokeAsync(() => video.Instance.TimeUpdated(12));
        await Eventually(() => Assert.Equal("00:00:12", (string?)Vorlesung()["DokumentPosition"]));
        await page.InvokeAsync(() => video.Instance.TimeUpdated(8));

        page.WaitForAssertion(() => Assert.Contains("00:00:12", page.Find(".k-progress-status").TextContent));
        Assert.Equal("00:00:12", (string?)Vorlesung()["DokumentPosition"]);
    }

    [Fact]
    public async Task TheNextVideoStoresItsOwnProgressFromTheStart()
    {
        await SignIn("anna");
        var page = Open("/studienverlauf");
        Act(() => page.FindAll("tr").First(r => r.TextContent.Contains("Online-Vorlesungen")).QuerySelector("button")!.Click());
        Act(() => Start(page, "Vorlesung Marktforschung").Click());
        // The first video's progress is stored before its window closes.
        await page.InvokeAsync(() => page.WaitForComponent<VideoItem>().Instance.TimeUpdated(25));
        await Eventually(() => Assert.Equal("00:00:25", (string?)Vorlesung()["DokumentPosition"]));
        Act(() => page.Find(".k-window button[data-action=Close]").Click());

        Act(() => Start(page, "Vorlesung Statistik").Click());
        // Waiting for the new source makes sure the next update reaches the second video's player.
        page.WaitForAssertion(() => Assert.EndsWith("/statistik.mp4", page.Find("video").GetAttribute("src")));
        await page.InvokeAsync(() => page.FindComponent<VideoItem>().Instance.TimeUpdated(12));

        // The second video writes to its own entry, index 1, and holds 00:00:12 rather than the
        // first video's 25 seconds.
        await Eventually(() => Assert.Equal("00:00:12", (string?)Vorlesung(1)["DokumentPosition"]));
    }

    [Fact]
    public async Task ABookletIsRatedOnceAndTheRatingIsSaved()
    {
        await SignIn("anna");
        var page = Open("/studienverlauf");

        Act(() => page.FindAll("div[title='Jetzt Bewerten'] a")[0].Click());
        // The first booklet is already rated, so only the message appears.
        page.WaitForAssertion(() => Assert.Contains("Du hast dieses Studienheft bereits bewertet.", page.Markup));

        Act(() => page.FindAll("div[title='Jetzt Bewerten'] a")[1].Click());
        // The second radio option is stored as rating 2 for booklet MKT-01.
        Act(() => page.FindAll(".k-window input[type=radio]")[1].Change(true));
        Act(() => page.FindAll(".k-window button").Single(b => b.TextContent == "Bewertung absenden").Click());

        await Eventually(() => Assert.Contains(ApiData("StudienheftEvaluationen"), e => (string?)e["Druckvorstufe"] == "MKT-01" && (int?)e["Antworten"]?[0]?["bewertung"] == 2));
        page.WaitForAssertion(() => Assert.Contains("Vielen Dank", page.Markup));
    }

    [Fact]
    public async Task ACourseWithoutMaterialShowsOnlyThePlan()
    {
        await SignIn("anna");
        // Writing K2 under the course key before opening the route switches to a course without
        // material, which leaves only the Verlauf tab.
        await Storage.SetItemAsStringAsync(LayoutBasePage.KursKeyStorageKey, "K2");
        var page = Open("/studienverlauf");

        page.WaitForAssertion(() => Assert.Contains("Verlauf", Assert.Single(page.FindAll(".k-tabstrip-items [role=tab]")).TextContent));
        page.WaitForAssertion(() => Assert.Contains("Trainingsprinzipien", page.Markup));
    }

    [Fact]
    public async Task TheMediaLibraryShowsTheLearnersItemAndAnUnknownOneTheErrorDialog()
    {
        await SignIn("anna");
        var page = Open("/mediathek/215");
        // A known item plays its video, while an unknown number opens the error dialog.
        page.WaitForAssertion(() => Assert.EndsWith("/vorlesung.mp4", page.Find("video").GetAttribute("src")));
        Assert.Contains("Vorlesung Marktforschung", page.Markup);

        page = Open("/mediathek/999");
        page.WaitForAssertion(() => Assert.Contains("Fehler bei der Ermittlung des Studienmaterials.", page.Find(".k-dialog").TextContent));
    }

    private static AngleSharp.Dom.IElement Row(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string text) =>
        page.FindAll("tr").Last(r => r.TextContent.Contains(text));

    private static AngleSharp.Dom.IElement Start(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string titel) =>
        page.FindAll(".k-card").Last(c => c.TextContent.Contains(titel)).QuerySelector("span[title=Start]")!;

    /// <summary>
    /// Reads the given ZusatzMaterial entry of the single study material with LHID 104; the first
    /// video stores at index 0 and the second at index 1.
    /// </summary>
    private JsonObject Vorlesung(int index = 0) => (JsonObject)ApiData("Studienmaterial").Single(m => (int?)m["LHID"] == 104)["ZusatzMaterial"]![index]!;
}
