/*
 * Tests the help area against the hilfe.json data. On the default platform it covers the support
 * form and its mail in the API's Outbox, the push settings with one switch that cannot be turned
 * off, and the tutorial video together with the page for an unknown address. A second class, on
 * another platform, checks that the help page sends the learner away.
 */
using Bunit;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Help, support, push settings and not found (IST).</summary>
public class HilfeTests() : CampusTestContext("hilfe.json")
{

    [Fact]
    public async Task TheSupportFormGoesToTheOutboxWithBrowserAndVersion()
    {
        // With loose JS interop an unset call returns a default, so the user agent is set here to
        // give the mail a known client.
        JSInterop.Setup<string>("getUserAgent").SetResult("Testbrowser");
        await SignIn("anna");
        var campus = Open("/support");

        Act(() => campus.Find("#support-betreff").Change("Video startet nicht"));
        Act(() => campus.Find("#support-nachricht").Change("Das Tutorial lädt nicht."));
        Act(() => campus.Find("form.support-formular").Submit());

        // The confirmation is on screen, but the mail is written over HTTP, so it is polled for
        // below.
        campus.WaitForAssertion(() => Assert.Contains("Die Anfrage wurde erfolgreich versendet", campus.Markup));
        await Eventually(() =>
        {
            var mail = Assert.Single(ApiData("Outbox"));
            Assert.Equal("Video startet nicht", (string?)mail["Betreff"]);
            // Only the start of the appended client line is checked, because the version after it
            // is not fixed in the test.
            Assert.Contains("Das Tutorial lädt nicht.<br/><br/>Client: Testbrowser; AppVersion: ", (string?)mail["Text"]);
        });
    }

    [Fact]
    public async Task AnIncompleteSupportFormSaysWhatIsMissingAndSendsNothing()
    {
        await SignIn("anna");
        var campus = Open("/support");

        // Submitting the empty form should show both field messages at once.
        Act(() => campus.Find("form.support-formular").Submit());

        campus.WaitForAssertion(() => Assert.Contains("Bitte gib einen Betreff an.", campus.Markup));
        Assert.Contains("Bitte beschreibe Dein Anliegen.", campus.Markup);
        // Nothing may reach the Outbox when validation fails.
        Assert.Empty(ApiData("Outbox"));
    }

    [Fact]
    public async Task APushSwitchSavesTheChangeButAMandatoryOneStaysOn()
    {
        await SignIn("anna");
        var campus = Open("/pushsettings");
        // Three switches must load before any is toggled or read.
        campus.WaitForAssertion(() => Assert.Equal(3, campus.FindAll(".k-stack-layout input[role=switch]").Count));
        // All three start switched on.
        Assert.Equal([true, true, true], campus.FindAll(".k-stack-layout input[role=switch]").Select(s => s.HasAttribute("checked")));

        // Turning the first switch off saves that setting with Active false.
        Act(() => campus.FindAll(".k-stack-layout input[role=switch]")[0].Change(false));
        await Eventually(() => Assert.Contains(ApiData("TeilnehmerPushSettings"), t => (int?)t["PushSettingId"] == 1 && (bool?)t["Active"] == false));

        // Turning the third switch off is refused with an error dialog.
        Act(() => campus.FindAll(".k-stack-layout input[role=switch]")[2].Change(false));
        campus.WaitForAssertion(() => Assert.Contains("Fehler beim Speichern der Push-Einstellungen.", campus.Find(".k-dialog").TextContent));
        // No record is written for the refused setting.
        Assert.DoesNotContain(ApiData("TeilnehmerPushSettings"), t => (int?)t["PushSettingId"] == 3);
    }

    [Fact]
    public async Task HelpShowsTheTutorialOfTheCoursesAreaAndAnUnknownAddressTheNotFoundPage()
    {
        // The host's settings name the address the tutorials lie under.
        Services.GetRequiredService<AppSettings>().BaseUrl = "https://campus.example.org/";
        await SignIn("anna");
        var campus = Open("/hilfe");

        // The video address is the configured base address followed by the tutorial path.
        campus.WaitForAssertion(() => Assert.Equal("https://campus.example.org/videos/Tutorials/OnlineCampus/HS/OC_Tutorial_Hochschule_2024.mp4", campus.Find("video").GetAttribute("src")));

        // Navigating inside the same render lets the router show its page for an unknown address.
        Services.GetRequiredService<NavigationManager>().NavigateTo("/gibt-es-nicht");
        campus.WaitForAssertion(() => Assert.Contains("Diese Seite existiert nicht", campus.Markup));
    }
}

/// <summary>Help (DORBEDEX).</summary>
public class HilfeDORBEDEXTests() : CampusTestContext("hilfe.json", "DORBEDEX")
{
    [Fact]
    public async Task HelpIsForISTOnlyAndSendsOthersToTheStartPage()
    {
        // Signing in on this platform comes before opening help, so the redirect cannot be caused
        // by a missing session.
        await SignIn("ben");
        var navigation = Services.GetRequiredService<NavigationManager>();

        var campus = Open("/hilfe");

        // The start page is the app's base address, so Uri must equal BaseUri exactly.
        await Eventually(() => Assert.Equal(navigation.BaseUri, navigation.Uri));
    }
}
