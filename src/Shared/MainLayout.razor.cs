/*
 * Chooses the page shell by authentication state and sits inside TelerikLayout. Signed-in users
 * get a header row with the course picker and the Info strip, with the routed Body below it. All
 * of this is wrapped in a cascading value that provides Teilnehmer by name. Other users get the
 * shared login form, wired to OnValidSubmitHandler and OnPasswortVergessenSubmit, followed by an
 * error alert when Error has text.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Authorization;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Login;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.Bildungspartner;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;

namespace A1TeilnehmerLibrary.Shared
{
    [Layout(typeof(TelerikLayout))]
    public class MainLayout : A1TeilnehmerLibrary.Classes.LayoutBasePage
	{
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // HeadContent is opened with no content, so it adds nothing to the document head.
            builder.OpenComponent<HeadContent>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\r\n\r\n");

            builder.OpenComponent<AuthorizeView>(2);
            // Both state templates ignore their AuthenticationState argument; which one renders is
            // decided by AuthorizeView's own check.
            builder.AddAttribute(3, "Authorized", (RenderFragment<AuthenticationState>)(authorizedState => authorized =>
            {
                // Body is rendered inside this cascading value, so routed pages can receive
                // Teilnehmer through a cascading parameter named Teilnehmer.
                authorized.OpenComponent<CascadingValue<CampusTeilnehmerViewModel>>(4);
                authorized.AddComponentParameter(5, "Value", Teilnehmer);
                authorized.AddComponentParameter(6, "Name", "Teilnehmer");
                authorized.AddComponentParameter(7, "ChildContent", (RenderFragment)(page =>
                {
                    page.OpenElement(8, "div");
                    page.AddAttribute(9, "class", "page");
                    page.OpenElement(10, "div");
                    page.AddAttribute(11, "class", "main");

                    page.OpenElement(12, "div");
                    page.AddAttribute(13, "class", "top-row px-1");
                    page.OpenComponent<Kurspicker>(14);
                    page.AddComponentParameter(15, "Kurse", Teilnehmer.Kurse);
                    page.AddComponentParameter(16, "SelectedKurs", SelectedKurs);
                    page.CloseComponent();
                    page.AddContent(17, "  ");
                    page.OpenComponent<Info>(18);
                    page.CloseComponent();
                    page.CloseElement();
                    page.AddMarkupContent(19, "\r\n\r\n                    ");

                    page.OpenElement(20, "div");
                    page.AddAttribute(21, "class", "content px-1");
                    // Body holds the routed page, so page content sits below the header row and
                    // within the cascading value.
                    page.AddContent(22, Body);
                    page.CloseElement();

                    page.CloseElement();
                    page.CloseElement();
                }));
                authorized.CloseComponent();
            }));
            builder.AddAttribute(23, "NotAuthorized", (RenderFragment<AuthenticationState>)(notAuthorizedState => notAuthorized =>
            {
                notAuthorized.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Login.Login>(24);
                notAuthorized.AddComponentParameter(25, "OnValidSubmit", EventCallback.Factory.Create<LoginAttributViewModel>(this, OnValidSubmitHandler));
                notAuthorized.AddComponentParameter(26, "ShowPasswortVergessen", true);
                notAuthorized.AddComponentParameter(27, "OnPasswortVergessenSubmit", EventCallback.Factory.Create<PasswortVergessenAttributViewModel>(this, OnPasswortVergessenSubmit));
                notAuthorized.CloseComponent();
                notAuthorized.AddMarkupContent(28, "\r\n\r\n        <br>");
                // IsNullOrWhiteSpace keeps the alert out when Error is null, empty or only spaces,
                // so a blank message never produces an empty red box.
                if (!string.IsNullOrWhiteSpace(Error))
                {
                    notAuthorized.OpenElement(29, "div");
                    notAuthorized.AddAttribute(30, "class", "alert alert-danger");
                    notAuthorized.AddContent(31, Error);
                    notAuthorized.CloseElement();
                }
            }));
            builder.CloseComponent();
        }
    }
}
