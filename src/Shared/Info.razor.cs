/*
 * Renders the signed-in participant's header strip: a name-and-ID label, a logout icon, and one
 * Telerik tooltip that shows the title text of both. The participant arrives as a cascading
 * parameter, so every value is read with null-propagation. The strip therefore still renders, with
 * empty text and ID 0, before a participant is supplied. Clicking the icon awaits the injected
 * service's Logout and then re-renders this component.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public class Info : ComponentBase
    {
        [CascadingParameter]
        public lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.CampusTeilnehmerViewModel? Teilnehmer { get; set; }

        [Inject]
        private lorvirex.AcademyOne.DomainLayer.Core.Constants.FontAwesomeIconClasses fontawesome { get; set; } = default!;

        [Inject]
        private A1TeilnehmerLibrary.Classes.AuthenticationService serviceProvider { get; set; } = default!;
        public async Task OnLogout()
        {
            await serviceProvider.Logout();
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers stay fixed literals so the renderer can match frames between renders; a
        /// new element needs a new unused number, not a shift of the existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikTooltip>(0);
            builder.AddComponentParameter(1, "TargetSelector", ".login-info[title], .login-info i[title]");
            builder.AddComponentParameter(2, "Position", TooltipPosition.Bottom);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");

            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "login-info me-2");
            builder.AddAttribute(6, "title", Teilnehmer?.CurrentKurs?.StudiengangMitKursKey ?? "");
            builder.AddContent(7, Teilnehmer?.Vorname);
            builder.AddContent(8, " ");
            builder.AddContent(9, Teilnehmer?.Nachname);
            builder.AddContent(10, " ");
            // With no participant the ID falls back to 0, so the label then reads as two spaces
            // followed by 0.
            builder.AddContent(11, Teilnehmer?.Studid ?? 0);
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n");

            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLogout));
            builder.AddAttribute(15, "class", "login-info k-cursor-pointer");
            builder.OpenElement(16, "i");
            builder.AddAttribute(17, "class", fontawesome.Logout);
            builder.AddAttribute(18, "title", "Log out");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
