/*
 * Shows a participant module's booked and bookable event dates as two tabs, with the count of each
 * in its tab header. On initialization, when a TeilnehmerModulId is given, both counts are
 * requested in parallel and a skeleton is shown until they arrive. After that, the booking and
 * cancellation callbacks from the child lists adjust the counts locally without asking the service
 * again. The bookable tab is visible only while its count is above zero.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerTermineList : TeilnehmerComponentBaseClass
    {
        [Parameter, EditorRequired]
        public Guid? TeilnehmerModulId { get; set; }

        [Parameter]
        public EventCallback<TeilnehmerSeminarEinheitViewModel> OnLoadVeranstaltungsDozenten { get; set; }
        
        /// <summary>
        /// Stays null until a successful count request, so a failed or skipped load leaves it null
        /// instead of zero.
        /// </summary>
        private int? buchbareTermine { get; set; }

        private int? gebuchteTermine { get; set; }

        /// <summary>
        /// Two-way bound to the tab strip; it is set to 1 on load when only bookable dates exist.
        /// </summary>
        private int activeTabIndex { get; set; }

        private bool isLoading { get; set; }

        [Parameter]
        public string SeminarDetailsRoute { get; set; } = "termine";

        /// <summary>
        /// Show SDatum filter
        /// </summary>
        [Parameter]
        public bool ShowDatumFilter { get; set; } = true;

        /// <summary>
        /// Show toolbar
        /// </summary>
        [Parameter]
        public bool ShowToolbar { get; set; } = true;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (isLoading)
            {
                // The skeleton draws two tabs to match the two real tabs that replace it.
                builder.OpenComponent<TabStripSkeleton>(0);
                builder.AddComponentParameter(1, "AnzahlTabs", 2);
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<TelerikTabStrip>(2);
            builder.AddComponentParameter(3, "ActiveTabIndex", activeTabIndex);
            // Keeping the selected index here stops the next render from passing the old index
            // back and switching the tab.
            builder.AddComponentParameter(4, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, (int value) => { activeTabIndex = value; }));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(tabs =>
            {
                tabs.OpenComponent<TabStripTab>(6);
                tabs.AddComponentParameter(7, "Visible", true);
                tabs.AddAttribute(8, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.OpenComponent<TabStripHeaderTemplate>(9);
                    header.AddComponentParameter(10, "Title", "Veranstaltungstermine");
                    header.AddComponentParameter(11, "Anzahl", gebuchteTermine);
                    header.AddComponentParameter(12, "IconCssClass", fontawesome.VeranstaltungenGebucht);
                    header.AddComponentParameter(13, "EnforceShowTitle", true);
                    header.CloseComponent();
                }));
                tabs.AddAttribute(14, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent<GebuchteTermine>(15);
                    content.AddComponentParameter(16, "TeilnehmerModulId", TeilnehmerModulId);
                    // GetValueOrDefault passes 0 to the child when the count is still null.
                    content.AddComponentParameter(17, "CountGebuchte", gebuchteTermine.GetValueOrDefault());
                    content.AddComponentParameter(18, "ShowDatumFilter", ShowDatumFilter);
                    content.AddComponentParameter(19, "ShowSearch", false);
                    content.AddComponentParameter(20, "OnTeilnehmerSeminarAbgemeldet", EventCallback.Factory.Create<TeilnehmerSeminarEinheitViewModel>(this, OnAbgemeldet));
                    content.CloseComponent();
                }));
                tabs.CloseComponent();

                tabs.OpenComponent<TabStripTab>(22);
                // A lifted comparison with null is false, so the tab stays hidden both when the
                // count is 0 and when it could not be loaded.
                tabs.AddComponentParameter(23, "Visible", buchbareTermine > 0);
                tabs.AddAttribute(24, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.OpenComponent<TabStripHeaderTemplate>(25);
                    header.AddComponentParameter(26, "Title", "Buchbare Termine");
                    header.AddComponentParameter(27, "Anzahl", buchbareTermine);
                    header.AddComponentParameter(28, "IconCssClass", fontawesome.BuchbareTermine);
                    header.AddComponentParameter(29, "EnforceShowTitle", true);
                    header.CloseComponent();
                }));
                tabs.AddAttribute(30, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent<BuchbareTermine>(31);
                    content.AddComponentParameter(32, "CountBuchbare", buchbareTermine.GetValueOrDefault());
                    content.AddComponentParameter(33, "HasToolBar", ShowToolbar);
                    content.AddComponentParameter(34, "TeilnehmerModulId", TeilnehmerModulId);
                    content.AddComponentParameter(35, "OnVeranstaltungGebucht", EventCallback.Factory.Create<TeilnehmerEvent>(this, OnVeranstaltungGebucht));
                    content.CloseComponent();
                }));
                tabs.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private async Task OnAbgemeldet(TeilnehmerSeminarEinheitViewModel seminar)
        {
            // Decrementing a null count leaves it null, while a loaded count of 3 becomes 2.
            this.gebuchteTermine--;
            await InvokeAsync(StateHasChanged);
        }

        protected async override Task OnInitializedAsync()
        {
            // Without a module id nothing is loaded: both counts stay null, no skeleton appears,
            // and only the booked tab is shown.
            if (TeilnehmerModulId.HasValue)
            {
                isLoading = true;

                // Records the module id on the shared CampusTeilnehmer object before the counts
                // are requested.
                CampusTeilnehmer.CurrentTeilnehmerModulId = TeilnehmerModulId;

                // Both requests are started before either is awaited, so they run at the same
                // time.
                var taskGebuchte = teilnehmerService.CountGebuchteVeranstaltungen(baseTeilnehmer, TeilnehmerModulId);
                var taskBuchbare = teilnehmerService.CountBuchbareVeranstaltungen(baseTeilnehmer, TeilnehmerModulId);

                await Task.WhenAll(taskGebuchte, taskBuchbare);

                // Both tasks have finished after WhenAll, so reading Result here returns at once.
                var (responseBuchbare, buchbare) = taskBuchbare.Result;
                var (responseGebuchte, gebuchte) = taskGebuchte.Result;

                // On a failed status the count stays null and an error alert is shown. If both
                // requests fail, two alerts appear one after the other.
                if(responseBuchbare.IsSuccessStatusCode) buchbareTermine = buchbare;
                else await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");

                if (responseGebuchte.IsSuccessStatusCode) gebuchteTermine = gebuchte;
                else await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");

                // For example, 0 booked and 5 bookable opens the bookable tab. If the booked count
                // failed to load, null == 0 is false and the first tab stays selected.
                if (this.gebuchteTermine == 0 && this.buchbareTermine > 0)
                    this.activeTabIndex = 1;

                isLoading = false;
            }
        }

        /// <summary>
        /// Moves one date from bookable to booked, so 2 booked and 4 bookable become 3 and 3. When
        /// bookable reaches 0, the tab hides on the next render.
        /// </summary>
        private async Task OnVeranstaltungGebucht(TeilnehmerEvent teilnehmerEvent)
        {
            gebuchteTermine++;
            buchbareTermine--;
            await InvokeAsync(StateHasChanged);
        }
    }
}
