/*
 * Builds the learner campus layout by hand in a render tree, with a login screen for signed-out
 * users and a full page frame for signed-in ones. BuildRenderTree always emits the head links and
 * a medium-down media query, then lets AuthorizeView choose between RenderLogin and
 * RenderAuthorized. The authorized frame adds the AI prompt, notification and appointment windows,
 * two more media queries, and RenderPage, with the current learner cascaded to everything inside.
 * Media-query callbacks and event handlers write private flags such as isMediumDown, IsXXL, the
 * window visibility flags, showAIButton and currentPage, and each later render reads them to
 * choose a layout branch. Initialization loads the learner profile once for certain course states,
 * and HasRendered gates the course pickers, menus and drawer.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.Bildungspartner;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.Blazor;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// This layout is itself nested in TelerikLayout, so everything it renders ends up inside that
    /// layout's Body.
    /// </summary>
    [Layout(typeof(TelerikLayout))]
    public class LayoutIST : LayoutBasePage
    {
        /// <summary>
        /// Set on the first initialization that finds a current course, so a repeated
        /// OnInitializedAsync on the same instance neither reloads the profile nor resets
        /// windowState.
        /// </summary>
        bool Loaded = false;
        /// <summary>
        /// Written only by the medium-down media query callback in BuildRenderTree; the windows
        /// read it for their size, state and available actions.
        /// </summary>
        private bool isMediumDown { get; set; }
        /// <summary>
        /// Written by the ExtraExtraLarge media query inside the authorized frame; it decides
        /// whether the header shows logos, course picker and Info, and whether the menu bar or the
        /// app bar is used.
        /// </summary>
        private bool IsXXL { get; set; }
        /// <summary>
        /// Toggled by the floating button and written back by the AI window's VisibleChanged when
        /// the window closes itself; it also picks the floating button's icon.
        /// </summary>
        private bool isAIPromptPopupVisible { get; set; }
        /// <summary>
        /// Decides whether the floating AI button is rendered at all; it follows UseCampusWithAI of
        /// the current or chosen course and is false when the course or the flag is null.
        /// </summary>
        private bool showAIButton { get; set; }
        [Inject] NavigationManager navigationManager { get; set; } = null!;
        [Inject] FontAwesomeIconClasses fontawesome { get; set; }

        /// <summary>
        /// Passed as is to TeilnehmerAIPrompt inside the AI window.
        /// </summary>
        public List<string> Suggestions { get; set; } = new List<string>
        {
            "Wann kann ich Klausuren schreiben?",
            "Was sind externe Treiber der Agilität?",
            "Ich möchte einen Antrag auf Beurlaubung stellen.",
            "Wie bekomme ich ein ERASMUS Stipendium?",
            "Schreibe eine persönliche Nachricht per Du an Deine StudienbertreuerIn zum Thema Anerkennung von einem Modul bei der Muster-Akademie aus dem Auslandsstudium",
        };
        /// <summary>
        /// Two-way bound to the AI window's State: set once during initialization and afterwards
        /// only by the window's StateChanged callback.
        /// </summary>
        private WindowState windowState { get; set; }
        /// <summary>
        /// One-based carousel page for the notifications window; OnSwipe keeps it between 1 and the
        /// number of notifications.
        /// </summary>
        int currentPage = 1;
        /// <summary>
        /// Starts as an empty instance so it is never null; only a successful LoadProfil replaces
        /// it.
        /// </summary>
        TeilnehmerProfilViewModel TeilnehmerProfil { get; set; } = new TeilnehmerProfilViewModel();

        protected override async Task OnInitializedAsync()
        {
            // Runs the base initialization first, because the lines below read Teilnehmer and its
            // current course.
            await base.OnInitializedAsync();

            showAIButton = Teilnehmer?.CurrentKurs?.UseCampusWithAI ?? false;

            if(Teilnehmer?.CurrentKurs != null && !Loaded)
            {
                Loaded = true;
                // Because && binds tighter than ||, this reads as StatusId "m" OR (StatusId "o"
                // AND not alumni). So a course with "m" loads the profile even for alumni, while
                // "o" with IsAlumni true does not. RenderDrawerContent excludes alumni for both
                // values.
                if (Teilnehmer.CurrentKurs.StatusId == "m" || Teilnehmer.CurrentKurs.StatusId == "o" && !Teilnehmer.CurrentKurs.IsAlumni)
                {
                    await LoadProfil();  
                }

                // Uses isMediumDown as it stands at this moment; later breakpoint changes do not
                // touch windowState. The notification and appointment windows, by contrast,
                // recompute their state on every render.
                windowState = isMediumDown ? WindowState.Maximized : WindowState.Default;
            }
        }

        /// <summary>
        /// Used by the header and the drawer course pickers. It updates the AI button flag from the
        /// chosen course before delegating to the base handler. A null UseCampusWithAI hides the button.
        /// </summary>
        async Task KursChanged(KursBaseViewModel kurs)
        {
            showAIButton = kurs.UseCampusWithAI ?? false;

            await OnKursChanged(kurs);
        }

        /// <summary>
        /// Signs in through the base handler, then shows the AI button as the signed-in learner's
        /// course has it, as KursChanged does for a course change.
        /// </summary>
        async Task LoginSubmitted(LoginAttributViewModel model)
        {
            await OnValidSubmitHandler(model);
            showAIButton = Teilnehmer?.CurrentKurs?.UseCampusWithAI ?? false;
        }

        /// <summary>
        /// Only sets the flag. The window shows on the next render, which the EventCallback created
        /// for this component triggers once the handler finishes.
        /// </summary>
        private async Task ShowNotifications()
        {
            ShowNotificationWindow = true;
        }

        /// <summary>
        /// Same pattern as ShowNotifications, but for the appointments window.
        /// </summary>
        private async Task ShowTermine()
        {
            ShowTermineWindow = true;
        }

        /// <summary>
        /// Called by the floating AI button. The new value both opens or closes the AI window and
        /// switches the button icon between X and KI.
        /// </summary>
        public void ToggleAIPromptPopup()
        {
            isAIPromptPopupVisible = !isAIPromptPopupVisible;

        }
        private SwipeDirection swipeDirection { get; set; }
        private string ProfilBildUploadSaveUrl { get; set; }

        /// <summary>
        /// SwipeArea receives this method as a plain Action rather than an EventCallback, so
        /// nothing re-renders by itself, which is why StateHasChanged is called at the end. Example
        /// with 3 notifications: on page 2, Right gives 3, and Right again stays at 3; on page 1,
        /// Left stays at 1. When Notifications is null, comparing with null is false, so Right
        /// leaves the page unchanged.
        /// </summary>
        private void OnSwipe(SwipeDirection direction)
        {
            swipeDirection = direction;
            switch (direction)
            {
                case SwipeDirection.Left:
                    currentPage = currentPage == 1 ? 1 : currentPage -1;
                    break;
                case SwipeDirection.Right:
                    currentPage = currentPage < Notifications?.Count ? currentPage+1 : currentPage;
                    break;
            }

            StateHasChanged();

        }

        /// <summary>
        /// Shows the loading state and hides the AI button, then renders. It fetches the profile
        /// for a BaseTeilnehmer built from the current Teilnehmer, keeps the result on success or
        /// shows an error dialog, clears IsLoading and renders again. showAIButton is not set back
        /// here; it becomes visible again only through KursChanged or LoginSubmitted.
        /// </summary>
        private async Task LoadProfil()
        {
            // This is plain string concatenation, and the relative path has no leading slash, so
            // BaseAddress has to end with a slash for the result to form a valid path.
            ProfilBildUploadSaveUrl = TeilnehmerHttpClient.BaseAddress + "api/upload/profilbild/save";

            IsLoading = true;
            showAIButton = false;
            // Renders the loading state before the request is awaited. InvokeAsync runs
            // StateHasChanged on the renderer's synchronization context.
            await InvokeAsync(StateHasChanged);

            BaseTeilnehmer BaseTeilnehmer = new BaseTeilnehmer(Teilnehmer);

            var (response , profil) = await TeilnehmerHttpClient.GetTeilnehmerProfil(BaseTeilnehmer);

            // On failure TeilnehmerProfil keeps its previous value, which is the empty initial
            // instance if nothing was loaded yet.
            if(response.IsSuccessStatusCode)
            {
                TeilnehmerProfil = profil;
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }

            IsLoading = false;

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Sends the profile to JoinAlumniCampus. On success it sets HasRendered to false, which
        /// makes RenderPage show a loader instead of the XXL course picker and hide the menus and
        /// drawer. It then reloads the current learner, renders, and finally sets HasRendered back
        /// to true. On failure it only shows the error dialog and sets HasRendered to true.
        /// </summary>
        private async Task OnSaveProfilClickedHandler(TeilnehmerProfilViewModel profil)
        {
            var (response, teilnehmer) = await TeilnehmerHttpClient.JoinAlumniCampus(profil);

            if(!response.IsSuccessStatusCode)
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
            else
            {
                // While the learner is being reloaded, no picker, menu or drawer is rendered from
                // the old Teilnehmer and SelectedKurs.
                HasRendered = false;

                var (rResp, rTeilnehmer) = await TeilnehmerHttpClient.GetCurrentTeilnehmerAsync(true);
                if(rResp.IsSuccessStatusCode)
                {
                    // Teilnehmer is replaced only on success; on failure the previous object stays
                    // and the frame comes back with it.
                    Teilnehmer = rTeilnehmer;
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }

                await InvokeAsync(StateHasChanged);
            }

            // Reached on both the success and the failure path, so a failed join or reload never
            // leaves the menus hidden.
            HasRendered = true;

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The sequence numbers in every render method are fixed per call site, and Blazor's
        /// diffing depends on them. Keep each number constant and unique within its method when
        /// editing. The medium-down media query sits outside AuthorizeView, so isMediumDown is
        /// tracked on the login screen as well.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<HeadContent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderHead);
            builder.CloseComponent();

            builder.OpenComponent<TelerikMediaQuery>(2);
            builder.AddComponentParameter(3, "Media", WindowBreakPoints.MediumDown);
            // The EventCallback is created for this component, so each breakpoint change also
            // re-renders the layout with the new isMediumDown.
            builder.AddComponentParameter(4, "OnChange", EventCallback.Factory.Create<bool>(this, (bool matches) => { isMediumDown = matches; }));
            builder.CloseComponent();

            builder.OpenComponent<AuthorizeView>(5);
            // The AuthenticationState context is ignored; both fragments read the component's own
            // state directly.
            builder.AddAttribute(6, "Authorized", (RenderFragment<AuthenticationState>)(context => RenderAuthorized));
            builder.AddAttribute(7, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => RenderLogin));
            builder.CloseComponent();
        }

        private void RenderHead(RenderTreeBuilder builder)
        {
            // Adds this theme's stylesheet and favicon. The style block hides #loader and pins the
            // floating AI button at the bottom right with z-index 1000, so it stays above the page
            // content.
            builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"_content/BlazorClassLibrary/css/ist2.min.css\">\r\n    <link rel=\"shortcut icon\" href=\"_content/A1BlazorThemeLibrary/themes/IST/img/favicon.ico\" type=\"image/x-icon\">\r\n    ");
            builder.AddMarkupContent(1, "<style>\r\n        #loader {\r\n            display: none;\r\n        }\r\n\r\n        #floating-ai-button {\r\n            right: 16px;\r\n            bottom: 16px;\r\n            z-index: 1000;\r\n        }\r\n    </style>");
        }

        private void RenderAuthorized(RenderTreeBuilder builder)
        {
            // All three windows are emitted whenever the user is authorized; their Visible flags
            // decide whether they actually appear.
            builder.AddContent(0, (RenderFragment)RenderAIPromptWindow);
            builder.AddContent(1, (RenderFragment)RenderNotificationWindow);
            builder.AddContent(2, (RenderFragment)RenderTermineWindow);

            builder.OpenComponent<TelerikMediaQuery>(3);
            builder.AddComponentParameter(4, "Media", WindowBreakPoints.LargeUp);
            // Keeps isLargeUp current; this class itself only writes it.
            builder.AddComponentParameter(5, "OnChange", EventCallback.Factory.Create<bool>(this, (bool matches) => { isLargeUp = matches; }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikMediaQuery>(6);
            builder.AddComponentParameter(7, "Media", WindowBreakPoints.ExtraExtraLarge);
            builder.AddComponentParameter(8, "OnChange", EventCallback.Factory.Create<bool>(this, (bool matches) => { IsXXL = matches; }));
            builder.CloseComponent();

            // Cascades the current Teilnehmer to everything rendered by RenderPage, including the
            // routed Body, so pages receive the reloaded object after Teilnehmer is replaced.
            builder.OpenComponent<CascadingValue<CampusTeilnehmerViewModel>>(9);
            builder.AddComponentParameter(10, "Value", Teilnehmer);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)RenderPage);
            builder.CloseComponent();
        }

        /// <summary>
        /// Shared by all three windows. Maximize is offered only above the medium breakpoint,
        /// because below it the notification and appointment windows are already maximized.
        /// </summary>
        private void RenderWindowActions(RenderTreeBuilder builder)
        {
            if (!isMediumDown)
            {
                builder.OpenComponent<WindowAction>(0);
                builder.AddComponentParameter(1, "Name", "Maximize");
                builder.AddComponentParameter(2, "Title", "Maximieren");
                builder.CloseComponent();
            }
            builder.OpenComponent<WindowAction>(3);
            builder.AddComponentParameter(4, "Name", "Close");
            builder.AddComponentParameter(5, "Title", "Schliessen");
            builder.CloseComponent();
        }

        private void RenderAIPromptWindow(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikWindow>(0);
            // Below the medium breakpoint the window takes full width and an empty height, so only
            // MinHeight 80vH and MaxHeight 100vH limit it; otherwise it is 800px by 650px.
            builder.AddComponentParameter(1, "Width", isMediumDown ? "100%" : "800px");
            builder.AddComponentParameter(2, "Height", isMediumDown ? "" : "650px");
            builder.AddComponentParameter(3, "Resizable", true);
            // Keeps the window content when the window is hidden, so TeilnehmerAIPrompt keeps its
            // state across toggles.
            builder.AddComponentParameter(4, "PersistContent", true);
            builder.AddComponentParameter(5, "MaxWidth", "100%");
            builder.AddComponentParameter(6, "Centered", true);
            builder.AddComponentParameter(7, "MaxHeight", "100vH");
            builder.AddComponentParameter(8, "MinHeight", "80vH");
            builder.AddComponentParameter(9, "CloseOnOverlayClick", true);
            builder.AddComponentParameter(10, "Modal", true);
            builder.AddComponentParameter(11, "ThemeColor", "primary");
            // State and StateChanged together bind windowState two ways, so a maximize or restore
            // by the user survives later renders instead of being reset.
            builder.AddComponentParameter(12, "State", windowState);
            builder.AddComponentParameter(13, "StateChanged", EventCallback.Factory.Create<WindowState>(this, (WindowState state) => { windowState = state; }));
            builder.AddComponentParameter(14, "Visible", isAIPromptPopupVisible);
            // Writing back here means that an overlay click or the Close action also updates the
            // flag, and with it the floating button's icon.
            builder.AddComponentParameter(15, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool visible) => { isAIPromptPopupVisible = visible; }));
            builder.AddAttribute(16, "WindowTitle", (RenderFragment)(title => title.AddMarkupContent(0, "<div>KI-Assistent</div>")));
            builder.AddAttribute(17, "WindowActions", (RenderFragment)RenderWindowActions);
            builder.AddAttribute(18, "WindowContent", (RenderFragment)(content =>
            {
                content.OpenComponent<TeilnehmerAIPrompt>(0);
                content.AddComponentParameter(1, "Suggestions", Suggestions);
                content.CloseComponent();
            }));
            // An empty footer fragment, so the window renders without any footer content.
            builder.AddAttribute(19, "WindowFooter", (RenderFragment)(footer => { }));
            builder.CloseComponent();
        }

        private void RenderNotificationWindow(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikWindow>(0);
            builder.AddComponentParameter(1, "Modal", true);
            builder.AddComponentParameter(2, "MaxWidth", "100%");
            builder.AddComponentParameter(3, "MaxHeight", "100vH");
            builder.AddComponentParameter(4, "CloseOnOverlayClick", true);
            // Recomputed from isMediumDown on every render and never written back, so this
            // window's state always follows the current breakpoint.
            builder.AddComponentParameter(5, "State", isMediumDown ? WindowState.Maximized : WindowState.Default);
            builder.AddComponentParameter(6, "Size", "lg");
            builder.AddComponentParameter(7, "ThemeColor", "primary");
            builder.AddComponentParameter(8, "Visible", ShowNotificationWindow);
            builder.AddComponentParameter(9, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool visible) => { ShowNotificationWindow = visible; }));
            builder.AddAttribute(10, "WindowTitle", (RenderFragment)(title => title.AddMarkupContent(0, "<div>Wichtige Infos</div>")));
            builder.AddAttribute(11, "WindowActions", (RenderFragment)RenderWindowActions);
            builder.AddAttribute(12, "WindowContent", (RenderFragment)RenderNotifications);
            builder.CloseComponent();
        }

        private void RenderNotifications(RenderTreeBuilder builder)
        {
            // Overrides the positioning of the Telerik scroll view so the carousel lays out
            // normally inside the window.
            builder.AddMarkupContent(0, "<style>\r\n                    .k-scrollview-nav-wrap, .k-scrollview-wrap {\r\n                        position: relative !important;\r\n                    }\r\n\r\n                    .k-scrollview {\r\n                        margin: 0 auto;\r\n                    }\r\n                </style>\r\n                ");
            builder.OpenComponent<TelerikCarousel<NotificationItemViewModel>>(1);
            builder.AddComponentParameter(2, "Data", Notifications);
            // With automatic paging and looping both off, the page changes only through swipes in
            // OnSwipe, whose clamping matches the non-looping carousel.
            builder.AddComponentParameter(3, "AutomaticPageChange", false);
            builder.AddComponentParameter(4, "LoopPages", false);
            builder.AddComponentParameter(5, "Page", currentPage);
            builder.AddAttribute(6, "Template", (RenderFragment<NotificationItemViewModel>)RenderNotification);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the template for each notification item: the item is wrapped in a SwipeArea that
        /// forwards swipes to OnSwipe. The Text is cast to MarkupString, so it is inserted as HTML
        /// rather than as encoded text. A null item or a null Text gives an empty swipe area.
        /// </summary>
        private RenderFragment RenderNotification(NotificationItemViewModel notification) => builder =>
        {
            builder.OpenComponent<SwipeArea>(0);
            builder.AddComponentParameter(1, "OnSwipe", new Action<SwipeDirection>(OnSwipe));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                if (notification != null && notification.Text != null)
                {
                    content.OpenElement(0, "div");
                    content.AddAttribute(1, "class", "p-3");
                    content.AddAttribute(2, "style", "position:relative;white-space:normal;");
                    content.OpenElement(3, "p");
                    content.AddContent(4, (MarkupString)notification.Text);
                    content.CloseElement();
                    content.CloseElement();
                }
            }));
            builder.CloseComponent();
        };

        private void RenderTermineWindow(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikWindow>(0);
            builder.AddComponentParameter(1, "Modal", true);
            builder.AddComponentParameter(2, "MaxWidth", "100%");
            builder.AddComponentParameter(3, "MaxHeight", "100vH");
            builder.AddComponentParameter(4, "CloseOnOverlayClick", true);
            builder.AddComponentParameter(5, "State", isMediumDown ? WindowState.Maximized : WindowState.Default);
            builder.AddComponentParameter(6, "Size", "lg");
            builder.AddComponentParameter(7, "ThemeColor", "primary");
            builder.AddComponentParameter(8, "Visible", ShowTermineWindow);
            builder.AddComponentParameter(9, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool visible) => { ShowTermineWindow = visible; }));
            builder.AddAttribute(10, "WindowTitle", (RenderFragment)(title => title.AddMarkupContent(0, "<div>Meine Termine</div>")));
            builder.AddAttribute(11, "WindowActions", (RenderFragment)RenderWindowActions);
            builder.AddAttribute(12, "WindowContent", (RenderFragment)(content =>
            {
                content.OpenComponent<TeilnehmerNextTermine>(0);
                // Both options are switched off because this window has its own title, and
                // notifications have a separate window.
                content.AddComponentParameter(1, "IncludeNotifications", false);
                content.AddComponentParameter(2, "ShowHeadline", false);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the page frame: a header row, then either the menu bar or the app bar, then the
        /// drawer holding the page content. The floating AI button comes after the page container.
        /// </summary>
        private void RenderPage(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page min-vh-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "container-fluid");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row header px-2");
            // Only on XXL screens. The d-none d-sm-block block shows the full logo from the sm
            // breakpoint up, and d-sm-none shows the compact logo below it. The light-hidden and
            // dark-hidden classes then pick the image that matches the theme.
            if (IsXXL)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "col-6");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "d-none d-sm-block");
                builder.OpenComponent<NavLink>(10);
                builder.AddComponentParameter(11, "href", "/");
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(logo => logo.AddMarkupContent(0, "<img src=\"_content/A1BlazorThemeLibrary/themes/IST/img/logo.jpg\" class=\"light-hidden\">\r\n                                        <img src=\"_content/A1BlazorThemeLibrary/themes/IST/img/logo_dark.png\" class=\"dark-hidden\">")));
                builder.CloseComponent();
                builder.CloseElement();
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "d-sm-none py-2");
                builder.OpenComponent<NavLink>(15);
                builder.AddComponentParameter(16, "href", "/");
                builder.AddAttribute(17, "ChildContent", (RenderFragment)(logo => logo.AddMarkupContent(0, "<img src=\"_content/A1BlazorThemeLibrary/themes/IST/img/logo_noClaim.jpg\" class=\"light-hidden\">\r\n                                        <img src=\"_content/A1BlazorThemeLibrary/themes/IST/img/logo_noClaim_dark.png\" class=\"dark-hidden\">")));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            // This column is emitted in every case; only its content depends on IsXXL and
            // HasRendered.
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col-3 d-flex justify-content-end");
            if (IsXXL)
            {
                // While HasRendered is false, a small loader stands in for the picker. This header
                // picker appears for any number of courses, unlike the drawer picker, which needs
                // more than one.
                if (HasRendered)
                {
                    builder.OpenComponent<Kurspicker>(20);
                    builder.AddComponentParameter(21, "Kurse", Teilnehmer?.Kurse);
                    builder.AddComponentParameter(22, "SelectedKurs", SelectedKurs);
                    builder.AddComponentParameter(23, "SelectedKursChanged", EventCallback.Factory.Create<KursBaseViewModel>(this, KursChanged));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<TelerikLoader>(24);
                    builder.AddComponentParameter(25, "Size", "sm");
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
            if (IsXXL)
            {
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "col-3 d-flex align-items-center justify-content-end");
                builder.OpenComponent<Info>(28);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();

            // Navigation appears only after HasRendered: the menu bar on XXL screens, otherwise
            // the app bar.
            if (HasRendered)
            {
                if (IsXXL)
                {
                    builder.AddContent(29, (RenderFragment)RenderMenuBar);
                }
                else
                {
                    builder.AddContent(30, (RenderFragment)RenderAppBar);
                }
            }

            if (HasRendered)
            {
                builder.AddContent(31, (RenderFragment)RenderDrawerMenu);
            }

            builder.CloseElement();
            builder.CloseElement();

            // Placed outside the page container and positioned by the #floating-ai-button rule
            // from RenderHead. A click toggles the AI window, and the icon shows X while the
            // window is open.
            if (showAIButton)
            {
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "id", "floating-ai-button");
                builder.AddAttribute(34, "role", "button");
                builder.AddAttribute(35, "class", "k-fixed bottom-0 end-0 p-4 m-4 ");
                builder.OpenComponent<TelerikButton>(36);
                builder.AddComponentParameter(37, "Title", "Frage die KI");
                builder.AddComponentParameter(38, "ThemeColor", "info");
                builder.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleAIPromptPopup));
                builder.AddComponentParameter(40, "Icon", (object)(isAIPromptPopupVisible ? fontawesome.X : fontawesome.KI));
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Used by both the menu bar and the app bar. The counts are null when Notifications or
        /// NextTermine is null, and the two callbacks open the matching windows.
        /// </summary>
        private void RenderTopMenuIcons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TopMenuIcons>(0);
            builder.AddComponentParameter(1, "NavigateToSettingsComponent", EventCallback.Factory.Create(this, NavigateToSettingsComponent));
            builder.AddComponentParameter(2, "NotifikationsCount", Notifications?.Count);
            builder.AddComponentParameter(3, "TermineCount", NextTermine?.Count);
            builder.AddComponentParameter(4, "ShowNotifications", EventCallback.Factory.Create(this, ShowNotifications));
            builder.AddComponentParameter(5, "ShowTermine", EventCallback.Factory.Create(this, ShowTermine));
            builder.CloseComponent();
        }

        /// <summary>
        /// XXL navigation: the theme switcher and the top menu icons are floated to the right,
        /// followed by TopMenu. When AppSettings is null, Plattform is null and both feature flags
        /// are false.
        /// </summary>
        private void RenderMenuBar(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row menubar");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "topmenu");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "float-end h-100 d-inline-flex me-4");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "my-auto");
            builder.OpenComponent<ThemeSwitcher>(8);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "my-auto");
            builder.AddContent(11, (RenderFragment)RenderTopMenuIcons);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenComponent<TopMenu>(12);
            builder.AddComponentParameter(13, "ShowSpecials", true);
            builder.AddComponentParameter(14, "CssClass", "menufontawesome");
            builder.AddComponentParameter(15, "Teilnehmer", Teilnehmer);
            builder.AddComponentParameter(16, "Plattform", AppSettings?.Plattform);
            builder.AddComponentParameter(17, "ShowQuiz", AppSettings?.UseUebungsKataloge ?? false);
            builder.AddComponentParameter(18, "ShowAnmeldecenter", AppSettings?.UseAnmeldecenter ?? false);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The app bar used below XXL, with a fixed position. It holds the drawer toggle, a spacer,
        /// the theme switcher with the logo, and the top menu icons.
        /// </summary>
        private void RenderAppBar(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row appbar-row");
            builder.OpenComponent<TelerikAppBar>(2);
            builder.AddComponentParameter(3, "PositionMode", AppBarPositionMode.Fixed);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(appBar =>
            {
                appBar.OpenComponent<AppBarSection>(0);
                appBar.AddAttribute(1, "ChildContent", (RenderFragment)(section =>
                {
                    section.OpenElement(0, "div");
                    section.AddAttribute(1, "class", "p-2");
                    // drawerMenu is captured by RenderDrawerMenu after DrawerMenu has rendered;
                    // the null-conditional call makes a click before that capture do nothing.
                    section.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { drawerMenu?.ToogleMenu(); }));
                    section.AddMarkupContent(3, "<i style=\"--fa-border-color:white;\" class=\"fa-thin fa-bars fa-border\"></i>");
                    section.CloseElement();
                }));
                appBar.CloseComponent();

                appBar.OpenComponent<AppBarSpacer>(2);
                appBar.CloseComponent();

                appBar.OpenComponent<AppBarSection>(3);
                appBar.AddAttribute(4, "ChildContent", (RenderFragment)(section =>
                {
                    section.OpenComponent<ThemeSwitcher>(0);
                    section.CloseComponent();
                    section.AddMarkupContent(1, "<a href=\"/\"><img src=\"_content/A1BlazorThemeLibrary/themes/IST/img/IST_Logo_ohne_Claim_weiss.svg\" width=\"60px\"></a>");
                }));
                appBar.CloseComponent();

                appBar.OpenComponent<AppBarSection>(5);
                appBar.AddAttribute(6, "ChildContent", (RenderFragment)RenderTopMenuIcons);
                appBar.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Passes the same feature flags as TopMenu, plus SelectedKurs and the learner. The
        /// reference capture reassigns drawerMenu on each render so the app bar toggle reaches the
        /// current instance.
        /// </summary>
        private void RenderDrawerMenu(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DrawerMenu>(0);
            builder.AddComponentParameter(1, "SelectedKurs", SelectedKurs);
            builder.AddComponentParameter(2, "Teilnehmer", Teilnehmer);
            builder.AddComponentParameter(3, "Plattform", AppSettings?.Plattform);
            builder.AddComponentParameter(4, "ShowSpecials", true);
            builder.AddComponentParameter(5, "ShowQuiz", AppSettings?.UseUebungsKataloge ?? false);
            builder.AddComponentParameter(6, "ShowAnmeldecenter", AppSettings?.UseAnmeldecenter ?? false);
            builder.AddAttribute(7, "Header", (RenderFragment)RenderDrawerHeader);
            builder.AddAttribute(8, "Content", (RenderFragment)RenderDrawerContent);
            builder.AddComponentReferenceCapture(9, menu => drawerMenu = (DrawerMenu)menu);
            builder.CloseComponent();
        }

        private void RenderDrawerHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "class", "k-drawer-item ");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "k-level-0");
            builder.OpenComponent<Info>(4);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // The drawer picker appears only after HasRendered and only with at least two courses;
            // with one course, or a null Teilnehmer, the comparison is false and no picker is
            // rendered.
            if (HasRendered && Teilnehmer?.Kurse.Count > 1)
            {
                builder.OpenElement(5, "li");
                builder.AddAttribute(6, "class", "k-drawer-item ");
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "k-level-0");
                builder.OpenComponent<Kurspicker>(9);
                builder.AddComponentParameter(10, "Kurse", Teilnehmer.Kurse);
                builder.AddComponentParameter(11, "SelectedKurs", SelectedKurs);
                builder.AddComponentParameter(12, "SelectedKursChanged", EventCallback.Factory.Create<KursBaseViewModel>(this, KursChanged));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        private void RenderDrawerContent(RenderTreeBuilder builder)
        {
            // Learners who are not alumni and whose current course has StatusId "m" or "o" see
            // AlumniStart in place of the routed page; the return skips Body for them. This check
            // is stricter than the one in OnInitializedAsync, which lets alumni with "m" through.
            if (Teilnehmer?.CurrentKurs != null && !Teilnehmer.CurrentKurs.IsAlumni
                && (Teilnehmer.CurrentKurs.StatusId == "m" || Teilnehmer.CurrentKurs.StatusId == "o"))
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "content px-md-4");
                builder.OpenComponent<AlumniStart>(2);
                builder.CloseComponent();
                builder.CloseElement();
                return;
            }

            builder.AddContent(3, Body);
        }

        /// <summary>
        /// The signed-out view: a loading overlay bound to IsLoading, the logo, and the Login form.
        /// A valid submit goes through LoginSubmitted, and password reset goes through
        /// OnPasswortVergessenSubmit.
        /// </summary>
        private void RenderLogin(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container");

            builder.OpenComponent<TelerikLoaderContainer>(2);
            builder.AddComponentParameter(3, "OverlayThemeColor", "light");
            builder.AddComponentParameter(4, "Visible", IsLoading);
            builder.AddComponentParameter(5, "Text", "Login...");
            builder.CloseComponent();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "style", "top: 275px;");
            builder.AddAttribute(8, "class", "position-absolute start-50 translate-middle");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "p-4 border bg-white shadow rounded");
            builder.AddMarkupContent(11, "<img src=\"_content/A1BlazorThemeLibrary/themes/IST/img/logo.jpg\" class=\"light-hidden\">\r\n                    <img src=\"_content/A1BlazorThemeLibrary/themes/IST/img/logo_dark.png\" class=\"dark-hidden\">\r\n                    ");
            builder.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Login.Login>(12);
            builder.AddComponentParameter(13, "OnValidSubmit", EventCallback.Factory.Create<LoginAttributViewModel>(this, LoginSubmitted));
            builder.AddComponentParameter(14, "ShowPasswortVergessen", true);
            builder.AddComponentParameter(15, "OnPasswortVergessenSubmit", EventCallback.Factory.Create<PasswortVergessenAttributViewModel>(this, OnPasswortVergessenSubmit));
            builder.AddComponentParameter(16, "PasswortVergessenSuccess", PasswortVergessenSuccess);
            builder.CloseComponent();
            builder.AddMarkupContent(17, "\r\n                    <br>");
            // A null, empty or whitespace-only Error renders no alert.
            if (!string.IsNullOrWhiteSpace(Error))
            {
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "alert alert-danger");
                builder.AddContent(20, Error);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
