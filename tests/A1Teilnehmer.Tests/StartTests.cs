/*
 * Renders the start page for signed-in learners from start.json and checks its tiles, badges,
 * hints, announcements and next-dates carousel. The tax office hint is tied to a time stored under
 * FinanzamtStorageKey, and one test presets that value to check that the hint is held back. A
 * learner with a forbidden course ends on the login form with the stored token cleared. The
 * DORBEDEX class checks its own start page variant from the same fixture.
 */
using Bunit;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using Telerik.Blazor.Components;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Start page (IST).</summary>
public class StartTests() : CampusTestContext("start.json")
{
    [Fact]
    public async Task TheStartPageShowsTheTilesCountsHintsAndTheAnnouncementOfTheCourse()
    {
        await SignIn("anna");

        var campus = Open("/");

        campus.WaitForAssertion(() =>
        {
            // The badge, both hints and the shared announcement are awaited together before the
            // absence checks below, which would also pass on a page that had not loaded yet.
            Assert.Equal("2", campus.Find(".homecard[title='Mein Profil'] .k-badge").TextContent.Trim());
            Assert.Contains("Hinweis Finanzamt", campus.Markup);
            Assert.Contains("Hinweis Betreuungszeitraum", campus.Markup);
            Assert.Contains("Meldung für alle Studierenden", campus.Markup);
        });
        Assert.DoesNotContain("Meldung für einen anderen Studiengang", campus.Markup);
        Assert.NotEmpty(campus.FindAll(".homecard[title='Datenbanken']"));
        // Showing the tax office hint stores a time under its key.
        await Eventually(() => Assert.NotNull(Storage["FinanzamtStorageKey"]));
    }

    [Fact]
    public async Task TheTaxOfficeHintShowsAtMostOnceADay()
    {
        await SignIn("anna");
        // A time 23 hours back lies within the last day, so the hint stays hidden.
        await Storage.SetItemAsync<DateTime?>("FinanzamtStorageKey", DateTime.Now.AddHours(-23));

        var campus = Open("/");

        // The announcement is awaited first so that the absence of the hint is checked on a loaded
        // page.
        campus.WaitForAssertion(() => Assert.Contains("Meldung für alle Studierenden", campus.Markup));
        Assert.DoesNotContain("Hinweis Finanzamt", campus.Markup);
    }

    [Fact]
    public async Task TheNextDatesCardMovesOnToTheNextDateByItself()
    {
        await SignIn("anna");

        var campus = Open("/");

        // The carousel first shows one date and later the next without any click.
        campus.WaitForAssertion(() => Assert.Contains("Kostenrechnung", campus.Find(".k-scrollview-wrap").TextContent));
        campus.WaitForAssertion(() => Assert.Contains("Statistik", campus.Find(".k-scrollview-wrap").TextContent));
    }

    [Fact]
    public async Task AForbiddenCourseLogsTheLearnerOut()
    {
        await SignIn("lisa");

        var campus = Open("/");

        // The username field of the login form appearing shows that the learner was sent back to
        // sign in.
        campus.WaitForAssertion(() => Assert.NotEmpty(campus.FindAll("#username")));
        await Eventually(() => Assert.Null(Storage["IST_user_token"]));
    }
}

/// <summary>Start page (DORBEDEX).</summary>
public class StartDORBEDEXTests() : CampusTestContext("start.json", "DORBEDEX")
{
    [Fact]
    public async Task TheDORBEDEXStartShowsTheModulesTheNextDatesAndTheAnnouncementsTeaser()
    {
        await SignIn("ben");

        var campus = Open("/");

        campus.WaitForAssertion(() =>
        {
            Assert.Equal("3", campus.Find(".homecard[title='Module'] .k-badge").TextContent.Trim());
            Assert.Contains("Anleser für DORBEDEX", campus.Markup);
        });
        Assert.NotEmpty(campus.FindAll(".homecard[title='News'] a[href='news']"));
        var carousel = campus.FindComponent<TelerikCarousel<CampusStartseiteInfosNextTermineViewModel>>().Instance;
        // The carousel's data is read from the component itself, since its first entry has no
        // title to find in the markup.
        Assert.Equal([null, "Recht im Gesundheitswesen"], carousel.Data.Select(t => t.Titel));
    }
}
