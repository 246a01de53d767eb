using Bunit;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>The AI prompt window of the layouts: answers from the course's documents, citations, copy and retry.</summary>
public class AIPromptTests() : CampusTestContext("aiprompt.json")
{
    /// <summary>The first render of the campus loads the learner, his notices and the page one after another.</summary>
    private static readonly TimeSpan Loading = TimeSpan.FromSeconds(30);

    [Fact]
    public async Task AQuestionIsAnsweredFromTheCoursesDocumentsAndACitationOpensItsDocument()
    {
        await SignIn("anna");
        var page = Ask("Wann kann ich Klausuren schreiben?");

        page.WaitForAssertion(() => Assert.Contains("„Klausuren schreibst Du im März und im Juli.“", page.Find(".k-prompt-output").TextContent), Loading);
        Assert.Contains("Quelle: ", page.Find(".k-prompt-output").TextContent);
        Assert.DoesNotContain("Lehrgang", page.Markup);

        page.Find(".k-prompt-output a[role=button]").Click();
        page.WaitForAssertion(() => Assert.StartsWith("data:application/pdf;base64,", page.Find(".k-window iframe").GetAttribute("src")), Loading);
        Assert.Contains("Prüfungsordnung", page.Markup);
    }

    [Fact]
    public async Task CopyTakesTheAnswerAndRetryAsksAgainInItsPlace()
    {
        await SignIn("anna");
        var page = Ask("Wann kann ich Klausuren schreiben?");
        page.WaitForAssertion(() => Assert.Contains("Klausuren schreibst Du", page.Find(".k-prompt-output").TextContent), Loading);

        page.FindAll(".k-prompt-output button").Single(b => b.TextContent == "Kopieren").Click();
        Assert.Contains("Klausuren schreibst Du", (string)JSInterop.VerifyInvoke("copyTextToClipboard").Arguments[0]!);

        page.FindAll(".k-prompt-header button").Single(b => b.TextContent == "Eingabe").Click();
        page.Find("textarea.k-prompt-textarea").Input("Wie stelle ich einen Antrag auf Beurlaubung?");
        page.FindAll(".k-prompt-header button").Single(b => b.TextContent == "Ausgabe").Click();
        page.FindAll(".k-prompt-output button").Single(b => b.TextContent == "Wiederholen").Click();

        page.WaitForAssertion(() => Assert.Contains("Beurlaubung stellst Du", Assert.Single(page.FindAll(".k-prompt-output")).TextContent), Loading);
    }

    [Fact]
    public async Task ACourseWithoutSearchIndexAndAFailedCallGetTheCodesOwnMessages()
    {
        await SignIn("anna");
        await Storage.SetItemAsStringAsync(A1TeilnehmerLibrary.Classes.LayoutBasePage.KursKeyStorageKey, "K2");
        var page = Ask("Wann kann ich Klausuren schreiben?");
        page.WaitForAssertion(() => Assert.Contains("Dieser Studiengang enthält aktuell keine Datenquelle für KI-Funktionen.", page.Find(".k-prompt-output").TextContent), Loading);

        await Storage.SetItemAsStringAsync(A1TeilnehmerLibrary.Classes.LayoutBasePage.KursKeyStorageKey, "K1");
        page = Open("/notFound");
        page.WaitForElement("#floating-ai-button button", Loading).Click();
        await Storage.RemoveItemAsync("IST_user_token");
        page.Find("textarea.k-prompt-textarea").Input("Wann kann ich Klausuren schreiben?");
        page.Find("button.k-prompt-generate").Click();
        page.WaitForAssertion(() => Assert.Contains("Aktuell ist keine Abfrage möglich.", page.Find(".k-prompt-output").TextContent), Loading);
    }

    [Fact]
    public async Task TheAssistantButtonFollowsTheCourseAlsoWhenItIsChosenInTheDrawer()
    {
        await SignIn("anna");
        var page = Open("/notFound");
        page.WaitForElement("#floating-ai-button", Loading);

        page.Find(".appbar-row .p-2").Click();
        page.WaitForElement(".drawer .k-dropdownlist [role=combobox]").Click();
        page.FindAll("li[role=option]").Single(o => o.TextContent.Contains("K3")).Click();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll("#floating-ai-button")), Loading);
    }

    /// <summary>Opens the campus, the assistant from its floating button, and asks.</summary>
    private IRenderedComponent<A1Teilnehmer.Host.Components.Routes> Ask(string frage)
    {
        var page = Open("/notFound");
        page.WaitForElement("#floating-ai-button button", Loading).Click();
        page.Find("textarea.k-prompt-textarea").Input(frage);
        page.Find("button.k-prompt-generate").Click();
        return page;
    }
}
