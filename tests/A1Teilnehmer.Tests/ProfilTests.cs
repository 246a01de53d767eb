/*
 * Drives the rendered campus routes through bUnit. Each test signs in, opens a route, clicks and
 * types as a user would, then checks both the markup and the stored records that ApiData exposes
 * for the fixture loaded from profil.json. The tests cover profile features one by one: messages,
 * password rules, certificates shown as PDFs, PayPal payments, extending the support period,
 * joining the alumni campus, the main address and organisation documents. The private helpers at
 * the end find buttons, fieldsets and list entries by their visible text and read a PDF back out
 * of the viewer's data address, so assertions on documents are plain text searches.
 */
using System.Net.Http.Json;
using System.Text;
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using AngleSharp.Dom;
using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Profile, messages, documents and payments.</summary>
public class ProfilTests() : CampusTestContext("profil.json")
{
    [Fact]
    public async Task AMessageOpenedByItsAddressIsMarkedReadAndAnsweredToItsSender()
    {
        await SignIn("anna");
        var page = Open("/profil/nachrichten/1");

        Act(() => Button(page, "Antworten").Click());
        // Opening the message by its address is what clears its IsNew flag; Message reads the
        // stored record by its id.
        await Eventually(() => Assert.False((bool?)Message(1)["IsNew"]));
        Act(() => page.Find("[data-field=MailSubject] input").Change("Danke"));
        Act(() => page.Find("[data-field=MailBody] textarea").Change("<p>Danke für die Nachricht.</p>"));
        // The reply is sent only when the window's form is submitted; the two Change calls before
        // it fill its subject and body fields.
        Act(() => page.Find(".k-window-content form").Submit());

        // The reply counts as answered to its sender when a stored forum message with the typed
        // subject is addressed to the original message's sender id.
        await Eventually(() => Assert.Contains(ApiData("ForumMessages"), m => (int?)m["ToUserId"] == 601 && (string?)m["Betreff"] == "Danke"));
    }

    /// <summary>
    /// Each row breaks one rule: a five-character password is too short, a lowercase-and-digit one
    /// is too weak, and two entries that differ only in their last character do not match.
    /// </summary>
    [Theory]
    [InlineData("kurz1", "kurz1", "mindestens 8 Zeichen lang")]
    [InlineData("abcdefgh1", "abcdefgh1", "stärkeres Passwort")]
    [InlineData("Abcdefg1!", "Abcdefg1?", "stimmen nicht überein")]
    public async Task APasswordTheRulesRefuseGetsTheirMessageAndIsNotSaved(string passwort, string wiederholung, string meldung)
    {
        await SignIn("anna");
        var page = Open("/profil");

        Act(() => page.Find("#tbPasswort").Change(passwort));
        Act(() => page.Find("#tbPasswort2").Change(wiederholung));
        Act(() => Button(page, "Passwort ändern").Click());

        // The rule's message shows in the warning alert; WaitForAssertion retries until it has
        // rendered.
        page.WaitForAssertion(() => Assert.Contains(meldung, page.Find(".alert.k-bg-warning").TextContent));
        // The stored password keeps its fixture value, which shows the refused one was never
        // saved.
        Assert.Equal("Campus-2026", (string?)ApiData("Teilnehmer")[0]["Password"]);
    }

    [Fact]
    public async Task AGoodPasswordIsSavedAndThenSignsIn()
    {
        await SignIn("anna");
        var page = Open("/profil");

        Act(() => page.Find("#tbPasswort").Change("Neu-Pass-2027"));
        Act(() => page.Find("#tbPasswort2").Change("Neu-Pass-2027"));
        Act(() => Button(page, "Passwort ändern").Click());

        // Signing in with the new password afterwards only succeeds if it was really stored, so
        // that call is the check that the change took effect.
        page.WaitForAssertion(() => Assert.Contains("Das Passwort wurde erfolgreich geändert.", page.Markup));
        await SignIn("anna", "Neu-Pass-2027");
    }

    [Fact]
    public async Task ACertificateIsAPdfOfTheLearnersDataShownInTheViewer()
    {
        await SignIn("anna");
        var page = Open("/profil/bescheinigungen");
        // The main address the certificates go to is loaded first.
        page.WaitForAssertion(() => { Button(page, "Teilnahmebescheinigung"); Assert.DoesNotContain("Lade Daten", page.Markup); });

        Act(() => Button(page, "Teilnahmebescheinigung").Click());

        // Pdf decodes the viewer's data address, so the lines below are text searches in the
        // generated document; the street in it comes from the main address loaded before the
        // click.
        var pdf = Pdf(page.WaitForElement("iframe[title=PDF]"));
        Assert.StartsWith("%PDF-", pdf);
        Assert.Contains("Anna Test, Matrikelnummer 1, nimmt am Lehrgang", pdf);
        Assert.Contains("Hauptstraße 1", pdf);
    }

