/*
 * Renders the participant start page: a bottom-centred notification host, a medium-down media
 * query and one platform-specific start component, all fed from StartseiteInfos. On initialization
 * the page fetches the start-page info for the current participant. Depending on its flags, it
 * then loads the tax-office notice and the supervision-period notice from the text service, and
 * finally the special announcement from the CMS. Each loader pushes its text into the captured
 * TelerikNotification, so notices stack in that call order. A Forbidden response logs the user
 * out, and any other failure shows the service error dialog.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using CMS.Data.HttpClients;
using CMS.Data.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using System.Net;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;

namespace A1TeilnehmerLibrary.Pages
{
    [Route("/")]
    public class Index : TeilnehmerBasePage
    {
        [Inject]
        private AuthenticationService authenticationService { get; set; }

        [Inject]
        private CMSHttpClient cmsHttpClient { get; set; }

        [Inject]
        private ITeilnehmerHttpClient teilnehmerHttpClient { get; set; }
        /// <summary>
        /// Local storage key under which LoadHinweisFinanzamt records when the tax-office notice
        /// was last shown.
        /// </summary>
        private const string FinanzamtStorageKey = "FinanzamtStorageKey";

        public CampusStartseiteInfosViewModel? StartseiteInfos { get; set; }
        private TelerikNotification NotificationComponent { get; set; }
        private NewsViewModel sonderNews { get; set; }
        private A1TexteViewModel hinweisBetreuungszeitraum { get; set; }
        private A1TexteViewModel hinweisFinanzamt { get; set; }
        private bool isMediumDown { get; set; }

        /// <summary>
        /// Set after the first LoadSondermeldung run, whether or not the request succeeded, so the
        /// announcement is fetched at most once per page instance.
        /// </summary>
        private bool SondermeldungLoaded { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each notification renders its Text as raw markup inside a div, so HTML in the texts
            // appears formatted rather than escaped. Sequence numbers 4 and 5 belong to this
            // separate template builder.
            RenderFragment<NotificationModel> notificationTemplate = context => templateBuilder =>
            {
                templateBuilder.OpenElement(4, "div");
                templateBuilder.AddContent(5, new MarkupString(context.Text));
                templateBuilder.CloseElement();
            };

            builder.OpenComponent<TelerikNotification>(0);
            builder.AddComponentParameter(1, "HorizontalPosition", NotificationHorizontalPosition.Center);
            builder.AddComponentParameter(2, "VerticalPosition", NotificationVerticalPosition.Bottom);
            builder.AddAttribute(3, "Template", notificationTemplate);
            // The reference is captured only after a render. The loaders call Show through a
            // null-conditional, so no notification appears while the reference is still null.
            builder.AddComponentReferenceCapture(6, component => NotificationComponent = (TelerikNotification)component);
            builder.CloseComponent();

            builder.OpenComponent<TelerikMediaQuery>(8);
            builder.AddComponentParameter(9, "Media", WindowBreakPoints.MediumDown);
            // The callback stores whether the viewport currently matches the medium-down
            // breakpoint.
            builder.AddComponentParameter(10, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isMediumDown = matches));
            builder.CloseComponent();

            // A null AppSettings or an unlisted platform renders only the notification host and
            // the media query, with no start component. StartseiteInfos is passed even while it is
            // still null, before loading finishes.
            switch (AppSettings?.Plattform)
            {
                case "IST":
                    {
                        builder.OpenComponent<Start>(11);
                        builder.AddComponentParameter(12, "StartseiteInfos", StartseiteInfos);
                        builder.AddComponentParameter(13, "ShowSpecials", true);
                        builder.CloseComponent();

                        break;
                    }
                case "DORBEDEX":
                    {
                        builder.OpenComponent<StartDORBEDEX>(14);
                        builder.AddComponentParameter(15, "StartseiteInfos", StartseiteInfos);
                        builder.CloseComponent();

                        break;
                    }
                case "Studieninstitut":
                    {
                        builder.OpenComponent<StartStudieninstitut>(16);
                        builder.AddComponentParameter(17, "StartseiteInfos", StartseiteInfos);
                        builder.CloseComponent();

                        break;
                    }
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // The start info is fetched only for a known participant and only while none is held
            // yet. With no participant nothing loads, and the start components receive null.
            if (CampusTeilnehmer != null && StartseiteInfos == null)
            {
                BaseTeilnehmer baseTeilnehmer = new BaseTeilnehmer(CampusTeilnehmer);
                (HttpResponseMessage a1OnlineCampusMessage, CampusStartseiteInfosViewModel? startseiteInfos) = await
                    teilnehmerHttpClient.GetTeilnehmerStartseiteInfosAsync(baseTeilnehmer);

                if (a1OnlineCampusMessage.IsSuccessStatusCode && startseiteInfos != null)
                {
                    StartseiteInfos = startseiteInfos;

                    // Notices load in a fixed order: tax office, supervision period, then the
                    // special announcement. The announcement is requested on every successful load
                    // regardless of the flags.
                    if (startseiteInfos.ShowHinweisFinanzamt)
                    {
                        await LoadHinweisFinanzamt();
                    }

                    if (startseiteInfos.ShowHinweisBetreuungszeitraum)
                    {
                        await LoadHinweisBetreuungszeitraum();
                    }

                    await LoadSondermeldung();
                }
                else
                {
                    // A 403 ends the session via logout instead of showing an error. A success
                    // status with null data also reaches this branch and shows the error dialog.
                    if (a1OnlineCampusMessage.StatusCode == HttpStatusCode.Forbidden)
                    {
                        await authenticationService.Logout();
                    }
                    else
                    {
                        await this.Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                    }
                }
            }
        }

        /// <summary>
        /// Picks a CMS template id from platform and role, requests the matching special
        /// announcement for the current course, and shows it as a persistent info notification.
        /// Course values are null-propagated, so a missing course sends nulls.
        /// </summary>
        private async Task LoadSondermeldung()
        {
            if (!SondermeldungLoaded)
            {
                // Stays 0 for Studieninstitut, for unknown platforms, and for IST users whose role
                // is neither Student nor Verwaltungspartner; the request is still sent with 0.
                // Example: IST with role Verwaltungspartner yields OCSondermeldungZVP.
                int templateId = 0;

                switch (AppSettings?.Plattform)
                {
                    case "IST":
                        {
                            if (CampusTeilnehmer?.CurrentKurs?.Rolle == CampusRolle.Student)
                            {
                                templateId = (int)CMSTemplateIdEnum.OCSondermeldungStudienzentrum;
                            }

                            if (CampusTeilnehmer?.CurrentKurs?.Rolle == CampusRolle.Verwaltungspartner)
                            {
                                templateId = (int)CMSTemplateIdEnum.OCSondermeldungZVP;
                            }

                            break;
                        }
                    case "DORBEDEX":
                        {
                            templateId = (int)CMSTemplateIdEnum.OCSondermeldungDORBEDEX;

                            break;
                        }
                }

                (HttpResponseMessage response, NewsViewModel? news) = await cmsHttpClient.GetOCSondermeldung(templateId, CampusTeilnehmer?.CurrentKurs?.KursKey, CampusTeilnehmer?.CurrentKurs?.StudiengangKey, CampusTeilnehmer?.CurrentKurs?.Bereich, CampusTeilnehmer?.CurrentKurs?.Studiengang);

                if (response.IsSuccessStatusCode && news != null)
                {
                    sonderNews = news;

                    // DORBEDEX shows the teaser text; other platforms show only the headline.
                    if (AppSettings?.Plattform == "DORBEDEX")
                    {
                        // CloseAfter 0 keeps the notification open until the user closes it. The
                        // same setting is used for every notice on this page.
                        NotificationComponent?.Show(new NotificationModel()
                        {
                            Text = sonderNews.AnleserNL,
                            ThemeColor = "info",
                            CloseAfter = 0
                        });
                    }
                    else
                    {
                        NotificationComponent?.Show(new NotificationModel()
                        {
                            Text = sonderNews.Headline,
                            ThemeColor = "info",
                            CloseAfter = 0
                        });
                    }
                }

                SondermeldungLoaded = true;
            }
        }

        /// <summary>
        /// Shows the first text returned for the supervision-period key as a persistent warning
        /// notification. A failed request or an empty list shows nothing.
        /// </summary>
        private async Task LoadHinweisBetreuungszeitraum()
        {
            (HttpResponseMessage responseCmsTexte, List<A1TexteViewModel>? cmsTexte) = await texteService.GetTexteAsync("TeilnehmerCampus_Startseite_HinweisBetreuungszeitraum");

            if (responseCmsTexte.IsSuccessStatusCode)
            {
                hinweisBetreuungszeitraum = cmsTexte?.FirstOrDefault();

                if (hinweisBetreuungszeitraum != null)
                {
                    NotificationComponent?.Show(new NotificationModel()
                    {
                        Text = hinweisBetreuungszeitraum.Text,
                        ThemeColor = "warning",
                        CloseAfter = 0
                    });
                }
            }
        }

        /// <summary>
        /// Shows the tax-office notice at most once per day per browser, using the timestamp kept
        /// under FinanzamtStorageKey.
        /// </summary>
        private async Task LoadHinweisFinanzamt()
        {
            (HttpResponseMessage response, List<A1TexteViewModel>? a1Texte) = await texteService.GetTexteAsync("TeilnehmerCampus_Startseite_HinweisFinanzamt");

            if (response.IsSuccessStatusCode)
            {
                DateTime? dateTime = await LocalStorage.GetItemAsync<DateTime?>(FinanzamtStorageKey);

                // Shown when no timestamp is stored or the stored one is more than a day old.
                // Example: with 08:00 stored, the notice stays hidden until after 08:00 the next
                // day.
                if (dateTime == null || dateTime.Value.AddDays(1) < DateTime.Now)
                {
                    hinweisFinanzamt = a1Texte?.FirstOrDefault();

                    if (hinweisFinanzamt != null)
                    {
                        NotificationComponent?.Show(new NotificationModel()
                        {
                            Text = hinweisFinanzamt.Text,
                            ThemeColor = "info",
                            CloseAfter = 0
                        });
                    }

                    // The timestamp is written whenever this branch runs, even if no text was
                    // returned, so an empty result also defers the next check by a day.
                    await LocalStorage.SetItemAsync(FinanzamtStorageKey, DateTime.Now);
                }
            }
        }
    }
}
