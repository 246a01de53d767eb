/*
 * Loads the participant's study plan once after the first render and reports the item count to the
 * parent. When the shipping address can be edited, the plan keeps only items whose Lehrform is
 * "Studienheft" or "Lehrheft". Choosing a plan item fetches the bookable events for its module and
 * opens a booking window. A confirmed booking closes that window, stores the event unit on the
 * matching item and refreshes the grid. SaveVerlauf stamps the chosen address id on the selected
 * items, passes them to the parent and reloads the plan with the same filter as the first load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienverlauf;
using Telerik.Blazor;
using Telerik.DataSource;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class Studienverlauf : TeilnehmerComponentBaseClass
    {
        [Parameter]
        public List<KontaktAdresseViewModel> KontaktAdressen { get; set; } = new();

        /// <summary>
        /// When true, the plan is reduced to study booklet items, both on the first load and on the
        /// reload after saving.
        /// </summary>
        [Parameter, EditorRequired]
        public bool CanEditVersandAdresse { get; set; }

        /// <summary>
        /// Receives only the items marked Selected, after their Adr_AID has been set to
        /// SelectedAid.
        /// </summary>
        [Parameter]
        public EventCallback<List<StudienplanViewModel>> OnSaveStudienverlaufplan { get; set; }

        /// <summary>
        /// Raised with the item count after each successful load, or 0 when the service returned no
        /// plan.
        /// </summary>
        [Parameter]
        public EventCallback<int> OnStudienverlaufLoaded { get; set; }

        private string windowSize { get; set; } = "lg";

        private WindowState windowState { get; set; }

        private StudienplanViewModel? SelectedStudienPlanItem { get; set; }

        private List<StudienplanViewModel> StudienplanItems { get; set; } = new();

        private TelerikNotification? NotificationComponent { get; set; }

        private TelerikGrid<StudienplanViewModel>? Grid { get; set; }

        private bool showBuchungsWindow { get; set; }

        private List<SeminarViewModel> buchbareSeminare { get; set; } = new List<SeminarViewModel>();

        private string LoadingBuchungsFensterText { get; set; } = string.Empty;

        public bool IsLoadingStudienverlauf { get; set; }

        private bool IsLoadingBuchungsFenster { get; set; }

        /// <summary>
        /// Address id that SaveVerlauf writes to every selected item.
        /// </summary>
        private int SelectedAid { get; set; } 

        private bool IsLargeUp { get; set; }

        private bool IsMediumDown { get; set; }

        private bool IsSmallDown { get; set; }

        /// <summary>
        /// Titelbreite
        /// </summary>
        public string TitelWidth
        {
            get
            {
                // Gives no fixed width unless the small-screen flag is set, in which case the
                // title gets "180px".
                if (!IsSmallDown) return "";
                return "180px";
            }
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The plan is loaded only on the first render and only for a known participant;
            // otherwise the loading flag is never raised.
            if(firstRender && CampusTeilnehmer is not null)
            {
                IsLoadingStudienverlauf = true;
                var (response, studienverlauf) = await teilnehmerService.GetStudienverlauf(baseTeilnehmer);

                if (response.IsSuccessStatusCode)
                {
                    if (CanEditVersandAdresse)
                    {
                        // A null plan or null list falls back to an empty list, so
                        // StudienplanItems is not null after a successful call.
                        StudienplanItems = studienverlauf?.KompletterVerlauf?.Where(l => l.Lehrform == "Studienheft" || l.Lehrform == "Lehrheft").ToList() ?? new List<StudienplanViewModel>();    
                    }
                    else
                    {
                        StudienplanItems = studienverlauf?.KompletterVerlauf ?? new List<StudienplanViewModel>();
                    }

                    await OnStudienverlaufLoaded.InvokeAsync(StudienplanItems?.Count ?? 0);
                    
                }
                else
                {
                    // On failure the earlier items stay in place and no count is reported.
                    await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst! Bitte versuche es später noch einmal.", "Fehler");
                }
                IsLoadingStudienverlauf = false;
                // OnAfterRenderAsync does not re-render by itself, so the reset loading flag and
                // the new items need this explicit refresh.
                await InvokeAsync(StateHasChanged);
            }
        }


        private async Task OnSeminarAnmeldungKlickHandler(StudienplanViewModel studienplanItem)
        {
            await ShowVeranstaltung(studienplanItem);
        }


        private async Task ShowVeranstaltung(StudienplanViewModel studienplanItem)
        {
            if (CampusTeilnehmer is not null)
            {
                SelectedStudienPlanItem = studienplanItem;
                LoadingBuchungsFensterText = $"Lade Termine für \"{SelectedStudienPlanItem?.LHBezeichnung}\"";
                IsLoadingBuchungsFenster = true;
                // Re-rendering before the service call lets the loading text show while the
                // request runs.
                await InvokeAsync(StateHasChanged);

                (var response, var list) = await teilnehmerService.GetBuchbareVeranstaltungen(this.baseTeilnehmer, studienplanItem.TeilnehmerModulId, (List<SeminarFormen>?)null);

                // On failure the booking window stays closed and buchbareSeminare keeps its
                // previous list.
                if (response.IsSuccessStatusCode)
                {
                    buchbareSeminare = list;
                    showBuchungsWindow = true;
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }


                IsLoadingBuchungsFenster = false;
                await InvokeAsync(StateHasChanged);
            }        
        }

        private async Task SaveVerlauf()
        {
            // Changes the existing item objects in place, so the grid rows carry the new address
            // id as well.
            StudienplanItems.Where(s => s.Selected).ToList().ForEach(s => s.Adr_AID = SelectedAid);

            await OnSaveStudienverlaufplan.InvokeAsync(StudienplanItems.Where(s => s.Selected).ToList());
            
            // The reload runs whatever the parent callback did; if it fails, the current list is
            // kept and no count is raised.
            var (response, studienverlauf) = await teilnehmerService.GetStudienverlauf(baseTeilnehmer);

            if (response.IsSuccessStatusCode)
            {
                if (CanEditVersandAdresse)
                {
                    StudienplanItems = studienverlauf?.KompletterVerlauf?.Where(l => l.Lehrform == "Studienheft" || l.Lehrform == "Lehrheft").ToList() ?? new List<StudienplanViewModel>();
                }
                else
                {
                    StudienplanItems = studienverlauf?.KompletterVerlauf ?? new List<StudienplanViewModel>();
                }

                await OnStudienverlaufLoaded.InvokeAsync(StudienplanItems?.Count ?? 0);

            }
        }

        private async Task Veranstaltunggebucht(TeilnehmerEvent teilnehmerEvent)
        {
            // Matches the item's SeminarTemplateId against the booked SeminarId and takes the
            // first hit; without a match the window stays open and no notification appears.
            StudienplanViewModel? studienplanItem = StudienplanItems.FirstOrDefault(pi => pi.SeminarTemplateId == teilnehmerEvent.SeminarId);

            if (studienplanItem is not null)
            {
                showBuchungsWindow = false;
                studienplanItem.SeminarEinheitId = teilnehmerEvent.SeminarEinheitId;
                // Rebind makes the grid pick up the SeminarEinheitId just set on the existing
                // item.
                Grid?.Rebind();
                await InvokeAsync(StateHasChanged);
                // The success message can be closed by hand and disappears after 5000 ms.
                NotificationComponent?.Show(new NotificationModel
                {
                    Closable = true,
                    CloseAfter = 5000,
                    Text = $"Du hast Dich erfolgreich zu \"{teilnehmerEvent.Titel}\" angemeldet.",
                    Icon = fontawesome.Information,
                    ShowIcon = true,
                    ThemeColor = "success"
                });
            }
        }
    }
}
