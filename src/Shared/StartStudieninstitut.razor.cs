/*
 * Renders the campus start page as a grid of navigation cards. Which cards appear depends on the
 * current course, the participant's role, an app setting, screen width and whether the app runs in
 * a web environment. Before each render, OnParametersSetAsync rebuilds CarouselData from
 * StartseiteInfos, and the Termine card's carousel draws one slide per entry through RenderTermin.
 * The TelerikMediaQuery writes IsSmallDown through its OnChange callback, which chooses between
 * the carousel card and a plain Termine card. Helper render methods supply card bodies and badges,
 * and elements carry the CssScope attribute that the scoped style rules match.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public class StartStudieninstitut : TeilnehmerBasePage
{
    /// <summary>
    /// The same token is also written literally inside the markup strings in RenderTermin, so
    /// changing this constant means changing those strings too.
    /// </summary>
    private const string CssScope = "b-xnclcco3hs";

    [Parameter, EditorRequired]
    public CampusStartseiteInfosViewModel StartseiteInfos { get; set; } = new();

    /// <summary>
    /// Starts false, so the first render shows the carousel variant until the media query reports a
    /// small screen.
    /// </summary>
    private bool IsSmallDown { get; set; }

    public List<CampusStartseiteInfosNextTermineViewModel> CarouselData { get; set; } = new();

    /// <summary>
    /// Rebuilding the list on every parameter set keeps the slides in step with StartseiteInfos.
    /// The first entry is an empty view model whose empty Titel makes RenderTermin draw the default
    /// icon slide. For example, two NextTermine give three slides, with the default slide first.
    /// </summary>
    protected override Task OnParametersSetAsync()
    {
        CarouselData = new List<CampusStartseiteInfosNextTermineViewModel>();
        // leeres ViewModel für TerminDefaultBild
        CarouselData.Add(new CampusStartseiteInfosNextTermineViewModel());
        if (StartseiteInfos?.NextTermine != null)
        {
            CarouselData.AddRange(StartseiteInfos.NextTermine);
        }
        return base.OnParametersSetAsync();
    }

    /// <summary>
    /// Hands the downloads view over to documentService; this is wired only to the Downloads card's
    /// wrapper div.
    /// </summary>
    private async Task OnDownloadsClick()
    {
        await documentService.LoadDownloadsView();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikMediaQuery>(0);
        builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
        // The callback sets IsSmallDown, and the component re-renders afterwards, which swaps the
        // Termine card variant.
        builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => IsSmallDown = matches));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");

        builder.OpenComponent<TelerikTooltip>(4);
        builder.AddComponentParameter(5, "Position", TooltipPosition.Bottom);
        builder.AddComponentParameter(6, "ShowOn", TooltipShowEvent.Hover);
        // Attaches to div children directly under the element with id divcards that carry a title
        // attribute.
        builder.AddComponentParameter(7, "TargetSelector", "#divcards>div[title]");
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "container");
        builder.AddAttribute(11, CssScope);

        // The upcoming-appointments block is shown only when documentService reports a non-web
        // environment, the same test that gates the Downloads card.
        if (!documentService.IsWebEnvironment())
        {
            builder.OpenComponent<TeilnehmerNextTermine>(12);
            builder.CloseComponent();
        }

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "id", "divcards");
        builder.AddAttribute(15, "class", "row my-4");
        builder.AddAttribute(16, "style", "overflow-y:auto; max-height:100vH; max-width:1280px;");
        builder.AddAttribute(17, CssScope);

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "col d-flex flex-wrap justify-content-center");
        builder.AddAttribute(20, CssScope);

        // A modular course shows a Module card with the module count as its badge; any other
        // course, or a missing course, shows Studienverlauf instead. Exactly one of the two always
        // renders.
        if (CampusTeilnehmer?.CurrentKurs?.ModulareDarstellung == true)
        {
            builder.OpenComponent<HomeCard>(21);
            builder.AddComponentParameter(22, "Titel", "Module");
            builder.AddComponentParameter(23, "FontawesomeIcon", Fontawesome.Module);
            builder.AddComponentParameter(24, "Href", "module");
            builder.AddAttribute(25, "BadgeContent", (RenderFragment)(badge => badge.AddContent(26, (object)StartseiteInfos?.AnzahlModule)));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<HomeCard>(27);
            builder.AddComponentParameter(28, "Titel", "Studienverlauf");
            builder.AddComponentParameter(29, "FontawesomeIcon", Fontawesome.Studienverlauf);
            builder.AddComponentParameter(30, "Href", "studienverlauf");
            builder.CloseComponent();
        }

        // For a Bewerber only the Module or Studienverlauf card appears. A null CurrentKurs gives
        // a null role, which is not Bewerber, so all remaining cards show.
        if (CampusTeilnehmer?.CurrentKurs?.Rolle != CampusRolle.Bewerber)
        {
            // Small screens drop the carousel body and keep only the link card.
            if (!IsSmallDown)
            {
                builder.OpenComponent<HomeCard>(31);
                builder.AddComponentParameter(32, "Titel", "Termine");
                builder.AddComponentParameter(33, "FontawesomeIcon", Fontawesome.Termine);
                builder.AddComponentParameter(34, "Href", "termine");
                builder.AddAttribute(35, "BodyTemplate", (RenderFragment)RenderTermineCarousel);
                builder.CloseComponent();
            }
            else
            {
                // Numbers 36 to 75 belong to the carousel helpers, so this branch continues at 76.
                // New frames should take unused numbers so the diff can still tell the branches
                // apart.
                builder.OpenComponent<HomeCard>(76);
                builder.AddComponentParameter(77, "Titel", "Termine");
                builder.AddComponentParameter(78, "FontawesomeIcon", Fontawesome.Termine);
                builder.AddComponentParameter(79, "Href", "termine");
                builder.CloseComponent();
            }

            // Leistungen appears only when the course explicitly reports HasLeistungen as true;
            // null counts as false.
            if (CampusTeilnehmer?.CurrentKurs?.HasLeistungen == true)
            {
                builder.OpenComponent<HomeCard>(80);
                builder.AddComponentParameter(81, "Titel", "Leistungen");
                builder.AddComponentParameter(82, "FontawesomeIcon", Fontawesome.Leistungen);
                builder.AddComponentParameter(83, "Href", "leistungen");
                builder.CloseComponent();
            }

            // A global app setting, independent of the participant or course.
            if (AppSettings.UseUebungsKataloge)
            {
                builder.OpenComponent<HomeCard>(84);
                builder.AddComponentParameter(85, "Titel", "Üben, Lernen, Quiz");
                builder.AddComponentParameter(86, "FontawesomeIcon", Fontawesome.Ueben);
                builder.AddComponentParameter(87, "Href", "ueben");
                builder.CloseComponent();
            }

            builder.OpenComponent<HomeCard>(88);
            builder.AddComponentParameter(89, "Titel", "Mein Profil");
            builder.AddComponentParameter(90, "FontawesomeIcon", Fontawesome.User);
            builder.AddComponentParameter(91, "Href", "profil");
            builder.AddAttribute(92, "BadgeContent", (RenderFragment)RenderNachrichtenBadge);
            builder.CloseComponent();

            builder.OpenComponent<HomeCard>(100);
            builder.AddComponentParameter(101, "Titel", "Community");
            builder.AddComponentParameter(102, "FontawesomeIcon", Fontawesome.Users);
            builder.AddComponentParameter(103, "Href", "community");
            builder.CloseComponent();

            // The Downloads card has no Href, so the surrounding div with role button handles the
            // click and calls OnDownloadsClick.
            if (!documentService.IsWebEnvironment())
            {
                builder.OpenElement(104, "div");
                builder.AddAttribute(105, "role", "button");
                builder.AddAttribute(106, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnDownloadsClick)));
                builder.AddAttribute(107, CssScope);
                builder.OpenComponent<HomeCard>(108);
                builder.AddComponentParameter(109, "Titel", "Downloads");
                builder.AddComponentParameter(110, "FontawesomeIcon", Fontawesome.Download);
                builder.AddAttribute(111, "BodyTemplate", (RenderFragment)RenderDownloadsBody);
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        // Closes, in reverse order, the flex column div, the divcards div and the outer container
        // div opened above.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderTermineCarousel(RenderTreeBuilder builder)
    {
        // Fixed at 250 by 180 pixels, with automatic paging and no arrows or pager, so slides
        // change only on their own.
        builder.OpenComponent<TelerikCarousel<CampusStartseiteInfosNextTermineViewModel>>(36);
        builder.AddComponentParameter(37, "AutomaticPageChange", true);
        builder.AddComponentParameter(38, "Data", CarouselData);
        builder.AddComponentParameter(39, "Height", "180px");
        builder.AddComponentParameter(40, "Arrows", false);
        builder.AddComponentParameter(41, "Pageable", false);
        builder.AddComponentParameter(42, "Width", "250px");
        builder.AddComponentParameter(43, "Class", "mw-100");
        // Turns each data item into a fragment that calls RenderTermin with the slide's builder
        // and that item.
        builder.AddComponentParameter(44, "Template", (RenderFragment<CampusStartseiteInfosNextTermineViewModel>)(termin => slide => RenderTermin(slide, termin)));
        builder.CloseComponent();
    }

    private void RenderTermin(RenderTreeBuilder builder, CampusStartseiteInfosNextTermineViewModel termin)
    {
        // An empty or null Titel selects the placeholder slide. This covers the seeded first entry
        // as well as any real appointment that has no title.
        if (string.IsNullOrEmpty(termin.Titel))
        {
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "image-container-outer");
            builder.AddAttribute(47, CssScope);
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "image-container-inner");
            builder.AddAttribute(50, CssScope);
            builder.OpenElement(51, "i");
            builder.AddAttribute(52, "class", Fontawesome.Termine);
            builder.AddAttribute(53, CssScope);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(54, "\r\n                                        ");
            builder.OpenComponent<CardBody>(55);
            builder.AddComponentParameter(56, "Class", "cardBody");
            builder.AddAttribute(57, "ChildContent", (RenderFragment)(body => body.AddMarkupContent(58, "\r\n                                            Termine\r\n                                        ")));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<CardBody>(59);
        builder.AddComponentParameter(60, "Class", "cardBody h-100 d-flex justify-content-center");
        builder.AddAttribute(61, "ChildContent", (RenderFragment)(body =>
        {
            body.OpenElement(62, "div");
            body.AddAttribute(63, "class", "align-self-center");
            body.AddAttribute(64, "style", "max-width:250px;white-space:normal;padding:10px");
            body.AddAttribute(65, CssScope);
            body.OpenElement(66, "b");
            body.AddAttribute(67, CssScope);
            // Formats the start as day.month.year followed by hours and minutes in 24-hour form,
            // then appends " Uhr".
            body.AddContent(68, termin.Von.ToString("dd.MM.yyyy HH:mm"));
            body.AddContent(69, " Uhr");
            body.CloseElement();
            // The scope token is written literally here because raw markup does not get the
            // CssScope attribute added.
            body.AddMarkupContent(70, "<br b-xnclcco3hs>\r\n                                                ");
            body.OpenElement(71, "em");
            body.AddAttribute(72, CssScope);
            body.AddContent(73, termin.SeminarForm.ToString());
            body.CloseElement();
            body.AddMarkupContent(74, "<br b-xnclcco3hs>\r\n                                                ");
            body.AddContent(75, termin.Titel);
            body.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Falls back to 0 when StartseiteInfos or its count is null, so the profile badge always shows
    /// a number. The module badge has no such fallback.
    /// </summary>
    private void RenderNachrichtenBadge(RenderTreeBuilder builder)
    {
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, CssScope);
        builder.OpenElement(95, "em");
        builder.AddAttribute(96, "class", Fontawesome.Nachrichten);
        builder.AddAttribute(97, CssScope);
        builder.CloseElement();
        builder.AddMarkupContent(98, "\r\n                            ");
        builder.AddContent(99, (object)(StartseiteInfos?.AnzahlNeueNachrichten ?? 0));
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the download icon and label as a static body; the click handling stays on the wrapper
    /// div in BuildRenderTree.
    /// </summary>
    private void RenderDownloadsBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(112, "div");
        builder.AddAttribute(113, "class", "image-container-outer");
        builder.AddAttribute(114, CssScope);
        builder.OpenElement(115, "div");
        builder.AddAttribute(116, "class", "image-container-inner");
        builder.AddAttribute(117, CssScope);
        builder.OpenElement(118, "i");
        builder.AddAttribute(119, "class", Fontawesome.Download);
        builder.AddAttribute(120, CssScope);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(121, "\r\n                                ");
        builder.OpenComponent<CardBody>(122);
        builder.AddComponentParameter(123, "Class", "cardBody");
        builder.AddAttribute(124, "ChildContent", (RenderFragment)(body => body.AddMarkupContent(125, "\r\n                                    Downloads\r\n                                ")));
        builder.CloseComponent();
    }
}
