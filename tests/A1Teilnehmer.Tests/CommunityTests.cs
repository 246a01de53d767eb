/*
 * Tests the community pages against the community.json data: writing a message from a fellow
 * learner's card, the form's refusal of an empty message, the error dialog for a message with no
 * recipient, and the contacts list with its profile windows. Each message test opens the form
 * through OpenMessageToLena and then reads the API's ForumMessages list to see what was stored.
 */
using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Community and contacts: fellow learners, writing them a message, the contacts.</summary>
public class CommunityTests() : CampusTestContext("community.json")
{
    private IRenderedComponent<A1Teilnehmer.Host.Components.Routes> OpenMessageToLena()
    {
        // The card is waited for because the fellow learners load over HTTP after the page
        // renders.
        var page = Open("/community/teil");
        page.WaitForAssertion(() => Assert.Contains("Lena Nachbar", page.Markup));
        // First takes the first matching button, so the message goes to whichever card comes
        // first; Act retries while no such button exists yet.
        Act(() => page.FindAll("button").First(b => b.TextContent.Contains("Nachricht schreiben")).Click());
        // The form opens only after the click, so callers can find its fields straight away.
        page.WaitForElement("form.k-form");
        return page;
    }

    [Fact]
    public async Task AMessageWrittenFromAFellowLearnersCardIsStoredForHim()
    {
        await SignIn("anna");
        var page = OpenMessageToLena();

        Act(() => page.Find("form.k-form input.k-textbox").Change("Lerngruppe"));
        Act(() => page.Find("form.k-form textarea").Change("<p>Hallo Lena</p>"));
        Act(() => page.Find("form.k-form").Submit());

        // The success text and the closed form are checked together, since one alone could pass on
        // a stale render.
        page.WaitForAssertion(() => { Assert.Contains("Die Nachricht wurde erfolgreich versendet.", page.Markup); Assert.Empty(page.FindAll("form.k-form")); });
        await Eventually(() =>
        {
            // Single fails if the submit stored nothing or stored more than one message.
            var message = Assert.Single(ApiData("ForumMessages"));
            // The test data makes these the expected sender and recipient ids, next to the subject
            // and text typed above.
            Assert.Equal((1, 11, "Lerngruppe", "<p>Hallo Lena</p>"),
                ((int)message["FromUserId"]!, (int)message["ToUserId"]!, (string)message["Betreff"]!, (string)message["Nachricht"]!));
        });
    }

    [Fact]
    public async Task AMessageWithoutSubjectAndTextIsRefusedByTheForm()
    {
        await SignIn("anna");
        var page = OpenMessageToLena();

        Act(() => page.Find("form.k-form").Submit());

        // The form's message shows that validation stopped the submit before any call.
        page.WaitForAssertion(() => Assert.Contains("Bitte gib einen Text ein.", page.Markup));
        // Read right away with no polling, because nothing should ever have been stored.
        Assert.Empty(ApiData("ForumMessages"));
    }

    [Fact]
    public async Task AMessageWithoutRecipientShowsTheErrorDialog()
    {
        await SignIn("anna");
        var page = OpenMessageToLena();

        // Removing the recipient chip leaves a form with subject and text but no recipient, so the
        // failure comes from sending, not from validation.
        Act(() => page.Find("form.k-form .k-chip-remove-action").Click());
        Act(() => page.Find("form.k-form input.k-textbox").Change("Lerngruppe"));
        Act(() => page.Find("form.k-form textarea").Change("Hallo"));
        Act(() => page.Find("form.k-form").Submit());

        // The dialog's text is the one the page shows when sending fails.
        page.WaitForAssertion(() => Assert.Contains("Fehler beim Versenden der E-Mail.", page.Markup));
        Assert.Empty(ApiData("ForumMessages"));
    }

    [Fact]
    public async Task ContactsAreGroupedByDepartmentAndOnlyAContactWithAProfileOpensIt()
    {
        await SignIn("anna");
        var page = Open("/ansprechpartner");
        page.WaitForAssertion(() => Assert.Contains("Petra Prüfer", page.Markup));
        // The department headings must appear in this order in the markup.
        Assert.True(page.Markup.IndexOf("Studienberatung") < page.Markup.IndexOf("Prüfungsamt"));

        Act(() => page.Find("[title='Petra Prüfer']").Click());
        // A contact without a profile opens no window with their name.
        Assert.DoesNotContain(page.FindAll(".k-window-title"), t => t.TextContent.Contains("Petra Prüfer"));

        Act(() => page.Find("[title='Sabine Rat']").Click());
        // A contact with a profile opens a window that shows both the name and the profile text.
        page.WaitForAssertion(() => Assert.Contains(page.FindAll(".k-window"), w => w.TextContent.Contains("Sabine Rat") && w.TextContent.Contains("Ich berate Dich gern.")));
    }
}
