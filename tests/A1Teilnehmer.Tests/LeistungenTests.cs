/*
 * Exercises the records and exams page end to end. Each test signs in, opens the page through
 * OpenLeistungen, clicks through grids, drop-downs, dialogs and windows, and then checks both the
 * markup and the stored records read with ApiData. OpenLeistungen waits for the bookable grid and
 * switches the media queries to the wide layout, so the selectors below assume that layout. Upload
 * does the browser's part by posting the file over HTTP and handing the route's answer to the
 * upload component. Choose, Button, Row and Leistung find elements or records by visible text or
 * id.
 */
using System.Net.Http.Headers;
using A1Teilnehmer.Host.Components;
using AngleSharp.Dom;
using Bunit;
using Telerik.Blazor.Components;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Records and exams (/leistungen): exam dates, exam registration, uploads, medical certificates, web tests.</summary>
public class LeistungenTests() : CampusTestContext("leistungen.json")
{
    [Fact]
    public async Task ABookedExamDateShowsInTheListAndInTheData()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        // The icon carries the title, so the click goes to its parent element, the booking control
        // of the first matching row.
        Act(() => page.Find("i[title='Termin buchen']").ParentElement!.Click());
        Choose(page, "#pruefungsseminar", "Online");
        Choose(page, "#pruefungstermin", "10:00");
        // The click waits until Buchen loses its disabled attribute after the two choices.
        page.WaitForAssertion(() => Assert.False(Button(page, "Buchen").HasAttribute("disabled")));
        Act(() => Button(page, "Buchen").Click());