    [Fact]
    public async Task TheTaxOfficeCertificateListsTheYearsPaymentsAndAYearWithoutAnyGetsTheCodesMessage()
    {
        await SignIn("anna");
        var page = Open("/profil/bescheinigungen");
        // The main address the certificates go to is loaded first.
        page.WaitForAssertion(() => { Button(page, "Teilnahmebescheinigung"); Assert.DoesNotContain("Lade Daten", page.Markup); });

        // A year without payments answers with no content, which the page turns into an error
        // dialog naming that status; the dialog is closed before the year is changed again.
        ChooseYear(page, "2025");
        Act(() => Button(page, "Finanzamtsbescheinigung").Click());
        page.WaitForAssertion(() => Assert.Contains("Fehlermeldung: No Content. Bitte wende Dich an Deinen Studienbetreuer.", page.Find(".k-dialog").TextContent));
        Act(() => page.Find(".k-dialog button").Click());

        ChooseYear(page, "2026");
        Act(() => Button(page, "Finanzamtsbescheinigung").Click());
        // Once a year with a payment is chosen, that payment appears as one line of the
        // certificate with its date, purpose and amount.
        Assert.Contains("01.03.2026  Studiengebühr März  100,00 EUR", Pdf(page.WaitForElement("iframe[title=PDF]")));
    }

    [Fact]
    public async Task TheEnrolmentCertificateOffersEachTermOfACourseStartingInJanuaryOnce()
    {
        await SignIn("greta");
        var page = Open("/profil/bescheinigungen");
        // Fieldset throws until exactly one fieldset with that legend exists, so this waits for
        // the section to render.
        page.WaitForAssertion(() => Fieldset(page, "Immatrikulationsbescheinigung"));

        Act(() => Fieldset(page, "Immatrikulationsbescheinigung").QuerySelector("button[role=combobox]")!.Click());
        // Only entries starting with WS or SS are kept, because the page holds other li elements
        // too; comparing the first four in order shows each term once, since a repeated term would
        // shift the list.
        var semester = page.FindAll("li").Select(li => li.TextContent.Trim()).Where(t => t.StartsWith("WS") || t.StartsWith("SS"));
        Assert.Equal(["WS2024/2025", "SS2025", "WS2025/2026", "SS2026"], semester.Take(4));
    }

    [Fact]
    public async Task APayPalPaymentCountsOnlyOncePayPalHasIt()
    {
        await SignIn("anna");
        var page = Open("/zahlungsverlauf");
        Act(() => page.Find("div[title=PayPal]").Click());
        // The payment component is reached directly so that its PayPal callback can be invoked
        // without the external payment flow.
        var zahlungen = page.FindComponent<Zahlungen>();

        // While PayPal has no record of the payment, the callback ends in the service error dialog
        // and the second payment stays open at its full amount.
        _ = zahlungen.InvokeAsync(zahlungen.Instance.OnPaypalPayed);
        page.WaitForAssertion(() => Assert.Contains(TeilnehmerComponentBaseClass.ServiceErrorMessage, page.Find(".k-dialog").TextContent));
        Act(() => page.Find(".k-dialog button").Click());
        Assert.Equal(100m, (decimal?)ApiData("Zahlungen")[1]["Offen"]);

        // PayPal has the payment only once this test records it.
        ApiAdd("PayPalZahlungen", new { ZahlungID = 2, Betrag = 100m, Datum = DateTime.Now });
        _ = zahlungen.InvokeAsync(zahlungen.Instance.OnPaypalPayed);
        page.WaitForAssertion(() => Assert.Contains("Die Zahlung wurde erfolgreich per PayPal beglichen.", page.Find(".k-dialog").TextContent));
        // After the payment is recorded, the same callback settles the claim, so its open amount
        // drops to zero.
        await Eventually(() => Assert.Equal(0m, (decimal?)ApiData("Zahlungen")[1]["Offen"]));
    }

    [Fact]
    public async Task ExtendingTheSupportPeriodMovesItsEndAndChargesThePrice()
    {
        await SignIn("anna");
        var page = Open("/profil/profil");

        // The button shows before the period has loaded; the booking window needs the period.
        page.WaitForAssertion(() => Assert.Contains("2028", Fieldset(page, "Aktueller Betreuungszeitraum").TextContent));
        Act(() => Button(page, "Kostenpflichtig verlängern").Click());
        // The booking window's two consent boxes are ticked before the booking is sent.
        Act(() => page.Find("#agb").Change(true));
        Act(() => page.Find("#datenschutz").Change(true));
        // The window's button has the same label as the page's button, so it is looked up inside
        // .k-window instead of through Button, and Single fails if the window shows the label
        // twice.
        Act(() => page.FindAll(".k-window button").Single(b => b.TextContent.Trim() == "Kostenpflichtig verlängern").Click());

        // The first course's support period end is moved, and a new claim for the price is stored
        // with its whole amount still open.
        await Eventually(() => Assert.Equal(new DateTime(2029, 3, 30), (DateTime?)ApiData("Teilnehmer")[0]["Kurse"]![0]!["BetreungszeitraumEnde"]));
        await Eventually(() => Assert.Contains(ApiData("Zahlungen"), z => (decimal?)z["Forderung"] == 300m && (decimal?)z["Offen"] == 300m));
    }

