/*
 * Shows a student's file and its open contracts as a set of sections, using a tab strip on wider
 * screens and a single-expand panel bar on small ones. OnInitializedAsync loads the file and its
 * contracts for AktenId. It then has InitContentList build four sections from them, and finally
 * decides which section starts open, from ExpandedItems or OpenTabId. BuildRenderTree writes the
 * markup by hand. It lets a media query flip IsSmallDown and re-render, then hands each visible
 * section, the contracts, the file and the contract-editor callback to StudentAkteContent.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared.Anmeldecenter
{
    public class StudentAkteUebersicht : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Passed through unchanged to every StudentAkteContent child, so a request to open the
        /// contract editor reaches this component's parent.
        /// </summary>
        [Parameter] public EventCallback<int?> OnOpenVertragsEditor { get; set; }
        [Parameter] public int AktenId { get; set; }
        /// <summary>
        /// Target-typed new() on int? yields null, so nothing is preselected unless the parent sets
        /// an Id matching one of the section Ids 0 to 3.
        /// </summary>
        [Parameter] public int? OpenTabId { get; set; } = new();
        /// <summary>
        /// Index into the visible sections only, not into contentTemplateItems; starts at 0.
        /// </summary>
        public int ActiveTabIndex { get; set; } = new();
        private Akte StudentenAkte { get; set; } = new();
        private List<BildungspartnerOffenerVertragViewModel> Vertraege { get; set; } = new();
        private List<ContentTemplateItem> contentTemplateItems { get; set; } = new();
        /// <summary>
        /// Two-way bound to the panel bar on small screens and holds ContentTemplateItem instances
        /// from the current contentTemplateItems.
        /// </summary>
        public IEnumerable<object> ExpandedItems { get; set; } = new List<object>();
        private bool isLoading { get; set; } = true;
        /// <summary>
        /// Written only by the media query's OnChange callback; starts false, so the tab strip
        /// layout is used until the query reports a match.
        /// </summary>
        public bool IsSmallDown { get; set; } = new();
        [Inject] private IAuthService authService { get; set; }
        [Inject] private IServiceProvider serviceProvider { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Emitted before the null check so breakpoint tracking keeps working even when no file
            // was loaded. Its callback is created with this component as receiver, so each change
            // re-renders and switches layouts.
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => IsSmallDown = matches));
            builder.CloseComponent();

            // When the file could not be loaded, only the media query is rendered.
            if (StudentenAkte is null)
            {
                return;
            }

            // Deferred query, enumerated separately by ToList and by the foreach. Ordering by Id
            // keeps a fixed order, e.g. with only Ids 3 and 0 visible, Id 0 comes first.
            var visibleItems = contentTemplateItems.Where(c => c.Visible).OrderBy(c => c.Id);

            if (IsSmallDown)
            {
                builder.OpenComponent<TelerikPanelBar>(3);
                builder.AddComponentParameter(4, "Data", (IEnumerable<object>)visibleItems.ToList());
                // Single mode lets at most one section be expanded, which matches ExpandedItems
                // holding one item after initialization.
                builder.AddComponentParameter(5, "ExpandMode", PanelBarExpandMode.Single);
                builder.AddComponentParameter(6, "ExpandedItems", ExpandedItems);
                builder.AddComponentParameter(7, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, value => ExpandedItems = value));
                builder.AddAttribute(8, "PanelBarBindings", (RenderFragment)(bindingBuilder =>
                {
                    bindingBuilder.OpenComponent<PanelBarBinding>(9);
                    bindingBuilder.AddAttribute(10, "HeaderTemplate", (RenderFragment<object>)(context => headerBuilder =>
                    {
                        // Data items arrive as object, so anything that is not a
                        // ContentTemplateItem renders an empty header.
                        if (context is ContentTemplateItem item)
                        {
                            headerBuilder.OpenComponent<PanelBarHeaderTemplate>(11);
                            headerBuilder.AddComponentParameter(12, "Title", item.Title);
                            headerBuilder.AddComponentParameter(13, "IconCssClass", item.IconCssClass);
                            headerBuilder.AddComponentParameter(14, "Anzahl", item.Count);
                            headerBuilder.CloseComponent();
                        }
                    }));
                    bindingBuilder.AddAttribute(15, "ContentTemplate", (RenderFragment<object>)(context => contentBuilder =>
                    {
                        if (context is ContentTemplateItem item)
                        {
                            contentBuilder.OpenComponent<StudentAkteContent>(16);
                            contentBuilder.AddComponentParameter(17, "contentTemplateItem", item);
                            contentBuilder.AddComponentParameter(18, "Vertraege", Vertraege);
                            contentBuilder.AddComponentParameter(19, "Akte", StudentenAkte);
                            contentBuilder.AddComponentParameter(20, "OnOpenVertragsEditor", EventCallback.Factory.Create<int?>(this, OnOpenVertragsEditor));
                            contentBuilder.CloseComponent();
                        }
                    }));
                    bindingBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<TelerikTabStrip>(21);
                // Keeps already rendered tab contents alive when switching tabs instead of
                // rebuilding them.
                builder.AddComponentParameter(22, "PersistTabContent", true);
                builder.AddComponentParameter(23, "ActiveTabIndex", ActiveTabIndex);
                builder.AddComponentParameter(24, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, value => ActiveTabIndex = value));
                builder.AddAttribute(25, "ChildContent", (RenderFragment)(tabsBuilder =>
                {
                    // Each iteration has its own item variable, so the header and content
                    // fragments below capture the right section.
                    foreach (var item in visibleItems)
                    {
                        tabsBuilder.OpenComponent<TabStripTab>(26);
                        tabsBuilder.AddComponentParameter(27, "Title", item.Title);
                        // Always true here, since visibleItems is already filtered on Visible.
                        tabsBuilder.AddComponentParameter(28, "Visible", item.Visible);
                        tabsBuilder.AddComponentParameter(29, "Disabled", item.Disabled);
                        tabsBuilder.AddAttribute(30, "HeaderTemplate", (RenderFragment)(headerBuilder =>
                        {
                            headerBuilder.OpenComponent<TabStripHeaderTemplate>(31);
                            headerBuilder.AddComponentParameter(32, "Title", item.Title);
                            headerBuilder.AddComponentParameter(33, "IconCssClass", item.IconCssClass);
                            headerBuilder.AddComponentParameter(34, "Anzahl", item.Count);
                            headerBuilder.CloseComponent();
                        }));
                        tabsBuilder.AddAttribute(35, "Content", (RenderFragment)(contentBuilder =>
                        {
                            contentBuilder.OpenComponent<StudentAkteContent>(36);
                            contentBuilder.AddComponentParameter(37, "contentTemplateItem", item);
                            contentBuilder.AddComponentParameter(38, "Vertraege", Vertraege);
                            contentBuilder.AddComponentParameter(39, "Akte", StudentenAkte);
                            contentBuilder.AddComponentParameter(40, "OnOpenVertragsEditor", EventCallback.Factory.Create<int?>(this, OnOpenVertragsEditor));
                            contentBuilder.CloseComponent();
                        }));
                        // Keying by section Id lets Blazor match tabs across renders when sections
                        // appear or disappear.
                        tabsBuilder.SetKey(item.Id);
                        tabsBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Loads the file first, then its contracts, discarding the first element of each returned
        /// tuple.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            (_, StudentenAkte) = await teilnehmerService.GetStudentAkte(AktenId);
            (_, Vertraege) = await teilnehmerService.GetStudentAKtenVertraege(AktenId);
            // If either result is null, contentTemplateItems stays empty. With a null file only
            // the media query renders; with null contracts an empty tab strip or panel bar
            // renders.
            if (StudentenAkte is null || Vertraege is null)
            {
                isLoading = false;
                return;
            }
            InitContentList();

            // An existing expanded item is swapped for the freshly built section with the same Id,
            // so it refers to an object in the panel bar's current Data. If no section has that
            // Id, the list holds null.
            if (ExpandedItems.Any())
            {
                var expandItem = ExpandedItems.First() as ContentTemplateItem;

                ExpandedItems = new List<ContentTemplateItem>()
                {
                    contentTemplateItems.FirstOrDefault(a => a.Id == expandItem.Id)
                };
            }
            else if (OpenTabId is not null)
            {
                // Example: OpenTabId 3 with sections 0 and 3 visible gives visible list [0, 3], so
                // the panel bar expands section 3 and ActiveTabIndex becomes 1. A hidden section
                // gives IndexOf -1.
                var expandItem = contentTemplateItems.FirstOrDefault(a => a.Id == OpenTabId);
                if (expandItem is not null)
                {
                    ExpandedItems = new List<ContentTemplateItem>() { expandItem };
                    ActiveTabIndex = contentTemplateItems.Where(s => s.Visible).ToList().IndexOf(expandItem);
                }

                // Reset so the requested section is applied only once.
                OpenTabId = null;
            }

            isLoading = false;
        }

        /// <summary>
        /// Requires StudentenAkte and Vertraege to be non-null, which the caller checks first. Each
        /// section is visible only when its collection has entries, and its Count becomes the
        /// Anzahl badge in both header templates.
        /// </summary>
        private void InitContentList()
        {
            contentTemplateItems = new List<ContentTemplateItem>()
            {
                new ContentTemplateItem()
                {
                    // These fixed Ids set the display order, the render keys and what OpenTabId
                    // refers to.
                    Id = 0,
                    Title = "offene Voraussetzungen",
                    IconCssClass = fontawesome.StudentAkteOffeneVoraussetzungen,
                    Visible = StudentenAkte.OffeneVoraussetzungen.Any(),
                    Count = StudentenAkte.OffeneVoraussetzungen.Count
                },
                new ContentTemplateItem()
                {
                    Id = 1,
                    Title = "bearbeitete Voraussetzungen",
                    IconCssClass = fontawesome.StudentAkteBearbeitungVoraussetzungen,
                    Visible = StudentenAkte.BearbeiteteVoraussetzungen.Any(),
                    Count = StudentenAkte.BearbeiteteVoraussetzungen.Count
                },
                new ContentTemplateItem()
                {
                    Id = 2,
                    Title = "abgeschlossene Voraussetzungen",
                    IconCssClass = fontawesome.StudentAkteAbgeschlossenVoraussetzungen,
                    Visible = StudentenAkte.AbeschlosseneVoraussetzungen.Any(),
                    Count = StudentenAkte.AbeschlosseneVoraussetzungen.Count
                },
                new ContentTemplateItem()
                {
                    Id = 3,
                    Title = "Verträge",
                    IconCssClass = fontawesome.OffeneVertraege,
                    Visible = Vertraege.Any(),
                    Count = Vertraege.Count
                },
            };
        }
    }
}
