/*
 * Lays out the signed-in campus page for the DORBEDEX theme, or a login form when the user is not
 * authorized. Media-query callbacks store screen-size flags (isMediumDown, isExtraLarge), and the
 * render tree reads them to size the windows, choose header columns and pick a top menu or a fixed
 * app bar. Three modal windows (AI prompt, notification carousel, appointment list) open when a
 * boolean field bound to their Visible parameter is set. Waitlist slides call ConfirmReservierung
 * or DeclineReservierung, which post through TeilnehmerHttpClient, shrink Notifications and close
 * the window once it is empty. The routed page (Body) and the menus render only after HasRendered
 * is true, inside a DrawerMenu whose captured reference the app-bar button toggles.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// Nests this layout inside TelerikLayout, so everything built below ends up as the Body of
    /// that outer layout.
    /// </summary>
    [Layout(typeof(TelerikLayout))]
    public class LayoutDORBEDEX : LayoutBasePage
    {

        /// <summary>
        /// Written only by the MediumDown media-query callback in the render tree. It picks
        /// full-width windows, hides the Maximize actions and maximizes the notification and
        /// appointment windows.
        /// </summary>
        private bool isMediumDown { get; set; }
        /// <summary>
        /// Written only by the ExtraLarge media-query callback. That query sits inside the
        /// authorized branch, so the flag changes only while a signed-in user's shell is rendered.
        /// It chooses the logo column, social links and top menu over the app bar.
        /// </summary>
        private bool isExtraLarge { get; set; }

        /// <summary>
        /// Two-way bound to the AI window's Visible parameter. ToggleAIPromptPopup flips it, and
        /// the window's VisibleChanged writes it back when the user closes the window with the
        /// Close action or an overlay click.
        /// </summary>
        private bool isAIPromptPopupVisible { get; set; }

        /// <summary>
        /// Guards the floating AI button block near the end of the authorized markup; while false,
        /// that button is not rendered at all.
        /// </summary>
        private bool showAIButton { get; set; }

        /// <summary>
        /// Current state of the AI window, two-way bound through State and StateChanged, so a
        /// maximize or restore by the user is kept across re-renders.
        /// </summary>
        private WindowState windowState { get; set; } 

        private string SelectedPrompt { get; set; }
        
        private AzureOpenAIResponse CurrentAiResponse { get; set; }
        
        private AzureChatCitationViewModel CurrentCitation { get; set; }
        

        /// <summary>
        /// Sets local defaults before calling the base initialization.
        /// </summary>
        protected override void OnInitialized()
        {
            // Chooses the AI window's starting state from isMediumDown: Maximized on small
            // screens, otherwise Default. Later changes arrive through the window's StateChanged
            // binding.
            windowState = isMediumDown ? WindowState.Maximized : WindowState.Default;
            showAIButton = false; // disabled for the moment!?

            // The base initialization runs after the local fields are set, so anything it triggers
            // already sees them.
            base.OnInitialized();
        }

        /// <summary>
        /// Builds the whole markup tree. The first numeric argument of each builder call is a
        /// sequence number that Blazor's diffing uses to match positions between renders, so each
        /// position keeps a constant, unique number and any new entry needs one not used elsewhere
        /// in this method. The child lambdas passed as RenderFragments run when their child
        /// component renders. Fields such as Notifications or isMediumDown are therefore read at
        /// that time, not when this method starts.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // HeadContent moves its children into the document head: the stylesheets, the favicon
            // and the two deferred payment scripts.
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.HeadContent>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(2, "<link href=\"_content/BlazorClassLibrary/css/bootstrap/bootstrap.min.css\" rel=\"stylesheet\" b-v83xb9ostl>\r\n    <link rel=\"stylesheet\" href=\"_content/BlazorClassLibrary/css/dorbedex2.min.css\" b-v83xb9ostl>\r\n    <link rel=\"shortcut icon\" href=\"_content/A1BlazorThemeLibrary/themes/DORBEDEX/img/favicon.ico\" type=\"image/x-icon\" b-v83xb9ostl>\r\n    <script src=\"https://www.paypalobjects.com/api/checkout.js\" defer b-v83xb9ostl></script>\r\n    <script src=\"_content/A1BlazorThemeLibrary/themes/DORBEDEX/paypal.js\" defer b-v83xb9ostl></script>\r\n    ");
                // Hides the element with id loader and pins the floating AI button container 16px
                // from the bottom-right corner, above content with a lower z-index.
                __builder2.AddMarkupContent(3, "<style b-v83xb9ostl>\r\n        #loader {\r\n        display: none;\r\n        }\r\n\r\n        #floating-ai-button {\r\n        right: 16px;\r\n        bottom: 16px;\r\n        z-index: 1000;\r\n        }\r\n    </style>");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(4, "\r\n");
            // This media query sits outside AuthorizeView, so isMediumDown is tracked on the login
            // screen as well.
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikMediaQuery>(5);
            __builder.AddComponentParameter(6, "Media", (object)lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.MediumDown);
            // Creating the callback with this as receiver makes Blazor re-render this layout after
            // the handler runs, so the new flag shows up at once.
            __builder.AddComponentParameter(7, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, (bool matches) => {
                isMediumDown = matches;
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(8, "\r\n\r\n");

            // Chooses between the full campus shell (Authorized) and the login form
            // (NotAuthorized) from the current authentication state.
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Authorization.AuthorizeView>(9);
            __builder.AddAttribute(10, "Authorized", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder2) => {
                // AI assistant window, shown only while isAIPromptPopupVisible is true.
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikWindow>(11);
                // Example: on a medium-or-smaller screen the window gets Width "100%" and an empty
                // Height; otherwise it is 800px by 600px. In both cases it is still limited by
                // MaxWidth, MaxHeight and MinHeight below.
                __builder2.AddComponentParameter(12, "Width", isMediumDown ? "100%" : "800px");
                __builder2.AddComponentParameter(13, "Height", isMediumDown ? "" : "600px");
                __builder2.AddComponentParameter(14, "Resizable", true);
                // Keeps the window content rendered while the window is hidden, so the prompt
                // component below is not rebuilt on each open.
                __builder2.AddComponentParameter(15, "PersistContent", true);
                __builder2.AddComponentParameter(16, "MaxWidth", "100%");
                __builder2.AddComponentParameter(17, "Centered", true);
                __builder2.AddComponentParameter(18, "MaxHeight", "100vH");
                __builder2.AddComponentParameter(19, "MinHeight", "80vH");
                __builder2.AddComponentParameter(20, "CloseOnOverlayClick", true);
                __builder2.AddComponentParameter(21, "Modal", true);
                __builder2.AddComponentParameter(22, "ThemeColor", "primary");
                __builder2.AddComponentParameter(23, "State", windowState);
                // Binding callback: whatever state the window reports (for example after Maximize)
                // is stored in windowState, so the next render does not reset it.
                __builder2.AddComponentParameter(24, "StateChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Telerik.Blazor.WindowState>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => windowState = __value, windowState)));
                __builder2.AddComponentParameter(25, "Visible", isAIPromptPopupVisible);
                // Binding callback for visibility. Closing the window through the Close action or
                // an overlay click sets isAIPromptPopupVisible to false here, which also switches
                // the floating button's icon back.
                __builder2.AddComponentParameter(26, "VisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => isAIPromptPopupVisible = __value, isAIPromptPopupVisible)));
                __builder2.AddAttribute(27, "WindowTitle", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddMarkupContent(28, "<div b-v83xb9ostl>KI-Assistent</div>");
                }
                ));
                __builder2.AddAttribute(29, "WindowActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // On small screens the Maximize action is left out and only Close is offered.
                    if (!isMediumDown)
                    {
                        __builder3.OpenComponent<Telerik.Blazor.Components.WindowAction>(30);
                        __builder3.AddComponentParameter(31, "Name", "Maximize");
                        __builder3.AddComponentParameter(32, "Title", "Maximieren");
                        __builder3.CloseComponent();
                    }
                    __builder3.OpenComponent<Telerik.Blazor.Components.WindowAction>(33);
                    __builder3.AddComponentParameter(34, "Name", "Close");
                    __builder3.AddComponentParameter(35, "Title", "Schliessen");
                    __builder3.CloseComponent();
                }
                ));
                __builder2.AddAttribute(36, "WindowContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // Hosts the prompt component and hands it the Suggestions list declared at the
                    // end of the class.
                    __builder3.OpenComponent<TeilnehmerAIPrompt>(37);
                    __builder3.AddComponentParameter(38, "Suggestions", Suggestions);
                    __builder3.CloseComponent();
                }
                ));
                // Empty footer fragment; the window shows no footer content.
                __builder2.AddAttribute(39, "WindowFooter", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(40, "\r\n\r\n        ");
                // Notification window. Its State follows isMediumDown on every render through a
                // one-way parameter with no StateChanged handler, so a small screen always gets
                // Maximized and a larger one Default.
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikWindow>(41);
                __builder2.AddComponentParameter(42, "Modal", true);
                __builder2.AddComponentParameter(43, "MaxWidth", "100%");
                __builder2.AddComponentParameter(44, "MaxHeight", "100vH");
                __builder2.AddComponentParameter(45, "CloseOnOverlayClick", true);
                __builder2.AddComponentParameter(46, "State", isMediumDown ? Telerik.Blazor.WindowState.Maximized : Telerik.Blazor.WindowState.Default);
                __builder2.AddComponentParameter(47, "Size", "lg");
                __builder2.AddComponentParameter(48, "ThemeColor", "primary");
                // Two-way bound to ShowNotificationWindow. ShowNotifications sets it to true, and
                // the confirm and decline handlers set it to false once Notifications is empty.
                __builder2.AddComponentParameter(49, "Visible", ShowNotificationWindow);
                __builder2.AddComponentParameter(50, "VisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ShowNotificationWindow = __value, ShowNotificationWindow)));
                __builder2.AddAttribute(51, "WindowTitle", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddMarkupContent(52, "<strong b-v83xb9ostl>Nachrichten</strong>");
                }
                ));
                __builder2.AddAttribute(53, "WindowActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Telerik.Blazor.Components.WindowAction>(54);
                    __builder3.AddComponentParameter(55, "Name", "Maximize");
                    __builder3.AddComponentParameter(56, "Title", "Maximieren");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(57, "\r\n                ");
                    __builder3.OpenComponent<Telerik.Blazor.Components.WindowAction>(58);
                    __builder3.AddComponentParameter(59, "Name", "Close");
                    __builder3.AddComponentParameter(60, "Title", "Schliessen");
                    __builder3.CloseComponent();
                }
                ));
                __builder2.AddAttribute(61, "WindowContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // Local style override for the carousel's scroll view: the navigation and
                    // wrapper are switched to relative positioning and the view is centered
                    // horizontally.
                    __builder3.AddMarkupContent(62, "<style b-v83xb9ostl>\r\n                    .k-scrollview-nav-wrap, .k-scrollview-wrap {\r\n                    position: relative !important;\r\n                    }\r\n\r\n                    .k-scrollview {\r\n                    margin: 0 auto;\r\n                    }\r\n                </style>\r\n                ");

                    // Shows one slide per entry in Notifications. Mouse and touch swiping are
                    // turned off.
                    __builder3.OpenComponent<Telerik.Blazor.Components.TelerikCarousel<NotificationItemViewModel>>(63);
                    __builder3.AddAttribute(64, "Data", Notifications);
                    __builder3.AddAttribute(65, "MouseSwipeEnabled", false);
                    __builder3.AddAttribute(66, "TouchSwipeEnabled", false);
                    __builder3.AddAttribute(67, "ItemTemplate", (Microsoft.AspNetCore.Components.RenderFragment<NotificationItemViewModel>)((dataContext) => (__builder4) => {
                        // Waitlist entries get an offer text with Ja/Nein buttons. Any other item
                        // with non-null Text shows that text. A null item or one whose Text is
                        // null renders an empty slide.
                        if (dataContext is TeilnehmerWartelisteViewModel reservierung) {
                            __builder4.OpenElement(68, "div");
                            __builder4.AddAttribute(69, "class", "p-3");
                            __builder4.AddAttribute(70, "b-v83xb9ostl");
                            // Two wordings: with SeminarDatumVon set, the sentence reads "Für das
                            // <form> <title>, am <date>, um <time> Uhr, ist ein Platz
                            // freigeworden."; without it, the date part is dropped. The date and
                            // time strings follow the current culture's short formats.
                            if (reservierung.SeminarDatumVon.HasValue) {
                                __builder4.OpenElement(71, "p");
                                __builder4.AddAttribute(72, "b-v83xb9ostl");
                                __builder4.AddMarkupContent(73, "Für das ");
                                __builder4.AddContent(74, reservierung.SeminarForm);
                                __builder4.AddContent(75, " ");
                                __builder4.AddContent(76, reservierung.SeminarTitel);
                                __builder4.AddContent(77, ", am ");
                                __builder4.AddContent(78, reservierung.SeminarDatumVon.Value.ToShortDateString());
                                __builder4.AddContent(79, ", um ");
                                __builder4.AddContent(80, reservierung.SeminarDatumVon.Value.ToShortTimeString());
                                __builder4.AddContent(81, " Uhr, ist ein Platz freigeworden.");
                                __builder4.CloseElement();
                            }
                            else {
                                __builder4.OpenElement(82, "p");
                                __builder4.AddAttribute(83, "b-v83xb9ostl");
                                __builder4.AddMarkupContent(84, "Für das ");
                                __builder4.AddContent(85, reservierung.SeminarForm);
                                __builder4.AddContent(86, " ");
                                __builder4.AddContent(87, reservierung.SeminarTitel);
                                __builder4.AddContent(88, " ist ein Platz freigeworden.");
                                __builder4.CloseElement();
                            }
                            // Fixed text shown under every waitlist offer, whichever branch built
                            // the first paragraph.
                            __builder4.AddMarkupContent(89, "<p b-v83xb9ostl>Du kannst diesen Platz innerhalb von 24 Stunden nach Erhalt unserer E-Mail sichern.</p>\r\n                                ");
                            __builder4.AddMarkupContent(90, "<p b-v83xb9ostl>Möchtest Du Dich jetzt verbindlich für das Seminar anmelden?</p>\r\n\r\n                                ");
                            __builder4.OpenComponent<Telerik.Blazor.Components.TelerikButton>(91);
                            // The lambda captures this slide's reservierung, so each Ja button
                            // confirms only its own entry.
                            __builder4.AddComponentParameter(92, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ConfirmReservierung(reservierung)));
                            __builder4.AddAttribute(93, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddContent(94, "Ja");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(95, "\r\n                                ");
                            __builder4.OpenComponent<Telerik.Blazor.Components.TelerikButton>(96);
                            // The Nein button likewise declines only the entry captured for this
                            // slide.
                            __builder4.AddComponentParameter(97, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => DeclineReservierung(reservierung)));
                            __builder4.AddAttribute(98, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddContent(99, "Nein");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                        } else if (dataContext != null && dataContext.Text != null) {
                            var message = dataContext;
                            __builder4.OpenElement(100, "div");
                            __builder4.AddAttribute(101, "class", "p-3");
                            __builder4.AddAttribute(102, "style", "position:relative;white-space:normal;");
                            __builder4.AddAttribute(103, "b-v83xb9ostl");
                            __builder4.OpenElement(104, "p");
                            __builder4.AddAttribute(105, "b-v83xb9ostl");
                            __builder4.AddContent(106, (MarkupString)message.Text);
                            __builder4.CloseElement();
                            __builder4.CloseElement();
                        }
                    })
                    );
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(107, "\r\n\r\n        ");
                // Appointment window, built like the notification window: modal, size lg, State
                // set one-way from isMediumDown, and visibility bound to ShowTermineWindow, which
                // ShowTermine sets to true.
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikWindow>(108);
                __builder2.AddComponentParameter(109, "Modal", true);
                __builder2.AddComponentParameter(110, "MaxWidth", "100%");
                __builder2.AddComponentParameter(111, "MaxHeight", "100vH");
                __builder2.AddComponentParameter(112, "CloseOnOverlayClick", true);
                __builder2.AddComponentParameter(113, "State", isMediumDown ? Telerik.Blazor.WindowState.Maximized : Telerik.Blazor.WindowState.Default);
                __builder2.AddComponentParameter(114, "Size", "lg");
                __builder2.AddComponentParameter(115, "ThemeColor", "primary");
                __builder2.AddComponentParameter(116, "Visible", ShowTermineWindow);
                __builder2.AddComponentParameter(117, "VisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ShowTermineWindow = __value, ShowTermineWindow)));
                __builder2.AddAttribute(118, "WindowTitle", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddMarkupContent(119, "<div b-v83xb9ostl>Meine Termine</div>");
                }
                ));
                __builder2.AddAttribute(120, "WindowActions", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // The Maximize action is offered only on screens larger than the medium
                    // breakpoint.
                    if (!isMediumDown)
                    {
                        __builder3.OpenComponent<Telerik.Blazor.Components.WindowAction>(121);
                        __builder3.AddComponentParameter(122, "Name", "Maximize");
                        __builder3.AddComponentParameter(123, "Title", "Maximieren");
                        __builder3.CloseComponent();
                    }
                    __builder3.OpenComponent<Telerik.Blazor.Components.WindowAction>(124);
                    __builder3.AddComponentParameter(125, "Name", "Close");
                    __builder3.AddComponentParameter(126, "Title", "Schliessen");
                    __builder3.CloseComponent();
                }
                ));
                __builder2.AddAttribute(127, "WindowContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // Both flags are false: the embedded appointment list shows neither
                    // notifications nor its own headline, since the window title already reads
                    // "Meine Termine".
                    __builder3.OpenComponent<TeilnehmerNextTermine>(128);
                    __builder3.AddComponentParameter(129, "IncludeNotifications", false);
                    __builder3.AddComponentParameter(130, "ShowHeadline", false);
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(131, "\r\n\r\n        ");
                // LargeUp query: the callback stores the match in isLargeUp on every breakpoint
                // change.
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikMediaQuery>(132);
                __builder2.AddComponentParameter(133, "Media", (object)lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.LargeUp);
                __builder2.AddComponentParameter(134, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, (bool matches) => {
                    isLargeUp = matches;
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(135, "\r\n        ");
                // ExtraLarge query. Because it sits inside the authorized branch, isExtraLarge
                // stays false until a signed-in render has run and the browser has reported a
                // match.
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikMediaQuery>(136);
                __builder2.AddComponentParameter(137, "Media", (object)lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.ExtraLarge);
                __builder2.AddComponentParameter(138, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, (bool matches) => {
                    isExtraLarge = matches;
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(139, "\r\n\r\n        ");
                // Cascades Teilnehmer to every descendant, including the routed Body rendered
                // inside the drawer, so child components can receive it as a cascading parameter.
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.CascadingValue<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.CampusTeilnehmerViewModel>>(140);
                __builder2.AddComponentParameter(141, "Value", Teilnehmer);
                __builder2.AddAttribute(142, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(143, "div");
                    __builder3.AddAttribute(144, "class", "page min-vh-100");
                    __builder3.AddAttribute(145, "b-v83xb9ostl");
                    __builder3.OpenElement(146, "div");
                    __builder3.AddAttribute(147, "class", "container-fluid");
                    __builder3.AddAttribute(148, "b-v83xb9ostl");
                    __builder3.OpenElement(149, "div");
                    __builder3.AddAttribute(150, "class", "row header px-2");
                    __builder3.AddAttribute(151, "b-v83xb9ostl");

                    // The logo column, linking to the site root, is built only on extra-large
                    // screens.
                    if (isExtraLarge) {
                        __builder3.OpenElement(152, "div");
                        __builder3.AddAttribute(153, "class", "col-12 col-md-6");
                        __builder3.AddAttribute(154, "b-v83xb9ostl");
                        __builder3.OpenElement(155, "div");
                        __builder3.AddAttribute(156, "b-v83xb9ostl");
                        __builder3.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(157);
                        __builder3.AddComponentParameter(158, "href", "/");
                        __builder3.AddAttribute(159, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(160, "<img src=\"_content/A1BlazorThemeLibrary/themes/DORBEDEX/img/logo.png\" class=\"mw-100\" b-v83xb9ostl>");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.CloseElement();
                        __builder3.CloseElement();
                    }

                    // This column is always emitted so the header row keeps its structure; it gets
                    // content only on extra-large screens.
                    __builder3.OpenElement(161, "div");
                    __builder3.AddAttribute(162, "class", "col-3 d-flex align-items-center justify-content-end");
                    __builder3.AddAttribute(163, "b-v83xb9ostl");

                    if (isExtraLarge)
                    {
                        // The course picker appears only after the first render and when there is
                        // more than one course. If Teilnehmer or Kurse is null, the lifted
                        // comparison null > 1 is false and nothing is drawn; with exactly one
                        // course it is also hidden.
                        if (HasRendered && Teilnehmer?.Kurse?.Count > 1)
                        {
                            __builder3.OpenComponent<Kurspicker>(164);
                            __builder3.AddComponentParameter(165, "Kurse", Teilnehmer?.Kurse);
                            __builder3.AddComponentParameter(166, "SelectedKurs", SelectedKurs);
                            // Wires the picker's SelectedKursChanged to OnKursChanged with this
                            // layout as receiver, so the layout re-renders after a course switch.
                            __builder3.AddComponentParameter(167, "SelectedKursChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<KursBaseViewModel>(this, OnKursChanged));
                            __builder3.CloseComponent();
                        }
                        // Before the first render completes, a small loader fills this slot
                        // instead of the picker.
                        if (!HasRendered)
                        {
                            __builder3.OpenComponent<Telerik.Blazor.Components.TelerikLoader>(168);
                            __builder3.AddComponentParameter(169, "Size", Telerik.Blazor.ThemeConstants.Loader.Size.Small);
                            __builder3.CloseComponent();
                        }
                    }

                    __builder3.CloseElement();
                    // Social-media icons and the Info component, only on extra-large screens. Each
                    // href comes from one of the URL properties below, which return an empty
                    // string for an unmatched area.
                    if (isExtraLarge)
                    {
                        __builder3.OpenElement(170, "div");
                        __builder3.AddAttribute(171, "class", "col-3 d-flex align-items-center justify-content-end");
                        __builder3.AddAttribute(172, "b-v83xb9ostl");
                        __builder3.OpenElement(173, "div");
                        __builder3.AddAttribute(174, "class", "d-flex gap-3 me-5");
                        __builder3.AddAttribute(175, "b-v83xb9ostl");
                        __builder3.OpenElement(176, "a");
                        __builder3.AddAttribute(177, "href", FacebookUrl);
                        __builder3.AddAttribute(178, "target", "_blank");
                        __builder3.AddAttribute(179, "class", "fs-4 text-white");
                        __builder3.AddAttribute(180, "b-v83xb9ostl");
                        __builder3.AddMarkupContent(181, "<i class=\"fab fa-facebook\" b-v83xb9ostl></i>");
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(182, "\r\n                                    ");
                        __builder3.OpenElement(183, "a");
                        __builder3.AddAttribute(184, "href", YoutubeUrl);
                        __builder3.AddAttribute(185, "target", "_blank");
                        __builder3.AddAttribute(186, "class", "fs-4 text-white");
                        __builder3.AddAttribute(187, "b-v83xb9ostl");
                        __builder3.AddMarkupContent(188, "<i class=\"fab fa-youtube\" b-v83xb9ostl></i>");
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(189, "\r\n                                    ");
                        __builder3.OpenElement(190, "a");
                        __builder3.AddAttribute(191, "href", InstagramUrl);
                        __builder3.AddAttribute(192, "target", "_blank");
                        __builder3.AddAttribute(193, "class", "fs-4 text-white");
                        __builder3.AddAttribute(194, "b-v83xb9ostl");
                        __builder3.AddMarkupContent(195, "<i class=\"fab fa-instagram\" b-v83xb9ostl></i>");
                        __builder3.CloseElement();
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(196, "\r\n                                ");
                        __builder3.OpenComponent<Info>(197);
                        __builder3.CloseComponent();
                        __builder3.CloseElement();
                    }

                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(198, "\r\n                    ");
                    __builder3.OpenElement(199, "div");
                    __builder3.AddAttribute(200, "class", "row");
                    __builder3.AddAttribute(201, "b-v83xb9ostl");

                    // Menus are built only once HasRendered is true. Before that, this row stays
                    // empty.
                    if (HasRendered) {

                        if (isExtraLarge) {
                            // Extra-large screens get a top menu area with the theme switcher, the
                            // icon bar and TopMenu; smaller screens get the fixed app bar in the
                            // else branch.
                            __builder3.OpenElement(202, "div");
                            __builder3.AddAttribute(203, "class", "topmenu");
                            __builder3.AddAttribute(204, "b-v83xb9ostl");
                            __builder3.OpenElement(205, "div");
                            __builder3.AddAttribute(206, "class", "float-end h-100 d-inline-flex me-4");
                            __builder3.AddAttribute(207, "b-v83xb9ostl");
                            __builder3.OpenElement(208, "div");
                            __builder3.AddAttribute(209, "class", "my-auto");
                            __builder3.AddAttribute(210, "b-v83xb9ostl");
                            __builder3.OpenComponent<ThemeSwitcher>(211);
                            __builder3.CloseComponent();
                            __builder3.CloseElement();
                            __builder3.AddMarkupContent(212, "\r\n                                        ");
                            __builder3.OpenElement(213, "div");
                            __builder3.AddAttribute(214, "class", "my-auto");
                            __builder3.AddAttribute(215, "b-v83xb9ostl");
                            __builder3.OpenComponent<TopMenuIcons>(216);
                            // The icon bar gets the counts of Notifications and NextTermine; a
                            // null list passes null rather than zero. Its ShowNotifications and
                            // ShowTermine callbacks open the matching windows.
                            __builder3.AddComponentParameter(217, "NavigateToSettingsComponent", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, NavigateToSettingsComponent));
                            __builder3.AddComponentParameter(218, "NotifikationsCount", Notifications?.Count);
                            __builder3.AddComponentParameter(219, "TermineCount", NextTermine?.Count);
                            __builder3.AddComponentParameter(220, "ShowNotifications", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ShowNotifications));
                            __builder3.AddComponentParameter(221, "ShowTermine", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ShowTermine));
                            __builder3.CloseComponent();
                            __builder3.CloseElement();
                            __builder3.CloseElement();
                            __builder3.AddMarkupContent(222, "\r\n                                    ");
                            __builder3.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation.TopMenu>(223);
                            // TopMenu receives ShowSpecials false, the menufontawesome CSS class,
                            // the participant and the platform; AppSettings?.Plattform passes null
                            // when AppSettings is null.
                            __builder3.AddComponentParameter(224, "ShowSpecials", false);
                            __builder3.AddComponentParameter(225, "CssClass", "menufontawesome");
                            __builder3.AddComponentParameter(226, "Teilnehmer", Teilnehmer);
                            __builder3.AddComponentParameter(227, "Plattform", AppSettings?.Plattform);
                            __builder3.CloseComponent();
                            __builder3.CloseElement();
                        } else {
                            __builder3.OpenElement(228, "div");
                            __builder3.AddAttribute(229, "class", "row appbar-row");
                            __builder3.AddAttribute(230, "b-v83xb9ostl");
                            // Small and medium screens get a fixed app bar holding a menu button,
                            // a spacer, the theme switcher with a small logo, and the same icon
                            // bar as on large screens.
                            __builder3.OpenComponent<Telerik.Blazor.Components.TelerikAppBar>(231);
                            __builder3.AddComponentParameter(232, "PositionMode", Telerik.Blazor.AppBarPositionMode.Fixed);
                            __builder3.AddAttribute(233, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<Telerik.Blazor.Components.AppBarSection>(234);
                                __builder4.AddAttribute(235, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.OpenElement(236, "div");
                                    __builder5.AddAttribute(237, "class", "p-2");
                                    // Toggles the drawer through the captured drawerMenu
                                    // reference. The null-conditional call makes a click do
                                    // nothing if the reference has not been assigned yet.
                                    __builder5.AddAttribute(238, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                                        () => drawerMenu?.ToogleMenu() 
                                    ));
                                    __builder5.AddAttribute(239, "b-v83xb9ostl");
                                    __builder5.AddMarkupContent(240, "<i style=\"--fa-border-color:white;\" class=\"fa-thin fa-bars fa-border\" b-v83xb9ostl></i>");
                                    __builder5.CloseElement();
                                }
                                ));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(241, "\r\n                                        ");
                                __builder4.OpenComponent<Telerik.Blazor.Components.AppBarSpacer>(242);
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(243, "\r\n                                        ");
                                __builder4.OpenComponent<Telerik.Blazor.Components.AppBarSection>(244);
                                __builder4.AddAttribute(245, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.OpenComponent<ThemeSwitcher>(246);
                                    __builder5.CloseComponent();
                                    __builder5.AddMarkupContent(247, "\r\n                                            ");
                                    __builder5.AddMarkupContent(248, "<a href=\"/\" b-v83xb9ostl><img src=\"_content/A1BlazorThemeLibrary/themes/DORBEDEX/img/OblarelSmall.png\" width=\"40px\" class=\"ms-3\" b-v83xb9ostl></a>");
                                }
                                ));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(249, "\r\n                                        ");
                                __builder4.OpenComponent<Telerik.Blazor.Components.AppBarSection>(250);
                                __builder4.AddAttribute(251, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.OpenComponent<TopMenuIcons>(252);
                                    __builder5.AddComponentParameter(253, "NavigateToSettingsComponent", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, NavigateToSettingsComponent));
                                    __builder5.AddComponentParameter(254, "NotifikationsCount", Notifications?.Count);
                                    __builder5.AddComponentParameter(255, "TermineCount", NextTermine?.Count);
                                    __builder5.AddComponentParameter(256, "ShowNotifications", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ShowNotifications));
                                    __builder5.AddComponentParameter(257, "ShowTermine", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ShowTermine));
                                    __builder5.CloseComponent();
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.CloseElement();
                        }
                    }

                    __builder3.CloseElement();
                    // DrawerMenu exists only after HasRendered, and the routed Body is rendered
                    // inside it, so page content appears only from then on.
                    if (HasRendered)
                    {
                        __builder3.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation.DrawerMenu>(258);
                        __builder3.AddComponentParameter(259, "SelectedKurs", SelectedKurs);
                        __builder3.AddComponentParameter(260, "Teilnehmer", Teilnehmer);
                        __builder3.AddComponentParameter(261, "Plattform", AppSettings?.Plattform);
                        // The drawer header repeats the social links and Info, then adds a course
                        // picker entry when the participant has more than one course.
                        __builder3.AddAttribute(262, "Header", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenElement(263, "li");
                            __builder4.AddAttribute(264, "class", "k-drawer-item ");
                            __builder4.AddAttribute(265, "b-v83xb9ostl");
                            __builder4.OpenElement(266, "div");
                            __builder4.AddAttribute(267, "class", "k-level-0");
                            __builder4.AddAttribute(268, "b-v83xb9ostl");
                            __builder4.OpenElement(269, "div");
                            __builder4.AddAttribute(270, "class", "d-flex gap-3 me-5");
                            __builder4.AddAttribute(271, "b-v83xb9ostl");
                            __builder4.OpenElement(272, "a");
                            __builder4.AddAttribute(273, "href", FacebookUrl);
                            __builder4.AddAttribute(274, "target", "_blank");
                            __builder4.AddAttribute(275, "class", "fs-4 text-white");
                            __builder4.AddAttribute(276, "b-v83xb9ostl");
                            __builder4.AddMarkupContent(277, "<i class=\"fab fa-facebook\" b-v83xb9ostl></i>");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(278, "\r\n                                            ");
                            __builder4.OpenElement(279, "a");
                            __builder4.AddAttribute(280, "href", YoutubeUrl);
                            __builder4.AddAttribute(281, "target", "_blank");
                            __builder4.AddAttribute(282, "class", "fs-4 text-white");
                            __builder4.AddAttribute(283, "b-v83xb9ostl");
                            __builder4.AddMarkupContent(284, "<i class=\"fab fa-youtube\" b-v83xb9ostl></i>");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(285, "\r\n                                            ");
                            __builder4.OpenElement(286, "a");
                            __builder4.AddAttribute(287, "href", InstagramUrl);
                            __builder4.AddAttribute(288, "target", "_blank");
                            __builder4.AddAttribute(289, "class", "fs-4 text-white");
                            __builder4.AddAttribute(290, "b-v83xb9ostl");
                            __builder4.AddMarkupContent(291, "<i class=\"fab fa-instagram\" b-v83xb9ostl></i>");
                            __builder4.CloseElement();
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(292, "\r\n                                        ");
                            __builder4.OpenComponent<Info>(293);
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                            __builder4.CloseElement();
                            // Same rule as the header picker: the entry appears only with more
                            // than one course.
                            if (HasRendered && Teilnehmer.Kurse.Count > 1)
                            {
                                __builder4.OpenElement(294, "li");
                                __builder4.AddAttribute(295, "class", "k-drawer-item ");
                                __builder4.AddAttribute(296, "b-v83xb9ostl");
                                __builder4.OpenElement(297, "div");
                                __builder4.AddAttribute(298, "class", "k-level-0");
                                __builder4.AddAttribute(299, "b-v83xb9ostl");
                                __builder4.OpenComponent<Kurspicker>(300);
                                __builder4.AddComponentParameter(301, "Kurse", Teilnehmer.Kurse);
                                __builder4.AddComponentParameter(302, "SelectedKurs", SelectedKurs);
                                __builder4.AddComponentParameter(303, "SelectedKursChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<KursBaseViewModel>(this, OnKursChanged));
                                __builder4.CloseComponent();
                                __builder4.CloseElement();
                                __builder4.CloseElement();
                            }
                        }
                        ));
                        // The drawer's Content slot holds Body, the page that the router places in
                        // this layout.
                        __builder3.AddAttribute(304, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddContent(305, Body);
                        }
                        ));
                        // Stores the rendered DrawerMenu instance in drawerMenu after render,
                        // which the app-bar button uses for ToogleMenu.
                        __builder3.AddComponentReferenceCapture(306, (__value) => {
                            drawerMenu = (lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation.DrawerMenu)__value;
                        }
                        );
                        __builder3.CloseComponent();
                    }

                    __builder3.CloseElement();
                    __builder3.CloseElement();

                    // Floating AI button, drawn only while showAIButton is true. Clicking it runs
                    // ToggleAIPromptPopup.
                    if(showAIButton) {
                        __builder3.OpenElement(307, "div");
                        __builder3.AddAttribute(308, "id", "floating-ai-button");
                        __builder3.AddAttribute(309, "role", "button");
                        __builder3.AddAttribute(310, "class", "k-fixed bottom-0 end-0 p-4 m-4 ");
                        __builder3.AddAttribute(311, "b-v83xb9ostl");
                        __builder3.OpenComponent<Telerik.Blazor.Components.TelerikButton>(312);
                        __builder3.AddComponentParameter(313, "Title", "Frage die KI");
                        __builder3.AddComponentParameter(314, "ThemeColor", "info");
                        __builder3.AddComponentParameter(315, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ToggleAIPromptPopup));
                        // The icon shows fontawesome.X while the AI window is open and
                        // fontawesome.KI while it is closed, so the same button both opens and
                        // closes the window.
                        __builder3.AddComponentParameter(316, "Icon", (object)(isAIPromptPopupVisible ? fontawesome.X : fontawesome.KI));
                        __builder3.CloseComponent();
                        __builder3.CloseElement();
                    }
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Login view for users who are not authorized: a loading overlay, the logo, the login
            // form and an optional error box.
            __builder.AddAttribute(317, "NotAuthorized", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder2) => {
                __builder2.OpenElement(318, "div");
                __builder2.AddAttribute(319, "class", "container");
                __builder2.AddAttribute(320, "b-v83xb9ostl");
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikLoaderContainer>(321);
                __builder2.AddComponentParameter(322, "OverlayThemeColor", "light");
                // The overlay with the text "Login..." is visible while IsLoading is true.
                __builder2.AddComponentParameter(323, "Visible", IsLoading);
                __builder2.AddComponentParameter(324, "Text", "Login...");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(325, "\r\n            ");
                __builder2.OpenElement(326, "div");
                __builder2.AddAttribute(327, "style", "top: 275px;");
                __builder2.AddAttribute(328, "class", "position-absolute start-50 translate-middle");
                __builder2.AddAttribute(329, "b-v83xb9ostl");
                __builder2.OpenElement(330, "div");
                __builder2.AddAttribute(331, "class", "shadow-lg rounded p-4 mx-auto mt-2 k-bg-primary login");
                __builder2.AddAttribute(332, "b-v83xb9ostl");
                __builder2.AddMarkupContent(333, "<img src=\"_content/A1BlazorThemeLibrary/themes/DORBEDEX/img/logo.png\" width=\"300px\" b-v83xb9ostl>\r\n                    ");
                __builder2.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Login.Login>(334);
                // Valid logins go to OnValidSubmitHandler and password-reset requests go to
                // OnPasswortVergessenSubmit; PasswortVergessenSuccess is passed back to the form
                // as a parameter.
                __builder2.AddComponentParameter(335, "OnValidSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.Bildungspartner.LoginAttributViewModel>(this, OnValidSubmitHandler));
                __builder2.AddComponentParameter(336, "ShowPasswortVergessen", true);
                __builder2.AddComponentParameter(337, "OnPasswortVergessenSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.PasswortVergessenAttributViewModel>(this, OnPasswortVergessenSubmit));
                __builder2.AddComponentParameter(338, "PasswortVergessenSuccess", PasswortVergessenSuccess);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(339, "\r\n                    <br b-v83xb9ostl>");
                // The error box appears only when Error has visible text; null, empty or
                // whitespace-only values show nothing.
                if(!string.IsNullOrWhiteSpace(Error))
                {
                    __builder2.OpenElement(340, "div");
                    __builder2.AddAttribute(341, "class", "alert alert-danger");
                    __builder2.AddAttribute(342, "b-v83xb9ostl");
                    __builder2.AddContent(343, Error);
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }

    /// <summary>
    /// Flips the AI window's visibility. The window's VisibleChanged writes back to the same field
    /// when the user closes it, so the next toggle opens it again.
    /// </summary>
    public void ToggleAIPromptPopup()
    {
        isAIPromptPopupVisible = !isAIPromptPopupVisible;
    }

    /// <summary>
    /// Opens the notification window by setting the flag bound to its Visible parameter. Because
    /// the icon bar calls it through an EventCallback with this layout as receiver, the layout
    /// re-renders and the window appears.
    /// </summary>
    private async Task ShowNotifications()
    {
        ShowNotificationWindow = true;
    }

    /// <summary>
    /// Opens the appointment window the same way, through ShowTermineWindow.
    /// </summary>
    private async Task ShowTermine()
    {
        ShowTermineWindow = true;
    }

    /// <summary>
    /// Confirms a waitlist place through TeilnehmerHttpClient. On a success status the entry is
    /// removed from Notifications, so its slide and the icon-bar count disappear on the next
    /// render. Only when that was the last entry does the window close and a success dialog appear;
    /// if other entries remain, no dialog is shown. On any other status the entry stays and a
    /// dialog shows ServiceErrorMessage.
    /// </summary>
    private async Task ConfirmReservierung(TeilnehmerWartelisteViewModel reservierung)
    {

        var response = await TeilnehmerHttpClient.ConfirmReservierung(reservierung);

        if (response.IsSuccessStatusCode)
        {
            // Removes the same object the slide captured, so later confirm or decline clicks on
            // other slides still find their own entries.
            Notifications.Remove(reservierung);

            if (Notifications.Count == 0)
            {
                // Closing before the dialog means the dialog is not shown on top of a now-empty
                // carousel.
                ShowNotificationWindow = false;

                // Optional date part. With SeminarDatumVon set it becomes ", am <short date> um
                // <short time> Uhr," inserted after the title; without it the string is empty and
                // the sentence reads "Du hast Dich erfolgreich für das <form> <title>
                // angemeldet.".
                var datum = reservierung.SeminarDatumVon.HasValue ? ", am " + reservierung.SeminarDatumVon.Value.ToShortDateString() + " um " + reservierung.SeminarDatumVon.Value.ToShortTimeString() + " Uhr," : "";
                await Dialogs.AlertAsync("Du hast Dich erfolgreich für das " + reservierung.SeminarForm + " " + reservierung.SeminarTitel + datum + " angemeldet.", "Warteliste");
            }

        }
        else
        {
            // A non-success response leaves Notifications unchanged, so the offer stays available
            // to try again.
            await Dialogs.AlertAsync(ServiceErrorMessage);
        }
    }

    /// <summary>
    /// Declines a waitlist place through TeilnehmerHttpClient. Unlike confirmation, every
    /// successful decline shows its own dialog, and the window closes afterwards only if no entries
    /// remain. On a non-success status nothing is removed and ServiceErrorMessage is shown.
    /// </summary>
    private async Task DeclineReservierung(TeilnehmerWartelisteViewModel reservierung)
    {

        var response = await TeilnehmerHttpClient.DeclineReservierung(reservierung);

        if (response.IsSuccessStatusCode)
        {
            // Drops the declined entry before the dialog, so the carousel and counts already
            // reflect the removal when the layout renders again.
            Notifications.Remove(reservierung);

            // Built the same way as in ConfirmReservierung: date and time in the current culture's
            // short formats, or an empty string when SeminarDatumVon has no value.
            var datum = reservierung.SeminarDatumVon.HasValue ? ", am " + reservierung.SeminarDatumVon.Value.ToShortDateString() + " um " + reservierung.SeminarDatumVon.Value.ToShortTimeString() + " Uhr," : "";
            await Dialogs.AlertAsync("Du hast Dich nicht für das " + reservierung.SeminarForm + " " + reservierung.SeminarTitel + datum + " angemeldet und wurdest von der Warteliste herunter genommen.", "Warteliste");

            // The window is closed only after the awaited dialog call has returned, and only when
            // the declined entry was the last notification.
            if (Notifications.Count == 0)
            {
                ShowNotificationWindow = false;
            }

        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage);
        }
    }

    /// <summary>
    /// Facebook link for the participant's current course area. BereichId 1, 2 and 3 each map to
    /// their own page. A null Teilnehmer, a null CurrentKurs or any other id yields an empty
    /// string, which gives the icon an empty href.
    /// </summary>
    public string FacebookUrl
    {
        get
        {
            // The switch value is a nullable id; a null value from the null-conditional chain
            // matches no case and falls through to the empty-string return.
            switch (Teilnehmer?.CurrentKurs?.BereichId)
            {
                case 1:
                    return "https://www.facebook.com/ExamplePageOne";
                case 2:
                    return "https://www.facebook.com/ExamplePageTwo";
                case 3:
                    return "https://www.facebook.com/ExamplePageThree";
            }
            return "";
        }
    }

    /// <summary>
    /// YouTube link chosen by the same rule: areas 1 to 3 map to their own channels, and everything
    /// else, including a missing participant or course, returns an empty string.
    /// </summary>
    public string YoutubeUrl
    {
        get
        {
            switch (Teilnehmer?.CurrentKurs?.BereichId)
            {
                case 1:
                    return "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ONE";
                case 2:
                    return "https://www.youtube.com/channel/EXAMPLE_CHANNEL_TWO";
                case 3:
                    return "https://www.youtube.com/channel/EXAMPLE_CHANNEL_THREE";
            }
            return "";
        }
    }

    /// <summary>
    /// Instagram link chosen by the same rule as the other two link properties, with an empty
    /// string as the fallback.
    /// </summary>
    public string InstagramUrl
    {
        get
        {
            switch (Teilnehmer?.CurrentKurs?.BereichId)
            {
                case 1:
                    return "https://www.instagram.com/examplepageone/";
                case 2:
                    return "https://www.instagram.com/examplepagetwo/";
                case 3:
                    return "https://www.instagram.com/examplepagethree/";
            }
            return "";
        }
    }

    /// <summary>
    /// Injected icon class provider; the floating AI button takes its KI and X icons from it.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    private FontAwesomeIconClasses fontawesome { get; set; }

    /// <summary>
    /// Starter questions handed to TeilnehmerAIPrompt in the AI window. The property has a public
    /// setter, so the list can be replaced, and the window content reads whatever list is set when
    /// it renders.
    /// </summary>
    public List<string> Suggestions { get; set; } = new List<string>
    {
        "Wo ist die DORBEDEX?",
        "Welches sind die Ziele des Stabilitätsgesetzes?",
        "Welche Hilfsmittel sind erlaubt?",
        "Wie bearbeite ich eine Fallstudie?",
        "Tipps zum Studium",
        "Was gibt es für Konjunkturphasen?",
        "Was sind konglomerate Zusammenschlüsse?"
    };

    }
}
