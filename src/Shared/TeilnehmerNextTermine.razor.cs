/*
 * Shows a swipeable Telerik carousel card that combines notifications and upcoming appointments
 * taken from the cascading campus parameter. A single list is built from those two sources, and
 * the carousel's item template picks a layout for each entry by its runtime type. The appointment
 * layout is a link with type, title and date, and the notification layout is a two-line clamped
 * text that is linked only when a deep link exists. The component keeps a 1-based current page,
 * which OnSwipe moves when the surrounding swipe area reports a gesture; it then re-renders so the
 * carousel follows. A media query also reports whether the viewport matches the small breakpoint.
 */
using A1TeilnehmerLibrary.Classes;
using Blazored.Video.Support;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// Reads its data only from the cascading TeilnehmerCampusCascadingParameter, so its
    /// Notifications and NextTermine lists drive everything the component shows.
    /// </summary>
    public class TeilnehmerNextTermine : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// When false, notifications are left out of the carousel and the compact termine-content
        /// class is not applied to appointment slides.
        /// </summary>
        [Parameter] public bool IncludeNotifications { get; set; }
        /// <summary>
        /// Defaults to true, which shows an icon and heading at the top of every slide.
        /// </summary>
        [Parameter] public bool ShowHeadline { get; set; } = true;
        [CascadingParameter]
        public TeilnehmerCampusCascadingParameter Parameter { get; set; }

        /// <summary>
        /// Set by the media query callback in BuildRenderTree whenever the small-breakpoint match
        /// changes.
        /// </summary>
        private bool IsSmallDown { get; set; }
        private bool Loaded = false;

        /// <summary>
        /// Gibt die kombinierte Liste aus Benachrichtigungen und Terminen zurück
        /// </summary>
        private List<Object>? CarouselItems
        {
            // Builds a new list on every read, so BuildRenderTree and OnSwipe each see the current
            // state of the cascading lists and never get null back.
            get
            {
                List<object> carouselItems = new List<object>();

                // Notifications are added first, so they fill the first pages; with 2
                // notifications and 3 appointments, pages 1 and 2 are notifications and pages 3 to
                // 5 are appointments.
                if (Parameter?.Notifications != null && IncludeNotifications)
                {
                    carouselItems.AddRange(Parameter.Notifications);
                }
                // Appointments are added whether or not notifications are included, and a missing
                // cascading parameter simply yields an empty list.
                if(Parameter?.NextTermine != null)
                {
                    carouselItems.AddRange(Parameter.NextTermine);
                }

                return carouselItems;
            }
        }

        private SwipeDirection swipeDirection { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The media query is rendered before the emptiness check, so it keeps reporting
            // breakpoint changes even when the carousel is hidden.
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikMediaQuery>(0);
            __builder.AddComponentParameter(1, "Media", lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.SmallDown);
            // Creating the callback with this component as receiver makes Blazor re-render the
            // component after IsSmallDown changes.
            __builder.AddComponentParameter(2, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, (bool matches) =>
            {
                IsSmallDown = matches;
            }));
            __builder.CloseComponent();
            {
                // The list is read once for the emptiness check; when no items exist, nothing
                // beyond the media query is rendered, including the swipe area.
                var carouselItems = CarouselItems;
                if (carouselItems != null && carouselItems.Any())
                {
                    // Below 768px wide, compact slides drop to 12px text and headings to 16px;
                    // clamp-2 cuts text to two lines with an ellipsis, and the carousel's
                    // navigation bar gets a fixed 40px height.
                    __builder.AddMarkupContent(3, "<style>@media only screen and (max-width: 768px) {\r\n            .termine-content {\r\n                font-size: 12px;\r\n            }\r\n\r\n            h3 {\r\n                font-size: 16px;\r\n            }\r\n        }\r\n\r\n        .clamp-2 {\r\n            display: -webkit-box;\r\n            -webkit-line-clamp: 2;\r\n            -webkit-box-orient: vertical;\r\n            text-overflow: ellipsis;\r\n            overflow: hidden;\r\n        }\r\n\r\n        .k-scrollview-nav-wrap {\r\n            height: 40px;\r\n        }\r\n    </style>\r\n    ");
                    __builder.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.SwipeArea>(4);
                    // Swipe gestures anywhere on the card reach OnSwipe, which changes the page
                    // shown by the carousel below.
                    __builder.AddComponentParameter(5, "OnSwipe", new Action<SwipeDirection>(OnSwipe));
                    __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.OpenComponent<Telerik.Blazor.Components.TelerikCard>(7);
                        __builder2.AddComponentParameter(8, "Class", "shadow-sm rounded");
                        __builder2.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.OpenComponent<Telerik.Blazor.Components.CardBody>(10);
                            __builder3.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                // The getter runs again here, so the carousel gets its own fresh
                                // list; currentPage is passed in, so the page chosen by OnSwipe is
                                // the one displayed on the next render.
                                __Blazor.A1TeilnehmerLibrary.Shared.TeilnehmerNextTermine.TypeInference.CreateTelerikCarousel_0<object>(__builder4, 12, 13,
                                    CarouselItems
                                    , 14, false, 15, false, 16, currentPage, 17, "130px", 18, "border-0", 19, (Microsoft.AspNetCore.Components.RenderFragment<object>)((dataContext) => (__builder5) => {
                                        // Appointments are recognised by type, and every other
                                        // item falls through to the notification branch.
                                        if (dataContext is CampusStartseiteInfosNextTermineViewModel)
                                        {
                                            CampusStartseiteInfosNextTermineViewModel termin = dataContext as CampusStartseiteInfosNextTermineViewModel;

                                            __builder5.OpenElement(20, "a");
                                            // The whole appointment slide is one anchor, so a
                                            // click anywhere on it follows the appointment's
                                            // DeepLink.
                                            __builder5.AddAttribute(21, "href", termin.DeepLink);
                                            __builder5.AddAttribute(22, "class", "text-decoration-none");
                                            __builder5.OpenComponent<Telerik.Blazor.Components.TelerikStackLayout>(23);
                                            __builder5.AddComponentParameter(24, "Orientation", Telerik.Blazor.StackLayoutOrientation.Horizontal);
                                            // Only with notifications included does the slide get
                                            // termine-content, the class the style block shrinks
                                            // on narrow screens.
                                            __builder5.AddComponentParameter(25, "Class", IncludeNotifications ? "termine-content k-text-primary" : "k-text-primary");
                                            __builder5.AddComponentParameter(26, "HorizontalAlign", Telerik.Blazor.StackLayoutHorizontalAlign.Center);
                                            __builder5.AddComponentParameter(27, "VerticalAlign", Telerik.Blazor.StackLayoutVerticalAlign.Middle);
                                            __builder5.AddComponentParameter(28, "Spacing", "5px");
                                            __builder5.AddAttribute(29, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                                // The heading block sits beside the text in the
                                                // horizontal stack, icon above the "Meine Termine"
                                                // heading.
                                                if (ShowHeadline)
                                                {
                                                    __builder6.OpenElement(30, "div");
                                                    __builder6.OpenComponent<Telerik.Blazor.Components.TelerikStackLayout>(31);
                                                    __builder6.AddComponentParameter(32, "Orientation", Telerik.Blazor.StackLayoutOrientation.Vertical);
                                                    __builder6.AddComponentParameter(33, "HorizontalAlign", Telerik.Blazor.StackLayoutHorizontalAlign.Center);
                                                    __builder6.AddComponentParameter(34, "VerticalAlign", Telerik.Blazor.StackLayoutVerticalAlign.Middle);
                                                    __builder6.AddComponentParameter(35, "Spacing", "15px");
                                                    __builder6.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                                        __builder7.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.FontAwesomeIcon>(37);
                                                        __builder7.AddComponentParameter(38, "IconClass", fontawesome.NextTermine);
                                                        __builder7.AddComponentParameter(39, "Size", FontAwesomeIcon.IconSize._6);
                                                        __builder7.AddComponentParameter(40, "Class", "k-text-primary");
                                                        __builder7.CloseComponent();
                                                        __builder7.AddMarkupContent(41, "\r\n                                                ");
                                                        __builder7.AddMarkupContent(42, "<h3 class=\"k-text-primary\">Meine Termine</h3>");
                                                    }
                                                    ));
                                                    __builder6.CloseComponent();
                                                    __builder6.CloseElement();
                                                }

                                                // The inline style lets the text wrap normally
                                                // inside the horizontal stack instead of staying on
                                                // one line.
                                                __builder6.OpenElement(43, "div");
                                                __builder6.AddAttribute(44, "class");
                                                __builder6.AddAttribute(45, "style", "width:auto; position:relative;white-space:normal;");
                                                __builder6.OpenElement(46, "p");
                                                // The paragraph reads as "Typ: Titel", then a line
                                                // break, then DatumString; for example, type Seminar
                                                // and title Excel give "Seminar: Excel" over the
                                                // date text.
                                                __builder6.AddContent(47, termin.Typ);
                                                __builder6.AddContent(48, ": ");
                                                __builder6.AddContent(49, termin.Titel);
                                                __builder6.AddMarkupContent(50, " <br>\r\n                                        ");
                                                __builder6.AddContent(51, termin.DatumString);
                                                __builder6.CloseElement();
                                                __builder6.CloseElement();
                                            }
                                            ));
                                            __builder5.CloseComponent();
                                            __builder5.CloseElement();
                                        }
                                        else
                                        {
                                            // An item that is neither an appointment nor a
                                            // notification becomes null here and renders nothing.
                                            NotificationItemViewModel? notificationItem = dataContext as NotificationItemViewModel;
                                            // Notifications without Text are skipped as well, so
                                            // such an entry still occupies a carousel page but
                                            // that page stays empty.
                                            if (notificationItem != null && notificationItem?.Text != null)
                                            {
                                                __builder5.OpenComponent<Telerik.Blazor.Components.TelerikStackLayout>(52);
                                                __builder5.AddComponentParameter(53, "Orientation", Telerik.Blazor.StackLayoutOrientation.Horizontal);
                                                // Notification slides get no extra class when
                                                // notifications are excluded, although that branch
                                                // is only reached when notifications were added.
                                                __builder5.AddComponentParameter(54, "Class", IncludeNotifications ? "termine-content":"");
                                                __builder5.AddComponentParameter(55, "HorizontalAlign", Telerik.Blazor.StackLayoutHorizontalAlign.Center);
                                                __builder5.AddComponentParameter(56, "VerticalAlign", Telerik.Blazor.StackLayoutVerticalAlign.Middle);
                                                __builder5.AddComponentParameter(57, "Spacing", "5px");
                                                __builder5.AddAttribute(58, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                                    // Matches the appointment layout but uses the
                                                    // notification icon and the "Wichtige Infos"
                                                    // heading.
                                                    if (ShowHeadline)
                                                    {
                                                        __builder6.OpenElement(59, "div");
                                                        __builder6.OpenComponent<Telerik.Blazor.Components.TelerikStackLayout>(60);
                                                        __builder6.AddComponentParameter(61, "Orientation", Telerik.Blazor.StackLayoutOrientation.Vertical);
                                                        __builder6.AddComponentParameter(62, "HorizontalAlign", Telerik.Blazor.StackLayoutHorizontalAlign.Center);
                                                        __builder6.AddComponentParameter(63, "VerticalAlign", Telerik.Blazor.StackLayoutVerticalAlign.Middle);
                                                        __builder6.AddComponentParameter(64, "Spacing", "15px");
                                                        __builder6.AddAttribute(65, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                                            __builder7.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.FontAwesomeIcon>(66);
                                                            __builder7.AddComponentParameter(67, "IconClass", fontawesome.Notifications);
                                                            __builder7.AddComponentParameter(68, "Size", FontAwesomeIcon.IconSize._6);
                                                            __builder7.AddComponentParameter(69, "Class", "k-text-primary");
                                                            __builder7.CloseComponent();
                                                            __builder7.AddMarkupContent(70, "\r\n                                            ");
                                                            __builder7.AddMarkupContent(71, "<h3 class=\"k-text-primary\">Wichtige Infos</h3>");
                                                        }
                                                        ));
                                                        __builder6.CloseComponent();
                                                        __builder6.CloseElement();
                                                    }

                                                    // Only a non-empty DeepLink wraps the text in an
                                                    // anchor; otherwise the same clamped div is rendered
                                                    // without a link.
                                                    if (!string.IsNullOrEmpty(notificationItem.DeepLink))
                                                    {
                                                        __builder6.OpenElement(72, "a");
                                                        __builder6.AddAttribute(73, "href", notificationItem.DeepLink);
                                                        __builder6.AddAttribute(74, "class", "k-text-primary text-decoration-none");
                                                        __builder6.OpenElement(75, "div");
                                                        __builder6.AddAttribute(76, "style", "width:auto; position:relative;white-space:normal;");
                                                        __builder6.AddAttribute(77, "class", "clamp-2");
                                                        // Casting to MarkupString renders the notification
                                                        // text as HTML markup rather than escaping it, so
                                                        // tags in Text become real elements.
                                                        __builder6.AddContent(78, (MarkupString)notificationItem.Text);
                                                        __builder6.CloseElement();
                                                        __builder6.CloseElement();
                                                    }
                                                    else
                                                    {
                                                        __builder6.OpenElement(79, "div");
                                                        __builder6.AddAttribute(80, "style", "width:auto; position:relative;white-space:normal;");
                                                        __builder6.AddAttribute(81, "class", "clamp-2");
                                                        // Same markup rendering as the linked case, clamped
                                                        // to two lines by the clamp-2 class.
                                                        __builder6.AddContent(82, (MarkupString)notificationItem.Text);
                                                        __builder6.CloseElement();
                                                    }
                                                }
                                                ));
                                                __builder5.CloseComponent();
                                            }
                                        }
                                    }
                                ));
                            }
                            ));
                            __builder3.CloseComponent();
                        }
                        ));
                        __builder2.CloseComponent();
                    }
                    ));
                    __builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// Pages are counted from 1, matching the first item of the list; OnSwipe keeps the value
        /// within 1 to the item count.
        /// </summary>
        private int currentPage { get; set; } = 1;

        /// <summary>
        /// Left advances and Right goes back, each wrapping around; with 4 items, Left on page 4
        /// goes to 1 and Right on page 1 goes to 4.
        /// </summary>
        private void OnSwipe(SwipeDirection direction)
        {
            // Stores the last reported direction for the component; the page change below does not
            // depend on this field.
            swipeDirection = direction;
            // Count is taken from a freshly built list, so the wrap limit follows the current
            // number of notifications and appointments; any other direction leaves the page
            // unchanged.
            currentPage = direction switch
            {
                SwipeDirection.Left => currentPage < CarouselItems?.Count ? currentPage + 1 : 1,
                SwipeDirection.Right => currentPage == 1 ? CarouselItems?.Count ?? currentPage : currentPage - 1,
                _ => currentPage
            };
            // OnSwipe is handed to the swipe area as a plain Action, which unlike an EventCallback
            // does not make Blazor re-render this component on its own, so the carousel would keep
            // its old page without this call.
            StateHasChanged();
        }
    }
}
