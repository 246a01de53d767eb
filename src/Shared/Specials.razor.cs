/*
 * Shows the news/specials area either as a collapsible panel bar on small screens or as a tab
 * strip otherwise. OnParametersSetAsync rebuilds the three tab descriptors on every parameter
 * update. The first tab's title depends on Plattform and the third tab's visibility on
 * IsHochschule. BuildRenderTree first emits media-query components whose callbacks set the
 * breakpoint flags, and isSmallDown then picks the layout. Both layouts take only visible items in
 * Id order and hand each one to SpecialsContent, together with News and the DatenbankClicked
 * callback.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Aktionen;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;

namespace A1TeilnehmerLibrary.Shared
{
    public class Specials : ComponentBase
    {
        /// <summary>
        /// Supplies the icon CSS classes assigned to the tab descriptors in OnParametersSetAsync.
        /// </summary>
        [Inject]
        private lorvirex.AcademyOne.DomainLayer.Core.Constants.FontAwesomeIconClasses? fontAwaesome { get; set; }
        /// <summary>
        /// Decides whether the Datenbanken tab (Id 2) is visible.
        /// </summary>
        [Parameter]
        public bool IsHochschule { get; set; }

        /// <summary>
        /// News die zuůvor von der Plattfrom geladen wurden
        /// und einszählg an die Komponenten weitergeleitet werden
        /// </summary>
        [Parameter, EditorRequired]
        public List<NewsItemViewModel> News { get; set; } = new List<NewsItemViewModel>();
        /// <summary>
        /// Not raised here; it is passed on through SpecialsContent to DatenbankenListe, so the
        /// parent receives the tracking model.
        /// </summary>
        [Parameter]
        public EventCallback<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.OCTrackingViewModel> DatenbankClicked { get; set; }

        /// <summary>
        /// Compared against one specific platform value: on a match the first tab is titled "News",
        /// otherwise "Specials".
        /// </summary>
        [Parameter]
        public string? Plattform { get; set; }

        /// <summary>
        /// Set by the media-query callbacks; isSmallDown chooses between panel bar and tab strip.
        /// </summary>
        bool isSmallDown { get; set; }
        bool isMediumUp { get; set; }
        bool isLargeUp { get; set; }

        /// <summary>
        /// Two-way bound to the tab strip; the index counts the rendered tabs, which are only the
        /// visible ones.
        /// </summary>
        public int ActiveTabIndex { get; set; }

        /// <summary>
        /// Replaced entirely in OnParametersSetAsync; each item's Id is both the sort key and the
        /// selector in SpecialsContent.
        /// </summary>
        List<ContentTemplateItem> contentTemplateItems { get; set; } = new List<ContentTemplateItem>();
        /// <summary>
        /// Runs on every parameter update, so a change of Plattform or IsHochschule takes effect on
        /// the next render without extra state handling.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            contentTemplateItems = new List<ContentTemplateItem>()
            {
                 new ContentTemplateItem()
                 {
                      // Ids 0, 1 and 2 must match the cases in SpecialsContent, or the tab renders
                      // empty content.
                      Id = 0,
                      Title = Plattform == "DORBEDEX" ? "News" : "Specials" ,
                      IconCssClass= fontAwaesome.Help,
                      Visible = true
                 },
                 new ContentTemplateItem()
                 {
                      Id = 1,
                      Title = "Ìnfoveranstaltungen" ,
                      IconCssClass= fontAwaesome.Datenbanken,
                      Visible = false
                 },
                  new ContentTemplateItem()
                 {
                      Id = 2,
                      Title = "Datenbanken",
                      IconCssClass= fontAwaesome.Datenbanken,
                      Visible = IsHochschule
                 }
            };
        }

        /// <summary>
        /// Two-way bound to the panel bar and holds the expanded data items, here
        /// ContentTemplateItem objects.
        /// </summary>
        public IEnumerable<object> ExpandedItems { get; set; } = new List<object>();

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can diff the tree across
        /// renders; they must stay unique and constant when code is edited.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // An EventCallback created with this as receiver re-renders this component when
            // invoked. So when a breakpoint flag flips, BuildRenderTree runs again and can switch
            // layout.
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isSmallDown = matches));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.OpenComponent<TelerikMediaQuery>(4);
            builder.AddComponentParameter(5, "Media", WindowBreakPoints.MediumUp);
            builder.AddComponentParameter(6, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isMediumUp = matches));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n");
            builder.OpenComponent<TelerikMediaQuery>(8);
            builder.AddComponentParameter(9, "Media", WindowBreakPoints.LargeUp);
            builder.AddComponentParameter(10, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isLargeUp = matches));
            builder.CloseComponent();

            // isSmallDown starts false, so the tab strip renders until the media query reports a
            // match; on a narrow viewport OnChange(true) then triggers a re-render into the panel
            // bar.
            if (isSmallDown)
            {
                // For example, with IsHochschule false only the Id 0 item remains, because Id 1 is
                // always hidden.
                var sichtbareItems = contentTemplateItems.Where(c => c.Visible).OrderBy(k => k.Id).ToList();

                builder.OpenComponent<TelerikPanelBar>(11);
                builder.AddComponentParameter(12, "Data", sichtbareItems);
                // Only one panel can be open at a time.
                builder.AddComponentParameter(13, "ExpandMode", PanelBarExpandMode.Single);
                builder.AddComponentParameter(14, "ExpandedItems", ExpandedItems);
                builder.AddComponentParameter(15, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, value => ExpandedItems = value));
                // A single binding applies the same header and content templates to every item;
                // the templates receive the data item typed as object.
                builder.AddAttribute(16, "PanelBarBindings", (RenderFragment)(bindingsBuilder =>
                {
                    bindingsBuilder.OpenComponent<PanelBarBinding>(17);
                    bindingsBuilder.AddAttribute(18, "HeaderTemplate", (RenderFragment<object>)(context => headerBuilder =>
                    {
                        // The pattern match casts the object context and skips anything that isn't
                        // a ContentTemplateItem.
                        if (context is ContentTemplateItem item)
                        {
                            headerBuilder.OpenComponent<PanelBarHeaderTemplate>(19);
                            headerBuilder.AddComponentParameter(20, "Title", item.Title);
                            headerBuilder.AddComponentParameter(21, "IconCssClass", item.IconCssClass);
                            headerBuilder.AddComponentParameter(22, "Anzahl", item.Count);
                            headerBuilder.CloseComponent();
                        }
                    }));
                    bindingsBuilder.AddAttribute(23, "ContentTemplate", (RenderFragment<object>)(context => contentBuilder =>
                    {
                        if (context is ContentTemplateItem item)
                        {
                            contentBuilder.OpenComponent<SpecialsContent>(24);
                            contentBuilder.AddComponentParameter(25, "contentTemplateItem", item);
                            contentBuilder.AddComponentParameter(26, "News", News);
                            // Wraps the parent's callback with this component as receiver before
                            // passing it down.
                            contentBuilder.AddComponentParameter(27, "DatenbankClicked", EventCallback.Factory.Create(this, DatenbankClicked));
                            contentBuilder.CloseComponent();
                        }
                    }));
                    bindingsBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                // Ends here so the panel bar and the tab strip are never rendered together.
                return;
            }

            builder.OpenComponent<TelerikTabStrip>(28);
            // Keeps the content of inactive tabs, so switching tabs does not recreate the
            // SpecialsContent lists.
            builder.AddComponentParameter(29, "PersistTabContent", true);
            builder.AddComponentParameter(30, "ActiveTabIndex", ActiveTabIndex);
            builder.AddComponentParameter(31, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, value => ActiveTabIndex = value));
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(tabsBuilder =>
            {
                foreach (var item in contentTemplateItems.Where(t => t.Visible).OrderBy(f => f.Id))
                {
                    tabsBuilder.OpenComponent<TabStripTab>(33);
                    tabsBuilder.AddComponentParameter(34, "Title", item.Title);
                    // Always true here, because the loop already filters on Visible.
                    tabsBuilder.AddComponentParameter(35, "Visible", item.Visible);
                    tabsBuilder.AddAttribute(36, "HeaderTemplate", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenComponent<TabStripHeaderTemplate>(37);
                        headerBuilder.AddComponentParameter(38, "Title", item.Title);
                        headerBuilder.AddComponentParameter(39, "IconCssClass", item.IconCssClass);
                        headerBuilder.AddComponentParameter(40, "Anzahl", item.Count);
                        headerBuilder.CloseComponent();
                    }));
                    tabsBuilder.AddAttribute(41, "Content", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenComponent<SpecialsContent>(42);
                        contentBuilder.AddComponentParameter(43, "contentTemplateItem", item);
                        contentBuilder.AddComponentParameter(44, "News", News);
                        contentBuilder.AddComponentParameter(45, "DatenbankClicked", EventCallback.Factory.Create(this, DatenbankClicked));
                        contentBuilder.CloseComponent();
                    }));
                    // Keys each tab by Id so tabs keep their identity across re-renders; Ids must
                    // therefore be unique.
                    tabsBuilder.SetKey(item.Id);
                    tabsBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }
}
