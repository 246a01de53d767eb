/*
 * Code-behind for a component that lists seminars the current participant can book in a Telerik
 * grid and opens a booking window for a chosen session. Loading starts after the first render and
 * runs again after a booking or reload. Each load passes the module id and seminar forms to the
 * participant service. It stores the result on success and shows an alert on failure. Clicking a
 * seminar row toggles its detail row through the grid state. Clicking a detail row selects that
 * session, fetches lecturer details and shows the window. After a booking, the window closes, the
 * list reloads and the parent callback runs.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;

using System.Net.Http.Json;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class BuchbareTermine : TeilnehmerComponentBaseClass
    {
        [Parameter]
        [EditorRequired]
        public EventCallback<TeilnehmerEvent> OnVeranstaltungGebucht { get; set; }
        [Parameter]
        public Guid? TeilnehmerModulId { get; set; }
        [Parameter]
        public int CountBuchbare { get; set; } = 3;
        [Parameter]
        public bool HasToolBar { get; set; }
        [Parameter]
        public List<SeminarFormen> SeminarFormen { get; set; }

        string size { get; set; } = "md";
        TeilnehmerSeminarEinheitViewModel SelectedSeminarEinheit { get; set; }
        private List<SeminarViewModel> buchbareSeminare { get; set; }
        TelerikGrid<SeminarViewModel> Grid { get; set; }
        bool isLoading { get; set; }
        string titleWidth
        {
            get
            {
                // Below medium width the title column is fixed at 120px; at medium and above an
                // empty string is passed instead.
                return isMediumUp ? "" : "120px";
            }
        }
        bool isSmallDown { get; set; }
        bool isMediumUp { get; set; }
        bool isExtraLarge { get; set; }
        bool showBuchungsWindow { get; set; }
        /// <summary>
        /// The window is maximized on every layout except extra-large, where it keeps its default
        /// size.
        /// </summary>
        Telerik.Blazor.WindowState windowState { get { return isExtraLarge ? Telerik.Blazor.WindowState.Default : Telerik.Blazor.WindowState.Maximized; } }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Loading runs only on the first render because LoadTermine itself calls
                // StateHasChanged, which triggers further renders.
                await LoadTermine();
            }
        }

        async Task VeranstaltungGebucht(TeilnehmerEvent teilnehmerEvent)
        {
            // The window closes and the list refreshes before the parent is notified, so the
            // parent callback runs last.
            showBuchungsWindow = false;
            await LoadTermine();
            await OnVeranstaltungGebucht.InvokeAsync(teilnehmerEvent);
        }

        private async Task Reload()
        {
            await LoadTermine();
        }

        private async Task LoadTermine()
        {
            isLoading = true;
            // The loading flag is rendered before the service call is awaited, so the indicator is
            // visible while the request runs.
            await InvokeAsync(StateHasChanged);

            var (response, seminare) = await teilnehmerService.GetBuchbareVeranstaltungen(baseTeilnehmer, TeilnehmerModulId, SeminarFormen);

            if (response.IsSuccessStatusCode)
            {
                // On failure buchbareSeminare keeps its previous list and only the alert appears.
                buchbareSeminare = seminare;
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
            isLoading = false;
            await InvokeAsync(StateHasChanged);
        }

        async Task OnRowClickHandler(GridRowClickEventArgs args)
        {
            var currItem = args.Item as SeminarViewModel;

            if (currItem is object)
            {
                var gridState = Grid?.GetState();

                if (gridState is object)
                {
                    // An expanded seminar collapses and a collapsed one expands; the change takes
                    // effect only once the state is written back below.
                    if (gridState.ExpandedItems.Any(x => x.SeminarId == currItem.SeminarId))
                    {
                        gridState.ExpandedItems.Remove(currItem);
                    }
                    else
                    {
                        gridState.ExpandedItems.Add(currItem);
                    }
                    await Grid?.SetStateAsync(gridState);
                }
            }

        }

        async Task OnDetailRowClickHandler(GridRowClickEventArgs args)
        {
            if (args.Item is TeilnehmerSeminarEinheitViewModel currItem)
            {
                showBuchungsWindow = true;
                SelectedSeminarEinheit = currItem;
                // Lecturer details are fetched before the rerender. If that request fails, the
                // session keeps the lecturer entries it already had.
                await GetDozentenDetails(currItem);
                await InvokeAsync(StateHasChanged);
            }
        }

        private async Task GetDozentenDetails(SeminarEinheitViewModel seminarEinheit)
        {
            var (response, dozenten) = await teilnehmerService.GetDozentenDetails(seminarEinheit.Dozenten.Select(s => s.DozentenId).ToArray());
            if (response.IsSuccessStatusCode)
            {
                seminarEinheit.Dozenten = dozenten;
            }
        }
    }
}
