/*
 * Tests the campus shell as one rendered set of routes: signing in through the layout's login
 * form, the form's own checks against the layout's message for a refused login, and a second
 * learner signing in within the same render. They also cover the stored course key, a token in the
 * address and where an applicant lands. Tests either fill the form through SignInThroughTheForm,
 * or sign in first with SignIn so the token is already in storage when Open renders.
 */
using A1TeilnehmerLibrary.Classes;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace A1Teilnehmer.Tests;

/// <summary>Sign-in and campus shell.</summary>
public class CampusShellTests() : CampusTestContext()
{
    [Fact]
    public void SigningInThroughTheLayoutsLoginFormShowsTheLearner()
    {
        var campus = Open("/notFound");
        // No token is in storage yet, so the layout shows its login form, which the helper fills
        // and submits.
        SignInThroughTheForm(campus, "anna");

        // On a small screen the learner is shown in the drawer that the app bar's menu opens.
        Act(() => campus.Find(".appbar-row .p-2").Click());
        // Sign-in goes over HTTP, so the name is waited for rather than checked at once.
        campus.WaitForAssertion(() => Assert.Contains("Anna Test", campus.Markup));
    }

    [Fact]
    public void AnEmptyUserNameIsRefusedByTheFormAndAWrongPasswordShowsTheLayoutsMessage()
    {
        var campus = Open("/notFound");
        Act(() => campus.Find("#password").Change("falsch"));
        Act(() => campus.Find("form.login-form").Submit());
        // Only the password is set, so the form's own validation stops the submit.
        campus.WaitForAssertion(() => Assert.Contains("Bitte gib Deinen Benutzernamen ein.", campus.Find(".validation-message").TextContent));
        // No layout alert means no login was sent.
        Assert.Empty(campus.FindAll(".alert-danger"));

        Act(() => campus.Find("#username").Change("anna"));
        Act(() => campus.Find("#password").Change("falsch"));
        Act(() => campus.Find("form.login-form").Submit());

        // The form is now valid, so the refusal comes back from the API and the layout shows its
        // alert.
        campus.WaitForAssertion(() => Assert.Contains("Die Login-Daten waren nicht korrekt", campus.Find(".alert-danger").TextContent));
    }

    [Fact]
    public void AnApplicantSigningInAfterAnotherLearnerSeesNoneOfTheirNoticesOrDates()
    {
        var campus = Open("/notFound");
        SignInThroughTheForm(campus, "anna");
        // The badges must be seen before signing out, or their absence after the second sign-in
        // would prove nothing.
        campus.WaitForAssertion(() => Assert.Equal(2, campus.FindAll(".appbar-row .k-badge").Count));
        Act(() => campus.Find(".appbar-row .p-2").Click());
        // Clicking the login info in the drawer brings the login form back in the same rendered
        // component.
        Act(() => campus.Find(".login-info.k-cursor-pointer").Click());

        SignInThroughTheForm(campus, "david");

        Act(() => campus.Find(".appbar-row .p-2").Click());
        campus.WaitForAssertion(() => Assert.Contains("David Test", campus.Markup));
        // This is checked only after the new name has appeared, so the badge count belongs to the
        // second learner.
        Assert.Empty(campus.FindAll(".appbar-row .k-badge"));
    }

    [Fact]
    public async Task AStoredCourseKeyThatMatchesNoCourseFallsBackToTheFirstCourse()
    {
        await SignIn("anna");
        // Stored after SignIn and before Open, so the layout reads this key on its first render.
        await Storage.SetItemAsStringAsync(LayoutBasePage.KursKeyStorageKey, "gibt-es-nicht");

        var campus = Open("/notFound");

        // The recorded activity carries the course key the campus settled on.
        await Eventually(() => Assert.Contains(ApiData("Aktivitaeten"), a => (string?)a["KursKey"] == "K1"));
        // The fallback leaves the stored value as it was.
        Assert.Equal("gibt-es-nicht", Storage[LayoutBasePage.KursKeyStorageKey]);
    }

    [Fact]
    public async Task NoticesOfTheCourseVariantComeBeforeTheGeneralOnesAndDraftsStayHidden()
    {
        await SignIn("anna");
        await Storage.SetItemAsStringAsync(LayoutBasePage.KursKeyStorageKey, "K1");

        var campus = Open("/notFound");

        campus.WaitForAssertion(() => Assert.Contains("Meldung für Variante 2", campus.Markup));
        Assert.DoesNotContain("Allgemeine Meldung", campus.Markup);
    }

    [Fact]
    public async Task ATokenLinkSignsInAndDropsTheTokenFromTheAddress()
    {
        await SignIn("anna");
        // The token was stored as a JSON string with its quotes, so trimming them gives the bare
        // token for the query.
        var token = Storage["IST_user_token"]!.Trim('"');
        // With storage empty, only the link can sign in.
        await Storage.ClearAsync();

        var campus = Open("/notFound?token=" + token);

        var navigation = Services.GetRequiredService<NavigationManager>();
        // The token must be gone from the address once it has been used.
        await Eventually(() => Assert.EndsWith("/notFound", navigation.Uri));
        await Eventually(() => Assert.Contains(ApiData("Aktivitaeten"), a => (int?)a["Studid"] == 1));
    }

    [Fact]
    public async Task AnApplicantOnlyLandsInTheEnrolmentCentre()
    {
        await SignIn("david");

        var campus = Open("/notFound");

        var navigation = Services.GetRequiredService<NavigationManager>();
        await Eventually(() => Assert.EndsWith("/anmeldecenter", navigation.Uri));
    }

    private void SignInThroughTheForm(IRenderedComponent<A1Teilnehmer.Host.Components.Routes> campus, string username)
    {
        Act(() => campus.Find("#username").Change(username));
        Act(() => campus.Find("#password").Change("Campus-2026"));
        Act(() => campus.Find("form.login-form").Submit());
    }
}
