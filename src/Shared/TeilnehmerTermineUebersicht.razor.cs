/*
 * Shows a participant's appointment and booking areas, either as a Telerik tab strip or, on small
 * screens, as a panel bar that opens one entry at a time. Both layouts are built from the same
 * list of ContentTemplateItem entries. OnInitializedAsync shows a skeleton while LoadData fetches
 * counts, bookable modules and module settings in parallel. InitContentList then builds the
 * entries from those values, and one entry is preselected. Callbacks from the nested
 * TeilnehmerTermineContent update the shared count fields and the entries' Count and Visible, so
 * the headers reflect bookings and cancellations without a full reload.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// Renders through a hand-written BuildRenderTree. The inherited base provides
    /// teilnehmerService, baseTeilnehmer, Dialogs and the settings objects used here.
    /// </summary>
    public class TeilnehmerTermineUebersicht : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// If set at initialisation, the entry with Id 0 is opened. The value is also handed to
        /// every content component.
        /// </summary>
        [Parameter]
        public int? SeminarEinheitId { get; set; }

        /// <summary>
        /// Compared case-insensitively with entry titles during initialisation and cleared once it
        /// has been handled.
        /// </summary>
        [Parameter]
        public string View { get; set; }

        /// <summary>
        /// When true, LoadData fetches only modules and settings, so the three count fields stay
        /// null and entries 0 to 2 stay hidden. It also forces the module entries to be added.
        /// </summary>
        [Parameter]
        public bool ModulBuchungsAnsicht { get; set; }

        /// <summary>
        /// Only assigned when the settings request succeeds, so it may stay null. It is passed
        /// unchanged to each content component.
        /// </summary>
        private ModulbuchungSettingsViewModel modulbuchungSettings { get; set; }
        private List<TemplateStudiengangModulViewModel> BuchbareModule { get; set; }


        /// <summary>
        /// Set by the media query's OnChange callback and chooses between the panel bar and the tab
        /// strip.
        /// </summary>
        private bool isSmallDown { get; set; }

        private bool isLoading { get; set; }

        /// <summary>
        /// The handlers write to positions 0, 1 and 2 directly, so the entries with Ids 0 to 2 must
        /// keep those positions in this list.
        /// </summary>
        private List<ContentTemplateItem> contentTemplateItems { get; set; } = new();
        /// <summary>
        /// Starts as an empty list, so the first check in OnInitializedAsync is false on a first
        /// initialisation.
        /// </summary>
        private IEnumerable<object> ExpandedItems { get; set; } = new List<object>();

        /// <summary>
        /// Null until loaded. A lifted comparison such as null &gt; 0 is false, so a null count
        /// hides its entry.
        /// </summary>
        private int? countBuchbare { get; set; }
        private int? countBuchbareOts { get; set; }
        private int? countGebuchte { get; set; }

        //TabStrip indizes
        private int ActiveTabIndex { get; set; }

        /// <summary>
        /// The media query is always emitted first so isSmallDown can be updated even while the
        /// skeleton is shown. Sequence numbers are fixed per source position, as the render tree
        /// diff requires.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isSmallDown = matches));
            builder.CloseComponent();

            if (isLoading)
            {
                builder.OpenComponent<TabStripSkeleton>(3);
                builder.CloseComponent();
                // Nothing else is rendered until initialisation clears isLoading.
                return;
            }

            if (isSmallDown)
            {
                builder.OpenComponent<TelerikPanelBar>(4);
                // The panel bar shows only visible entries, in Id order, which is the same
                // ordering the tab strip uses.
                builder.AddComponentParameter(5, "Data", (IEnumerable<object>)contentTemplateItems.Where(c => c.Visible).OrderBy(k => k.Id).ToList());
                builder.AddComponentParameter(6, "ExpandMode", PanelBarExpandMode.Single);
                builder.AddComponentParameter(7, "ExpandedItems", ExpandedItems);
                // Together with the line above, this gives two-way binding, so the open panel
                // survives re-renders.
                builder.AddComponentParameter(8, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, value => ExpandedItems = value));
                builder.AddAttribute(9, "PanelBarBindings", (RenderFragment)(bindingsBuilder =>
                {
                    bindingsBuilder.OpenComponent<PanelBarBinding>(10);
                    bindingsBuilder.AddAttribute(11, "HeaderTemplate", (RenderFragment<object>)(context => headerBuilder =>
                    {
                        // The panel bar passes each data item as object, so anything that is not a
                        // ContentTemplateItem renders no header.
                        if (context is ContentTemplateItem item)
                        {
                            headerBuilder.OpenComponent<PanelBarHeaderTemplate>(12);
                            headerBuilder.AddComponentParameter(13, "Title", item.Title);
                            headerBuilder.AddComponentParameter(14, "IconCssClass", item.IconCssClass);
                            headerBuilder.AddComponentParameter(15, "Anzahl", item.Count);
                            headerBuilder.CloseComponent();
                        }
                    }));
                    bindingsBuilder.AddAttribute(16, "ContentTemplate", (RenderFragment<object>)(context => contentBuilder =>
                    {
                        if (context is ContentTemplateItem item)
                        {
                            contentBuilder.OpenComponent<TeilnehmerTermineContent>(17);
                            contentBuilder.AddComponentParameter(18, "contentTemplateItem", item);
                            contentBuilder.AddComponentParameter(19, "BuchbareModule", BuchbareModule);
                            contentBuilder.AddComponentParameter(20, "ModulbuchungSettings", modulbuchungSettings);
                            // Both layouts wire up the same three handlers, so counts stay
                            // consistent whichever layout is active.
                            contentBuilder.AddComponentParameter(21, "OnTeilnehmerSeminarAbgemeldet", EventCallback.Factory.Create<TeilnehmerSeminarEinheitViewModel>(this, OnVeranstaltungStorniert));
                            contentBuilder.AddComponentParameter(22, "OnVeranstaltungGebucht", EventCallback.Factory.Create<TeilnehmerEvent>(this, OnVeranstaltunggebucht));
                            contentBuilder.AddComponentParameter(23, "SeminarEinheitId", SeminarEinheitId);
                            contentBuilder.AddComponentParameter(24, "OnModulGebucht", EventCallback.Factory.Create<TemplateStudiengangModulViewModel>(this, OnModulGebuchtHandler));
                            contentBuilder.CloseComponent();
                        }
                    }));
                    bindingsBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<TelerikTabStrip>(25);
            // This is a position among visible entries ordered by Id, not an Id. For example, when
            // entry 0 is hidden, the entry with Id 1 sits at index 0.
            builder.AddComponentParameter(26, "ActiveTabIndex", ActiveTabIndex);
            builder.AddComponentParameter(27, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, value => ActiveTabIndex = value));
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(tabsBuilder =>
            {
                // Each visible entry becomes one tab. The header and content closures capture the
                // loop variable for that entry.
                foreach (var item in contentTemplateItems.Where(t => t.Visible).OrderBy(f => f.Id))
                {
                    tabsBuilder.OpenComponent<TabStripTab>(29);
                    tabsBuilder.AddComponentParameter(30, "Title", item.Title);
                    tabsBuilder.AddComponentParameter(31, "Visible", item.Visible);
                    tabsBuilder.AddAttribute(32, "HeaderTemplate", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenComponent<TabStripHeaderTemplate>(33);
                        headerBuilder.AddComponentParameter(34, "Title", item.Title);
                        headerBuilder.AddComponentParameter(35, "IconCssClass", item.IconCssClass);
                        headerBuilder.AddComponentParameter(36, "Anzahl", item.Count);
                        headerBuilder.CloseComponent();
                    }));
                    tabsBuilder.AddAttribute(37, "Content", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenComponent<TeilnehmerTermineContent>(38);
                        contentBuilder.AddComponentParameter(39, "contentTemplateItem", item);
                        contentBuilder.AddComponentParameter(40, "BuchbareModule", BuchbareModule);
                        contentBuilder.AddComponentParameter(41, "ModulbuchungSettings", modulbuchungSettings);
                        contentBuilder.AddComponentParameter(42, "OnVeranstaltungGebucht", EventCallback.Factory.Create<TeilnehmerEvent>(this, OnVeranstaltunggebucht));
                        contentBuilder.AddComponentParameter(43, "OnTeilnehmerSeminarAbgemeldet", EventCallback.Factory.Create<TeilnehmerSeminarEinheitViewModel>(this, OnVeranstaltungStorniert));
                        contentBuilder.AddComponentParameter(44, "OnModulGebucht", EventCallback.Factory.Create<TemplateStudiengangModulViewModel>(this, OnModulGebuchtHandler));
                        contentBuilder.AddComponentParameter(45, "SeminarEinheitId", SeminarEinheitId);
                        contentBuilder.CloseComponent();
                    }));
                    // Keying by Id ties each tab component to its entry when visibility changes
                    // shift positions.
                    tabsBuilder.SetKey(item.Id);
                    tabsBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The order matters: InitContentList reads the count fields and BuchbareModule that
        /// LoadData fills, and the preselection needs the finished list.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;

            await LoadData();

            InitContentList();

            // InitContentList has just created new entry objects, so a previously expanded entry
            // is replaced by the entry with the same Id from the new list.
            if (ExpandedItems.Any())
            {
                var expandItem = ExpandedItems.First() as ContentTemplateItem;
                ExpandedItems = new List<ContentTemplateItem> { contentTemplateItems.FirstOrDefault(a => a.Id == expandItem.Id) };
            }
            else if (SeminarEinheitId.HasValue)
            {
                // SeminarEinheitId takes precedence over View and opens the booked-appointments
                // entry with Id 0.
                var seminareItem = contentTemplateItems.FirstOrDefault(a => a.Id == 0);

                if (seminareItem != null)
                {
                    ExpandedItems = new List<ContentTemplateItem> { seminareItem };
                    // The tab strip counts only the visible entries, ordered by Id.
                    ActiveTabIndex = contentTemplateItems.Where(c => c.Visible).OrderBy(k => k.Id).ToList().IndexOf(seminareItem);
                }
                // View is cleared here too, so a value that was also supplied is ignored.
                View = null;
            }
            //aus url-parameter
            else if (!string.IsNullOrEmpty(View))
            {
                // For example, a View of "online-tutorien buchen" selects the entry with Id 2. The
                // title of entry 1 depends on the ChangelogPlattformId setting.
                var viewItem = contentTemplateItems.FirstOrDefault(a => a.Title.ToLower() == View.ToLower());

                if (viewItem != null)
                {
                    ExpandedItems = new List<ContentTemplateItem> { viewItem };
                    // As in the branch above, the tab index is taken from the visible entries in
                    // Id order.
                    ActiveTabIndex = contentTemplateItems.Where(c => c.Visible).OrderBy(k => k.Id).ToList().IndexOf(viewItem);
                }
                View = null;
            }

            isLoading = false;
        }


        /// <summary>
        /// After a booking, the booked count is fetched again from the service, while the matching
        /// bookable count is only decremented locally.
        /// </summary>
        private async Task OnVeranstaltunggebucht(TeilnehmerEvent teilnehmerEvent)
        {
            var (response, countGebuchteTermine) = await teilnehmerService.CountGebuchteVeranstaltungen(baseTeilnehmer);

            if (response.IsSuccessStatusCode)
            {
                countGebuchte = countGebuchteTermine;
                // The entries are addressed by list position, which matches their Id as
                // InitContentList creates them.
                contentTemplateItems[0].Count = countGebuchte;
                contentTemplateItems[0].Visible = countGebuchte > 0;
                // A tutorial booking reduces entry 2. Any other form reduces entry 1. For example,
                // countBuchbare 1 becomes 0 and that entry is hidden. A null count stays null
                // after subtracting.
                if (teilnehmerEvent.SeminarForm == SeminarFormen.Tutorien)
                {
                    countBuchbareOts = countBuchbareOts - 1;
                    contentTemplateItems[2].Count = countBuchbareOts;
                    contentTemplateItems[2].Visible = countBuchbareOts > 0;
                }
                else
                {
                    countBuchbare = countBuchbare - 1;
                    contentTemplateItems[1].Count = countBuchbare;
                    contentTemplateItems[1].Visible = countBuchbare > 0;
                }

            }
            else
            {
                // On failure, no count changes and only an alert is shown.
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
            // A re-render is requested on both paths.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// After a cancellation, both bookable counts are fetched again and the booked count is
        /// decremented locally. Only the total request's status is checked before the values are
        /// applied.
        /// </summary>
        private async Task OnVeranstaltungStorniert(TeilnehmerSeminarEinheitViewModel teilnehmerSeminarEinheit)
        {
            var countTermine = await teilnehmerService.CountBuchbareVeranstaltungen(baseTeilnehmer);
            var countOts = await teilnehmerService.CountBuchbareVeranstaltungen(baseTeilnehmer, seminarTypes: new List<SeminarFormen> { SeminarFormen.Tutorien });
            if (countTermine.response.IsSuccessStatusCode)
            {
                countBuchbareOts = countOts.count;

                var count = countTermine.count;
                // Tutorials are subtracted from the total, so entry 1 excludes them. For example,
                // 7 total and 2 tutorials give 5. A null tutorial count counts as 0.
                countBuchbare = count - (countBuchbareOts ?? 0);

                contentTemplateItems[1].Count = countBuchbare;
                contentTemplateItems[1].Visible = countBuchbare > 0;

                contentTemplateItems[2].Count = countBuchbareOts;
                contentTemplateItems[2].Visible = countBuchbareOts > 0;

                // For example, 3 booked becomes 2. When it reaches 0, entry 0 is hidden.
                countGebuchte = countGebuchte - 1;
                contentTemplateItems[0].Count = countGebuchte;
                contentTemplateItems[0].Visible = countGebuchte > 0;

                await InvokeAsync(StateHasChanged);
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
        }

        /// <summary>
        /// Every request in each branch runs concurrently and is awaited with Task.WhenAll. Each
        /// result is applied only on a success status, so a failed request leaves its field at its
        /// earlier value, usually null.
        /// </summary>
        private async Task LoadData()
        {
            if (ModulBuchungsAnsicht)
            {
                var buchbareModuleTask = teilnehmerService.GetTeilnehmerBuchbareModuleAsync(baseTeilnehmer);
                var buchbareModuleStudiengangSettingsTask = teilnehmerService.GetStudiengangsettingsForBuchbareModuleAsync(baseTeilnehmer);

                await Task.WhenAll(buchbareModuleTask, buchbareModuleStudiengangSettingsTask);

                // The task is already complete after WhenAll, so awaiting it again only unpacks
                // the tuple.
                var (response, module) = await buchbareModuleTask;

                if (response.IsSuccessStatusCode)
                {
                    BuchbareModule = module;
                }

                var (respModul, settings) = await buchbareModuleStudiengangSettingsTask;

                if (respModul.IsSuccessStatusCode)
                {
                    modulbuchungSettings = settings;
                }
            }
            else
            {
                var countBuchbareOtsTask = teilnehmerService.CountBuchbareVeranstaltungen(baseTeilnehmer, seminarTypes: new List<SeminarFormen> { SeminarFormen.Tutorien });
                var countBuchbareVeranstaltungenTask = teilnehmerService.CountBuchbareVeranstaltungen(baseTeilnehmer);
                var countGebuchteTermineTask = teilnehmerService.CountGebuchteVeranstaltungen(baseTeilnehmer);

                //Task für Module
                var buchbareModuleTask = teilnehmerService.GetTeilnehmerBuchbareModuleAsync(baseTeilnehmer);
                var buchbareModuleStudiengangSettingsTask = teilnehmerService.GetStudiengangsettingsForBuchbareModuleAsync(baseTeilnehmer);

                await Task.WhenAll(countBuchbareOtsTask, countBuchbareVeranstaltungenTask, countGebuchteTermineTask, buchbareModuleTask, buchbareModuleStudiengangSettingsTask);

                // Result does not block here because WhenAll has already completed every task.
                var (response, countOTS) = countBuchbareOtsTask.Result;

                if (response.IsSuccessStatusCode)
                {
                    countBuchbareOts = countOTS;

                    var (countBuchbarResponse, countTermine) = countBuchbareVeranstaltungenTask.Result;
                    if (countBuchbarResponse.IsSuccessStatusCode)
                    {
                        // The bookable count is only set when the tutorial count also succeeded.
                        // For example, 10 total and 3 tutorials give 7 for entry 1.
                        countBuchbare = countTermine - countOTS;
                    }
                }
                var (countResponse, count) = countGebuchteTermineTask.Result;
                if (countResponse.IsSuccessStatusCode)
                {
                    countGebuchte = count;
                }
                else
                {
                    // Only a failure of the booked count raises an alert. Other failed requests
                    // are silently skipped.
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }

                var (resp, module) = buchbareModuleTask.Result;

                if (resp.IsSuccessStatusCode)
                {
                    BuchbareModule = module;
                }

                var (respModul, settings) = buchbareModuleStudiengangSettingsTask.Result;

                if (respModul.IsSuccessStatusCode)
                {
                    modulbuchungSettings = settings;
                }
            }
        }

        /// <summary>
        /// After a module booking, the module is removed from the local list, the module entries
        /// are recounted and the module settings are fetched again.
        /// </summary>
        private async Task OnModulGebuchtHandler(TemplateStudiengangModulViewModel modul)
        {
            if (BuchbareModule != null)
            {
                BuchbareModule.RemoveAll(s => s.ModulId == modul.ModulId);
                // The module entries (Ids 4 to 6 for ModulTypId 2 to 4) count what is left and are
                // hidden once nothing is left.
                foreach (var item in contentTemplateItems.Where(c => c.Id >= 4))
                {
                    // Entry Id minus 2 gives the module type. For example, entry 5 counts modules
                    // with ModulTypId 3.
                    item.Count = BuchbareModule.Count(bm => bm.ModulTypId == item.Id - 2);
                    item.Visible = item.Count > 0;
                }

            }
            // The settings are refreshed even when BuchbareModule is null, so that no module
            // entries change.
            var (respStudiengangSettings, settings) = await teilnehmerService.GetStudiengangsettingsForBuchbareModuleAsync(baseTeilnehmer);

            if (respStudiengangSettings.IsSuccessStatusCode)
            {
                modulbuchungSettings = settings;
            }
        }

        /// <summary>
        /// Rebuilds the whole list from the current field values, replacing any earlier entries.
        /// The three count-based entries become visible only when their count is above 0.
        /// </summary>
        private void InitContentList()
        {
            contentTemplateItems = new List<ContentTemplateItem>()
            {
                new() { Id = 0, Count = countGebuchte, Title = "Meine Veranstaltungstermine", IconCssClass = fontawesome.Veranstaltungen, Visible = countGebuchte > 0 },
                new() { Id = 1, Count = countBuchbare, Title = A1Settings?.ChangelogPlattformId == 1 ? "Seminare buchen" : "Veranstaltungen buchen", IconCssClass = fontawesome.BuchbareTermine, Visible = countBuchbare > 0 },
                new() { Id = 2, Count = countBuchbareOts,  Title = "Online-Tutorien buchen", IconCssClass = fontawesome.Pruefungsleistungen, Visible = countBuchbareOts > 0 },
                new() { Id = 3, Count = null, Title = "Prüfungstermine buchen", IconCssClass = fontawesome.Pruefungsleistungen, Visible = false },
            };

            // The module entries are added in the module booking view or on any platform other
            // than "DORBEDEX". Without them, the recount loop in OnModulGebuchtHandler finds no
            // entries.
            if (ModulBuchungsAnsicht || AppSettings?.Plattform != "DORBEDEX")
            {

                var buchbareItems = new List<ContentTemplateItem>() {
                    new() { Id = 4, Count = BuchbareModule?.Count(bm => bm.ModulTypId == 2), Title = "Wahlmodule buchen", IconCssClass = fontawesome.Module, Visible = BuchbareModule?.Any(bm => bm.ModulTypId == 2)??false },
                    new() { Id = 5, Count = BuchbareModule?.Count(bm => bm.ModulTypId == 3), Title = "Ergänzungsmodul buchen", IconCssClass = fontawesome.Module, Visible = BuchbareModule?.Any(bm => bm.ModulTypId == 3)??false },
                    new() { Id = 6, Count = BuchbareModule?.Count(bm => bm.ModulTypId == 4), Title = "Vertiefungsmodul buchen", IconCssClass = fontawesome.Module, Visible = BuchbareModule?.Any(bm => bm.ModulTypId == 4)??false }
                };


                // Appending keeps Ids 0 to 3 at positions 0 to 3, which the count handlers rely
                // on.
                contentTemplateItems.AddRange(buchbareItems); ;
            }
        }
    }
}