    [Fact]
    public async Task AGraduateJoiningTheAlumniCampusBecomesAnAlumnus()
    {
        await SignIn("clara");
        // The join button is looked for on the not-found route.
        var page = Open("/notFound");

        Act(() => Button(page, "Beitreten").Click());

        // Joining sets IsAlumni on the first course of the second learner record in the fixture.
        await Eventually(() => Assert.True((bool?)ApiData("Teilnehmer")[1]["Kurse"]![0]!["IsAlumni"]));
    }

    [Fact]
    public async Task TheMainAddressIsSavedAndOneWithoutPostcodeIsRefused()
    {
        await SignIn("anna");
        var page = Open("/profil/adresse");

        Act(() => page.Find("#Strasse").Change("Neue Straße 5"));
        // The form is found from the field, so the submit goes to the address form that holds it.
        Act(() => page.Find("#Strasse").Closest("form")!.Submit());
        await Eventually(() => Assert.Equal("Neue Straße 5", (string?)ApiData("KontaktAdressen")[0]["Strasse"]));

        // An emptied postcode fails validation: the message appears and the stored postcode keeps
        // its old value, so nothing was saved.
        Act(() => page.Find("#PLZ").Change(""));
        Act(() => page.Find("#PLZ").Closest("form")!.Submit());
        page.WaitForAssertion(() => Assert.Contains("Bitte gib die PLZ an.", page.Markup));
        Assert.Equal("40213", (string?)ApiData("KontaktAdressen")[0]["PLZ"]);
    }

    [Fact]
    public async Task AnOrganisationDocumentOpensAsPdfAndIsTracked()
    {
        await SignIn("anna");
        var page = Open("/profil/organisationsunterlagen");

        // The group header is opened first, as the document button sits inside its group.
        Act(() => page.FindAll("a[role=button]").Single(a => a.TextContent.Contains("Ordnungen")).Click());
        Act(() => Button(page, "Prüfungsordnung").Click());

        Assert.Contains("Die Prüfungsordnung regelt die Fristen.", Pdf(page.WaitForElement("iframe[title=PDF]")));
        // Opening the document writes a tracking record that names the document and the current
        // course key.
        await Eventually(() => Assert.Contains(ApiData("OCTracking"), t => (int?)t["dokument"]?["dokumentId"] == 1 && (string?)t["KursKey"] == "K1"));
    }

    [Fact]
    public async Task AGroupHeaderOfTheOrganisationDocumentsOpensItsOwnGroup()
    {
        await SignIn("anna");
        var page = Open("/profil/organisationsunterlagen");

        // The header text carries the group's count of documents; opening it shows both of them
        // and none from another group.
        Act(() => page.FindAll("a[role=button]").Single(a => a.TextContent.Contains("Merkblätter (2)")).Click());

        page.WaitForAssertion(() => Assert.Contains("Auslandssemester", page.Markup));
        Assert.Contains("Beurlaubung", page.Markup);
        Assert.DoesNotContain("Prüfungsordnung", page.Markup);
    }

    private System.Text.Json.Nodes.JsonObject Message(int id) => ApiData("ForumMessages").Single(m => (int?)m["MessageId"] == id);

    /// <summary>
    /// Last picks the latest match in document order, so where a window repeats a page label the
    /// window's button is clicked; it throws when no button has the text.
    /// </summary>
    private static IElement Button(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string text) =>
        page.FindAll("button").Last(b => b.TextContent.Trim() == text);

    /// <summary>
    /// The legend must match exactly, and Single throws when none or several fieldsets carry it,
    /// which lets the helper serve as a wait inside WaitForAssertion.
    /// </summary>
    private static IElement Fieldset(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string legend) =>
        page.FindAll("fieldset").Single(f => f.QuerySelector("legend")?.TextContent == legend);

    private void ChooseYear(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> page, string jahr)
    {
        // Opens the year dropdown of the tax office fieldset and clicks the entry whose text is
        // exactly the year; Single fails if that year is not offered or is listed twice.
        Act(() => Fieldset(page, "Finanzamtsbescheinigung").QuerySelector("button[role=combobox]")!.Click());
        Act(() => page.FindAll("li").Single(li => li.TextContent.Trim() == jahr).Click());
    }

    /// <summary>The text of the PDF the viewer shows (its data address holds the bytes).</summary>
    private static string Pdf(IElement viewer) =>
        Encoding.Latin1.GetString(Convert.FromBase64String(viewer.GetAttribute("src")!.Split(',')[1].Split('#')[0]));
}
