/*
 * Drives the floating AI assistant through the rendered campus. Each test signs in, sends a
 * question with Ask or by hand, and then checks the answer panel, the JS interop calls it makes,
 * or the messages for a course without an index and for a failed call. Ask bundles the opening
 * steps and returns the rendered routes component for further checks.
 */
using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>The AI prompt window of the layouts: answers from the course's documents, citations, copy and retry.</summary>
public class AIPromptTests() : CampusTestContext("aiprompt.json")
{
    [Fact]
    public async Task AQuestionIsAnsweredFromTheCoursesDocumentsAndACitationOpensItsDocument()
    {
        await SignIn("anna");
        var page = Ask("Wann kann ich Klausuren schreiben?");

        // WaitForAssertion retries until the answer arrives; the quoted passage is the text taken
        // from the course document.
        page.WaitForAssertion(() => Assert.Contains("„Klausuren schreibst Du im März und im Juli.“", page.Find(".k-prompt-output").TextContent));
        Assert.Contains("Quelle: ", page.Find(".k-prompt-output").TextContent);
        // Checks the whole markup, so the word may appear nowhere on the page.
        Assert.DoesNotContain("Lehrgang", page.Markup);

        // The citation is an anchor with a button role; clicking it opens a window whose iframe
        // holds the document as a base64 PDF data URI.
        Act(() => page.Find(".k-prompt-output a[role=button]").Click());
        page.WaitForAssertion(() => Assert.StartsWith("data:application/pdf;base64,", page.Find(".k-window iframe").GetAttribute("src")));
        Assert.Contains("Prüfungsordnung", page.Markup);
    }

    [Fact]
    public async Task CopyTakesTheAnswerAndRetryAsksAgainInItsPlace()
    {
        await SignIn("anna");
        var page = Ask("Wann kann ich Klausuren schreiben?");
        page.WaitForAssertion(() => Assert.Contains("Klausuren schreibst Du", page.Find(".k-prompt-output").TextContent));

        Act(() => page.FindAll(".k-prompt-output button").Single(b => b.TextContent == "Kopieren").Click());
        // VerifyInvoke fails unless copyTextToClipboard was called through JS interop; its first
        // argument is the copied text.
        Assert.Contains("Klausuren schreibst Du", (string)JSInterop.VerifyInvoke("copyTextToClipboard").Arguments[0]!);

        // Replacing the question in the input view and switching back shows that retry sends the
        // text now in the textarea, not the first question.
        Act(() => page.FindAll(".k-prompt-header button").Single(b => b.TextContent == "Eingabe").Click());
        Act(() => page.Find("textarea.k-prompt-textarea").Input("Wie stelle ich einen Antrag auf Beurlaubung?"));
        Act(() => page.FindAll(".k-prompt-header button").Single(b => b.TextContent == "Ausgabe").Click());
        Act(() => page.FindAll(".k-prompt-output button").Single(b => b.TextContent == "Wiederholen").Click());

        // Assert.Single shows that the new answer replaces the old output rather than being added
        // beside it.
        page.WaitForAssertion(() => Assert.Contains("Beurlaubung stellst Du", Assert.Single(page.FindAll(".k-prompt-output")).TextContent));
    }

    [Fact]
    public async Task APassageWithAnAddressInAngleBracketsIsShownAsItsText()
    {
        await SignIn("anna");
        var page = Ask("Wohin schicke ich den Antrag?");

        // The angle-bracketed part must stay in the text content instead of being taken as a
        // markup tag.
        page.WaitForAssertion(() => Assert.Contains("„Den Antrag schickst Du an <studienservice@campus.example>.“", page.Find(".k-prompt-output").TextContent));
    }

    [Fact]
    public async Task ACourseWithoutSearchIndexAndAFailedCallGetTheCodesOwnMessages()
    {
        await SignIn("anna");
        // The stored course key is switched before the page opens, so the assistant works on that
        // course.
        await Storage.SetItemAsStringAsync(A1TeilnehmerLibrary.Classes.LayoutBasePage.KursKeyStorageKey, "K2");
        var page = Ask("Wann kann ich Klausuren schreiben?");
        page.WaitForAssertion(() => Assert.Contains("Dieser Studiengang enthält aktuell keine Datenquelle für KI-Funktionen.", page.Find(".k-prompt-output").TextContent));

        await Storage.SetItemAsStringAsync(A1TeilnehmerLibrary.Classes.LayoutBasePage.KursKeyStorageKey, "K1");
        page = Open("/notFound");
        Act(() => page.Find("#floating-ai-button button").Click());
        // The token is removed only after the assistant is open, so the window is there but the
        // question is sent without it.
        await Storage.RemoveItemAsync("IST_user_token");
        Act(() => page.Find("textarea.k-prompt-textarea").Input("Wann kann ich Klausuren schreiben?"));
        Act(() => page.Find("button.k-prompt-generate").Click());
        page.WaitForAssertion(() => Assert.Contains("Aktuell ist keine Abfrage möglich.", page.Find(".k-prompt-output").TextContent));
    }

    [Fact]
    public async Task TheAssistantButtonFollowsTheCourseAlsoWhenItIsChosenInTheDrawer()
    {
        await SignIn("anna");
        var page = Open("/notFound");
        page.WaitForElement("#floating-ai-button");

        // Picks course K3 in the drawer's drop-down; the button must vanish without the page being
        // opened again.
        Act(() => page.Find(".appbar-row .p-2").Click());
        Act(() => page.Find(".drawer .k-dropdownlist [role=combobox]").Click());
        Act(() => page.FindAll("li[role=option]").Single(o => o.TextContent.Contains("K3")).Click());

        page.WaitForAssertion(() => Assert.Empty(page.FindAll("#floating-ai-button")));
    }

    [Fact]
    public void TheAssistantButtonIsThereRightAfterSigningInThroughTheForm()
    {
        // Signs in through the login form itself rather than through SignIn, with no fresh page
        // afterwards.
        var page = Open("/notFound");
        Act(() => page.Find("#username").Change("anna"));
        Act(() => page.Find("#password").Change("Campus-2026"));
        Act(() => page.Find("form.login-form").Submit());

        page.WaitForElement("#floating-ai-button");
    }

    /// <summary>Opens the campus, the assistant from its floating button, and asks.</summary>
    private IRenderedComponent<A1Teilnehmer.Host.Components.Routes> Ask(string frage)
    {
        var page = Open("/notFound");
        Act(() => page.Find("#floating-ai-button button").Click());
        Act(() => page.Find("textarea.k-prompt-textarea").Input(frage));
        Act(() => page.Find("button.k-prompt-generate").Click());
        return page;
    }
}
