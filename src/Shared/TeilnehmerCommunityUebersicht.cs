/*
 * Shows the community area as the two sections built by InitContentList, in one of two layouts: a
 * TelerikPanelBar when the SmallDown media query matches, otherwise a TelerikTabStrip. Both
 * layouts list only visible items ordered by Id and pass each item to TeilnehmerCommunityContent
 * for its body. The media query callback updates isSmallDown, and the re-render that follows
 * switches layouts. OnParametersSetAsync rebuilds the item list on every parameter update. It then
 * either re-points the open panel to the rebuilt item with the same Id, or preselects the section
 * named by View in both layouts.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerCommunityUebersicht : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// InitContentList replaces these with new instances on every OnParametersSetAsync, so
        /// references held elsewhere, such as ExpandedItems, must be remapped by Id.
        /// </summary>
        private List<ContentTemplateItem> contentTemplateItems { get; set; } = new();
        [Parameter] public string? View { get; set; }
        /// <summary>
        /// Stays false until the media query reports a match, so the tab strip is the layout
        /// rendered first.
        /// </summary>
        private bool isSmallDown { get; set; }
        public int ActiveTabIndex { get; set; }
        public IEnumerable<object> ExpandedItems { get; set; } = new List<object>();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<TelerikMediaQuery>(0);
            __builder.AddAttribute(1, "Media", WindowBreakPoints.SmallDown);
            // Created with this as receiver, so the component re-renders after the flag changes
            // and the other layout is built.
            __builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, (matches) =>
            {
                isSmallDown = matches;
            }));
            __builder.CloseComponent();

            if (isSmallDown)
            {
                __builder.OpenComponent<TelerikPanelBar>(3);
                __builder.AddAttribute(4, "Data", contentTemplateItems.Where(c => c.Visible).OrderBy(k => k.Id).ToList());
                // Single allows at most one open panel, which is why OnParametersSetAsync only
                // keeps the first expanded item.
                __builder.AddAttribute(5, "ExpandMode", PanelBarExpandMode.Single);
                __builder.AddAttribute(6, "ExpandedItems", ExpandedItems);
                __builder.AddAttribute(7, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, (value) =>
                {
                    ExpandedItems = value;
                }));
                __builder.AddAttribute(8, "PanelBarBindings", (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenComponent<PanelBarBinding>(9);
                    // The panel bar passes each data item as object; the type test skips anything
                    // that is not a ContentTemplateItem.
                    __builder2.AddAttribute(10, "HeaderTemplate", (RenderFragment<object>)(context => __builder3 =>
                    {
                        if (context is ContentTemplateItem headerItem)
                        {
                            __builder3.OpenComponent<PanelBarHeaderTemplate>(11);
                            __builder3.AddAttribute(12, "Title", headerItem.Title);
                            __builder3.AddAttribute(13, "IconCssClass", headerItem.IconCssClass);
                            __builder3.AddAttribute(14, "Anzahl", headerItem.Count);
                            __builder3.CloseComponent();
                        }
                    }));
                    __builder2.AddAttribute(15, "ContentTemplate", (RenderFragment<object>)(context => __builder3 =>
                    {
                        if (context is ContentTemplateItem contentItem)
                        {
                            __builder3.OpenComponent<TeilnehmerCommunityContent>(16);
                            __builder3.AddAttribute(17, "contentTemplateItem", contentItem);
                            __builder3.CloseComponent();
                        }
                    }));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
                // Returning here keeps the tab strip from being rendered below the panel bar.
                return;
            }

            __builder.OpenComponent<TelerikTabStrip>(18);
            __builder.AddAttribute(19, "PersistTabContent", true);
            // Two-way binding: user tab switches come back through ActiveTabIndexChanged, and the
            // View preselection in OnParametersSetAsync also writes this index.
            __builder.AddAttribute(20, "ActiveTabIndex", ActiveTabIndex);
            __builder.AddAttribute(21, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, (value) =>
            {
                ActiveTabIndex = value;
            }));
            __builder.AddAttribute(22, "ChildContent", (RenderFragment)(__builder2 =>
            {
                foreach (var item in contentTemplateItems.Where(t => t.Visible).OrderBy(f => f.Id))
                {
                    __builder2.OpenComponent<TabStripTab>(23);
                    __builder2.AddAttribute(24, "Title", item.Title);
                    // This is true for every item reaching the loop, because of the Visible filter
                    // above.
                    __builder2.AddAttribute(25, "Visible", item.Visible);
                    __builder2.AddAttribute(26, "Disabled", item.Disabled);
                    __builder2.AddAttribute(27, "HeaderTemplate", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<TabStripHeaderTemplate>(28);
                        __builder3.AddAttribute(29, "Title", item.Title);
                        __builder3.AddAttribute(30, "IconCssClass", item.IconCssClass);
                        __builder3.AddAttribute(31, "Anzahl", item.Count);
                        __builder3.CloseComponent();
                    }));
                    __builder2.AddAttribute(32, "Content", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<TeilnehmerCommunityContent>(33);
                        __builder3.AddAttribute(34, "contentTemplateItem", item);
                        __builder3.CloseComponent();
                    }));
                    // Keying by Id lets the renderer match tabs by item rather than by position
                    // when the list is rebuilt with new instances.
                    __builder2.SetKey(item.Id);
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }

        protected override async Task OnParametersSetAsync()
        {
            // Runs first so the lookups below search the freshly built items.
            InitContentList();

            if (ExpandedItems.Any())
            {
                // Only the first entry is used because ExpandMode is Single; the open panel is
                // re-pointed to the new list's item with the same Id.
                var expandItem = ExpandedItems.First() as ContentTemplateItem;
                ExpandedItems = new List<ContentTemplateItem>()
                {
                    contentTemplateItems.FirstOrDefault(a => a.Id == expandItem.Id)
                };
            }
            else if (!string.IsNullOrEmpty(View))
            {
                // Case-insensitive prefix match on Title. For example, View "teil" selects the
                // Teilnehmer item, since each of its possible titles starts with "Teilnehmer".
                var viewItem = contentTemplateItems.FirstOrDefault(a => a.Title.ToLower().StartsWith(View.ToLower()));
                if (viewItem is not null)
                {
                    ExpandedItems = new List<ContentTemplateItem>() { viewItem };
                    // Set alongside ExpandedItems so the section opens in whichever layout is
                    // active.
                    ActiveTabIndex = contentTemplateItems.IndexOf(viewItem);
                }
                // Cleared so the preselection is applied once; an unmatched View is cleared too
                // and leaves both layouts at their defaults.
                View = null;
            }
        }
        private void InitContentList()
        {
            // Both items are Visible. The Teilnehmer entry is Disabled and gets the longer title
            // when the current course lacks CommunityFunktionen or there is no current course.
            // Both titles switch to the alternative wording when AppSettings.Plattform is "IST".
            contentTemplateItems = new List<ContentTemplateItem>() {
                new ContentTemplateItem()
                {
                    Id = (int)TemplateContentNames.Ansprechpartner,
                    Title = AppSettings.Plattform == "IST" ? "Ansprechpartner:innen" : "Ansprechpartner",
                    IconCssClass = fontawesome.Users,
                    Visible = true
                },
                new ContentTemplateItem()
                {
                    Id = (int)TemplateContentNames.Teilnehmer,
                    Title = (CampusTeilnehmer.CurrentKurs?.CommunityFunktionen ?? false) ? AppSettings.Plattform == "IST" ? "Teilnehmer:innen" : "Teilnehmer" : AppSettings.Plattform == "IST" ? "Teilnehmer:innen (nur mit aktivierter Community verfügbar)" : "Teilnehmer (nur mit aktivierter Community verfügbar)",
                    IconCssClass = fontawesome.UsersRectangle,
                    Visible = true,
                    Disabled = !(CampusTeilnehmer.CurrentKurs?.CommunityFunktionen ?? false),
                }
            };
        }
    }
}