        page.WaitForAssertion(() => Assert.Contains("Die Klausur wurde erfolgreich gebucht!", page.Find(".k-dialog").TextContent));
        Act(() => page.Find(".k-dialog .btn-primary").Click());
        page.WaitForAssertion(() => Assert.Contains("Online, 10.04.2099 10:00 - 12:00 Uhr", Row(page, "Kostenrechnung").TextContent));
        // Eventually checks stored record 1: it is registered and points at the chosen slot's
        // detail id 111.
        await Eventually(() =>
        {
            var leistung = Leistung(1);
            Assert.True((bool?)leistung["Angemeldet"]);
            Assert.Equal(111, (int?)leistung["SeminarEinheitDetailId"]);
        });
    }

    [Fact]
    public async Task BookingOpensBeforeTheModuleStartsAndDatesChangeOnlyBeforeTheCancellationDeadline()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        // The pattern leaves the formatting of the opening date open.
        Assert.Matches("Du kannst Termine erst ab .*2098.* buchen.", Row(page, "Statistik").InnerHtml);
        // Marketing still offers change or cancel, while Wirtschaftsrecht, past its cancellation
        // deadline, shows no such icon.
        Assert.NotNull(Row(page, "Marketing").QuerySelector("i[title='Termin ändern oder stornieren']"));
        Assert.Null(Row(page, "Wirtschaftsrecht").QuerySelector("i[title='Termin ändern oder stornieren']"));
    }

    [Fact]
    public async Task ASlotAtTheTimeOfAnotherBookingIsRefused()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        Act(() => page.Find("i[title='Termin buchen']").ParentElement!.Click());
        Choose(page, "#pruefungsseminar", "Köln");
        Choose(page, "#pruefungstermin", "09:00");

        // The chosen slot collides with the existing Marketing booking at the same hour. The
        // dialog names that booking, and after the dialog is closed Buchen stays disabled.
        page.WaitForAssertion(() => Assert.Contains("Du hast an diesem Termin um 09:00 Uhr bereits eine Buchung für Marketing", page.Find(".k-dialog").TextContent));
        Act(() => page.Find(".k-dialog .btn-primary").Click());
        page.WaitForAssertion(() => Assert.True(Button(page, "Buchen").HasAttribute("disabled")));
    }

    [Fact]
    public async Task ABookedDateCanBeChangedAndCancelled()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        // Reopens the Marketing booking, moves it to the 13:00 slot and checks that record 2 now
        // points at detail id 102.
        Act(() => Row(page, "Marketing").QuerySelector("i[title='Termin ändern oder stornieren']")!.ParentElement!.Click());
        Choose(page, "#pruefungstermin", "13:00");
        page.WaitForAssertion(() => Assert.False(Button(page, "Termin ändern").HasAttribute("disabled")));
        Act(() => Button(page, "Termin ändern").Click());
        page.WaitForAssertion(() => Assert.Contains("Der Klausurtermin wurde erfolgreich geändert!", page.Find(".k-dialog").TextContent));
        Act(() => page.Find(".k-dialog .btn-primary").Click());
        await Eventually(() => Assert.Equal(102, (int?)Leistung(2)["SeminarEinheitDetailId"]));

        page.WaitForAssertion(() => Assert.Contains("13:00 - 15:00", Row(page, "Marketing").TextContent));
        // Cancelling the same booking resets record 2: no registration and no slot detail id.
        Act(() => Row(page, "Marketing").QuerySelector("i[title='Termin ändern oder stornieren']")!.ParentElement!.Click());
        Act(() => Button(page, "Stornieren").Click());
        page.WaitForAssertion(() => Assert.Contains("Die Klausur wurde erfolgreich storniert!", page.Find(".k-dialog").TextContent));
        await Eventually(() => { Assert.False((bool?)Leistung(2)["Angemeldet"]); Assert.Null(Leistung(2)["SeminarEinheitDetailId"]); });
    }

    [Fact]
    public async Task ExamRegistrationListsTheUnmetPrerequisitesAndStaysClosed()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        // The window lists each unmet prerequisite; with one still open, Anmelden stays disabled
        // even for the Köln date, which is not full.
        Act(() => Button(page, "Prüfungsanmeldung").Click());
        page.WaitForAssertion(() => Assert.Contains("„Statistik“ ist noch nicht bestanden.", page.Markup));
        Choose(page, ".k-window #pruefungsseminar", "Köln");
        Assert.True(Button(page, "Anmelden").HasAttribute("disabled"));
        Assert.DoesNotContain("bereits ausgebucht", page.Markup);

        // The course has no end of its support period; a full date is said to be full all the same.
        Choose(page, ".k-window #pruefungsseminar", "Hamburg");
        page.WaitForAssertion(() => Assert.Contains("Dieser Prüfungstermin ist leider bereits ausgebucht.", page.Markup));
    }

    [Fact]
    public async Task FilesHandedInAreListedDeletableAndSubmitted()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        // The button titled as not yet submitted opens the upload window of the first such record.
        Act(() => page.Find("button[title='Das Dokument wurde noch nicht eingereicht']").Click());
        await Upload(page, "entwurf.txt");
        page.WaitForAssertion(() => Assert.Contains("entwurf.txt", page.Markup));
        Act(() => page.Find(".k-window button[title='Löschen']").Click());
        // While the delete runs the list gives way to a skeleton; it is back once the stand-in answered.
        page.WaitForAssertion(() => { Assert.Empty(page.FindAll(".grid-skeleton")); Assert.DoesNotContain("entwurf.txt", page.Markup); });
        // The deleted file must also be gone from the stored uploads, not just from the list.
        await Eventually(() => Assert.DoesNotContain(ApiData("Uploads"), u => (string?)u["Dateiname"] == "entwurf.txt"));

        await Upload(page, "loesung.txt");
        Act(() => page.Find("#cbEigenstaendingkeitsErklaerung").Change(true));
        Act(() => Button(page, "Abgeben").Click());

        page.WaitForAssertion(() => Assert.Contains("Die Arbeit wurde erfolgreich eingereicht.", page.Find(".k-dialog").TextContent));
        // Handing in moves record 5 to work step 2 and ties the uploaded solution to record 5.
        await Eventually(() => Assert.Equal(2, (int?)Leistung(5)["Arbeitsschritt"]));
        await Eventually(() => Assert.Equal(5, (int?)ApiData("Uploads").Single(u => (string?)u["Dateiname"] == "loesung.txt")["ModulLzDetailId"]));
    }

    [Fact]
    public async Task AnAttemptsDocumentButtonListsTheAttemptsFiles()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        // Expands the row's hierarchy cell, then opens the document list from the button in the
        // detail row.
        Act(() => Row(page, "Einsendeaufgabe Kosten").QuerySelector(".k-hierarchy-cell button")!.Click());
        Act(() => page.Find(".k-detail-row button").Click());

        // Several windows may be open, so the check passes if any one of them lists the attempt's
        // file.
        page.WaitForAssertion(() => Assert.Contains(page.FindAll(".k-window"), window => window.TextContent.Contains("versuch1.txt")));
    }

    [Fact]
    public async Task AMedicalCertificateIsKeptOnlyWithItsFile()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        // Saving without a file must be refused with a message. Only after an upload does Save add
        // the row and exactly one stored certificate for record 3.
        Act(() => page.Find("button[data-command=Add]").Click());
        Choose(page, ".k-window button[role=combobox]", "Wirtschaftsrecht");
        Act(() => Button(page, "Speichern").Click());
        page.WaitForAssertion(() => Assert.Contains("Bitte laden Sie eine Datei hoch!", page.Markup));

        await Upload(page, "attest.pdf");
        Act(() => Button(page, "Speichern").Click());

        page.WaitForAssertion(() => Assert.Contains("Wirtschaftsrecht", page.FindAll("tr").Last().TextContent));
        await Eventually(() => Assert.Equal(3, (int?)Assert.Single(ApiData("Atteste"))["ModulLzDetailId"]));
    }

    [Fact]
    public async Task AWebTestIsScoredByTheRightAnswersAndCountsAsAnAttempt()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        Act(() => Row(page, "Webtest Buchführung").QuerySelector("button[title='Webtest starten']")!.Click());
        // Ticks the options with ids 1 and 4. The result of one point out of two fails the web
        // test, yet it still counts as attempt 1 and gets a VoterId.
        Act(() => page.Find("input[id='1']").Change(true));
        Act(() => page.Find("input[id='4']").Change(true));
        Act(() => Button(page, "Webtest abschließen").Click());

        page.WaitForAssertion(() => Assert.Contains("Du hast 1 von 2 Punkten erreicht. Damit hast Du den Webtest nicht bestanden.", page.Markup));
        await Eventually(() =>
        {
            var leistung = Leistung(6);
            Assert.Equal(1, (int?)leistung["Versuch"]);
            Assert.False((bool?)leistung["Bestanden"]);
            Assert.NotNull(leistung["VoterId"]);
        });
    }

    [Fact]
    public async Task AWebTestThatIsMissingOrAResultTheServerCannotGiveShowsTheCodesMessages()
    {
        await SignIn("anna");
        var page = OpenLeistungen();

        // Starting this web test gives the not-available message; after that is closed, asking for
        // its result gives the connection error message.
        Act(() => Row(page, "Webtest Steuern").QuerySelector("button[title='Webtest starten']")!.Click());
        page.WaitForAssertion(() => Assert.Contains("Der Webtest kann aktuell nicht durchgeführt werden.", page.Find(".k-dialog").TextContent));
        Act(() => page.Find(".k-dialog .btn-primary").Click());

        Act(() => Row(page, "Webtest Steuern").QuerySelector("button[title='Ergebnis anzeigen']")!.Click());
        page.WaitForAssertion(() => Assert.Contains("Fehler bei der Verbindung zum Datendienst!", page.Find(".k-dialog").TextContent));
    }

    [Fact]
    public async Task ALearnerWithoutRecordsSeesNoGroups()
    {
        // The second learner has no records, so the tab strip renders without a single tab; the
        // heading check waits for the page first.
        await SignIn("ben");
        var page = Open("/leistungen");

        page.WaitForAssertion(() => Assert.Contains("Prüfungsleistungen", page.Markup));
        page.WaitForAssertion(() => Assert.NotNull(page.Find(".k-tabstrip")));
        Assert.Empty(page.FindAll(".k-tabstrip-items .nav-link"));
    }

    /// <summary>Opens the page once the records are there, on a wide window.</summary>
    private IRenderedComponent<Routes> OpenLeistungen()
    {
        var page = Open("/leistungen");
        // Waits until the bookable grid has rows, so later Row and Button lookups find them.
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".teilnehmer-buchbare-leistungen tr")));
        // The browser reports a 1500px wide window to every media query.
        foreach (var query in page.FindComponents<TelerikMediaQuery>())
        {
            // Each query is told it matches when its media string contains min-width and not
            // otherwise, so the wide-layout markup shows. Wait blocks until each change handler
            // has run before the next one starts.
            page.InvokeAsync(() => query.Instance.OnChange.InvokeAsync(query.Instance.Media.Contains("min-width"))).Wait();
        }
        return page;
    }

    /// <summary>
    /// Posts a file to the upload route as the browser does and tells the open upload field
    /// that it succeeded with the route's answer.
    /// </summary>
    private async Task Upload(IRenderedComponent<Routes> page, string name)
    {
        // Posts the file in a multipart form under the field name file, with a text/plain body,
        // and reads the route's reply as a string.
        using var http = new HttpClient();
        using var form = new MultipartFormDataContent { { new ByteArrayContent("Inhalt"u8.ToArray()) { Headers = { ContentType = new MediaTypeHeaderValue("text/plain") } }, "file", name } };
        var answer = await (await http.PostAsync(ApiUrl + "api/upload/save", form)).Content.ReadAsStringAsync();
        // The reply becomes the ResponseText of a success event with status 200, raised on the
        // last rendered upload component, so the page handles it as if the browser had uploaded
        // the file.
        var upload = page.WaitForComponents<TelerikUpload>().Last();
        await page.InvokeAsync(() => upload.Instance.OnSuccess.InvokeAsync(new UploadSuccessEventArgs
        {
            Files = [new() { Name = name }],
            Operation = UploadOperationType.Upload,
            Request = new() { Status = 200, ResponseText = answer }
        }));
    }

    private void Choose(IRenderedComponent<Routes> page, string dropDown, string text)
    {
        // Waits until the drop-down has no disabled attribute before opening it; the first option
        // containing the text is clicked, and if there is none, First throws.
        page.WaitForAssertion(() => Assert.False(page.Find(dropDown).HasAttribute("disabled")));
        Act(() => page.Find(dropDown).Click());
        Act(() => page.FindAll("li[role=option]").First(option => option.TextContent.Contains(text)).Click());
    }

    /// <summary>
    /// Returns the first button whose trimmed text equals the label exactly, and throws if there is
    /// none.
    /// </summary>
    private static IElement Button(IRenderedComponent<Routes> page, string text) =>
        page.FindAll("button").First(button => button.TextContent.Trim() == text);

    /// <summary>
    /// Returns the first row in document order whose text contains the title; a row wrapping a
    /// nested grid comes before the rows inside it.
    /// </summary>
    private static IElement Row(IRenderedComponent<Routes> page, string titel) =>
        page.FindAll("tr").First(row => row.TextContent.Contains(titel));

    /// <summary>
    /// Returns the single stored record with this ModulLzDetailId; Single throws if there is none
    /// or more than one.
    /// </summary>
    private System.Text.Json.Nodes.JsonObject Leistung(int modulLzDetailId) =>
        ApiData("Leistungen").Single(l => (int?)l["ModulLzDetailId"] == modulLzDetailId);
}
