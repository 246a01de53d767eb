/*
 * Tests the specials, databases and actions pages for the signed-in learner's course, reading the
 * fixture from specials.json and checking both the rendered markup and the stored tracking and
 * sign-up records. A second class loads the same fixture with DORBEDEX as its second argument and
 * checks that only its own news show. Unlike the profile tests, Button here takes the first
 * matching button.
 */
using AngleSharp.Dom;
using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>News, actions and databases (IST).</summary>
public class SpecialsTests() : CampusTestContext("specials.json")
{
    [Fact]
    public async Task TheSpecialsOfTheCourseShowByTabAndOpenInAWindow()
    {
        await SignIn("anna");

        var campus = Open("/specials");

        // Entries for the learner's course and for all courses appear, one for another course does
        // not, and the tabs are exactly Specials and Datenbanken in that order.
        campus.WaitForAssertion(() => Assert.Contains("Anleser für BWL", campus.Markup));
        Assert.Contains("Anleser für alle", campus.Markup);
        Assert.DoesNotContain("Für Fitness", campus.Markup);
        Assert.Equal(["Specials", "Datenbanken"], campus.FindAll(".k-tabstrip-items button").Select(t => t.TextContent.Trim()));

        Act(() => Button(campus, "Mehr lesen").Click());

        campus.WaitForAssertion(() => Assert.Contains("Details für alle", campus.Markup));
    }

    [Fact]
    public async Task OpeningADatabaseOfTheCourseIsTracked()
    {
        await SignIn("anna");

        var campus = Open("/datenbanken");
        campus.WaitForAssertion(() => Assert.Equal(2, campus.FindAll(".datenbanken .k-card").Count));
        // The second database card's button is clicked; opening it tracks the title under the
        // course key and calls a JavaScript function named open through JS interop.
        Act(() => campus.FindAll(".datenbanken button")[1].Click());

        await Eventually(() => Assert.Contains(ApiData("OCTracking"), t => (string?)t["KursKey"] == "K1" && (string?)t["oCTracking"]?["titel"] == "Statistikportal"));
        await Eventually(() => JSInterop.VerifyInvoke("open"));
    }

    [Fact]
    public async Task SigningUpForAnActionNeedsAChoiceAndHappensOnce()
    {
        await SignIn("anna");
        var campus = Open("/aktionen");
        campus.WaitForElement("input[type=radio]");

        // Without a chosen action the sign-up is refused with a dialog, which has to be closed
        // before the next attempt.
        Act(() => Button(campus, "Anmelden").Click());
        campus.WaitForAssertion(() => Assert.Contains("Bitte wähle zuerst eine Aktion aus.", campus.Find(".k-dialog").TextContent));
        Act(() => campus.Find(".k-dialog .btn-primary").Click());

        // The first action is one the learner already signed up for, so it is refused too; only
        // the second goes through and is stored for this learner and action.
        Act(() => campus.FindAll("input[type=radio]")[0].Change(true));
        Act(() => Button(campus, "Anmelden").Click());
        campus.WaitForAssertion(() => Assert.Contains("schon angemeldet", campus.Find(".k-dialog").TextContent));
        Act(() => campus.Find(".k-dialog .btn-primary").Click());

        Act(() => campus.FindAll("input[type=radio]")[1].Change(true));
        Act(() => Button(campus, "Anmelden").Click());
        campus.WaitForAssertion(() => Assert.Contains("„Bewerbungstraining“ angemeldet", campus.Find(".k-dialog").TextContent));
        await Eventually(() => Assert.Contains(ApiData("AktionAnmeldungen"), a => (int?)a["Studid"] == 1 && (int?)a["AktionId"] == 2));
    }

    private static IElement Button(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> campus, string text) =>
        campus.FindAll("button").First(b => b.TextContent.Trim() == text);
}

/// <summary>News (DORBEDEX).</summary>
public class NewsDORBEDEXTests() : CampusTestContext("specials.json", "DORBEDEX")
{
    [Fact]
    public async Task DORBEDEXShowsItsOwnNewsWithoutDatabases()
    {
        await SignIn("ben");

        var campus = Open("/news");

        // Only the DORBEDEX news show and nothing meant for all, under a News heading with a
        // single tab and no databases tab.
        campus.WaitForAssertion(() => Assert.Contains("Anleser für DORBEDEX", campus.Markup));
        Assert.DoesNotContain("Für alle", campus.Markup);
        Assert.Equal("News", campus.Find("h3").TextContent);
        Assert.Equal(["News"], campus.FindAll(".k-tabstrip-items button").Select(t => t.TextContent.Trim()));
    }
}
