/*
 * Loads one seminar unit for the current participant and renders it through the shared
 * Veranstaltung component, or a two-tab skeleton while a request is pending. The child component
 * calls back into this class to enrol, withdraw, fetch script content, save an evaluation and list
 * Zoom recordings. Each handler calls teilnehmerService and shows an error dialog when the
 * response fails. isLoadingSeminar switches between skeleton and content. teilnehmerSeminarEinheit
 * and ZoomAufzeichnungen hold the data handed down to the child. After a successful enrolment or
 * withdrawal, the parent is notified through a callback; this component does not reload its own
 * unit.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.SeminarEinheit;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;
using lorvirex.AcademyOne.Models.Core.Settings;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerVeranstaltung : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// für die Darstellung der Presentation
        /// </summary>
        /// <param name="TeilnehmerEvent"></param>
        [Parameter, EditorRequired]
        public TeilnehmerEvent TeilnehmerEvent { get; set; }

        /// <summary>
        /// Wird aufgerufen, wenn man zu einer Veranstaltung angemeldet wurde
        /// </summary>
        [Parameter, EditorRequired]
        public EventCallback<TeilnehmerSeminarEinheitViewModel> OnVeranstaltungAngemeldet { get; set; }

        /// <summary>
        /// Wird aufgerufen, wenn man zu einer Veranstaltung abgemeldet wurde
        /// </summary>
        [Parameter, EditorRequired]
        public EventCallback<TeilnehmerSeminarEinheitViewModel> OnVeranstaltungAbgemeldet { get; set; }


        /// <summary>
        /// Set around every service round trip that changes the unit (load, enrol, withdraw); while
        /// true, the whole detail view is replaced by the skeleton.
        /// </summary>
        private bool isLoadingSeminar { get; set; } = false;
        private TeilnehmerSeminarEinheitViewModel teilnehmerSeminarEinheit { get; set; }
        private List<ZoomRecordingFile> ZoomAufzeichnungen { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (isLoadingSeminar)
            {
                builder.OpenComponent<TabStripSkeleton>(0);
                builder.AddComponentParameter(1, "AnzahlTabs", 2);
                builder.CloseComponent();
                // Returning here means the Veranstaltung component is not in the tree while
                // loading, so it is created anew, with fresh internal state, once loading ends.
                return;
            }

            builder.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.SeminarEinheit.Veranstaltung>(2);
            builder.AddComponentParameter(3, "GetSkriptDetails", EventCallback.Factory.Create<SeminarSkripteViewModel>(this, GetSkriptDetails));
            builder.AddComponentParameter(4, "OnVeranstaltungAnmelden", EventCallback.Factory.Create<TeilnehmerSeminarEinheitViewModel>(this, VeranstaltungAnmelden));
            builder.AddComponentParameter(5, "Rolle", (CampusRolle?)campusRolle);
            builder.AddComponentParameter(6, "Settings", A1Settings);
            // The same loaded unit is passed twice, once as itself and once cast to
            // SeminarEinheitViewModel for the SeminarEinheit parameter; before a successful load
            // both are null.
            builder.AddComponentParameter(7, "TeilnehmerSeminarEinheit", teilnehmerSeminarEinheit);
            builder.AddComponentParameter(8, "SeminarEinheit", (SeminarEinheitViewModel)teilnehmerSeminarEinheit);
            builder.AddComponentParameter(9, "OnVeranstaltungAbmelden", EventCallback.Factory.Create<TeilnehmerSeminarEinheitViewModel>(this, VeranstaltungAbmelden));
            builder.AddComponentParameter(10, "OnSaveEvaluation", EventCallback.Factory.Create<List<EvaluationViewModel>>(this, OnSaveEvaluationHandler));
            builder.AddComponentParameter(11, "OnShowZoomAufzeichnungen", EventCallback.Factory.Create<SeminarEinheitDetailViewModel>(this, OnShowZoomAufzeichnungen));
            builder.AddComponentParameter(12, "ShowBemerkungen", true);
            // Recordings are shown only when URLs may be shown and the enrolment is not
            // documents-only. For example, ShowUrls true with NurUnterlagen false gives true,
            // NurUnterlagen true gives false, and a null unit gives false.
            builder.AddComponentParameter(13, "ShowAufzeichnungen", (teilnehmerSeminarEinheit?.ShowUrls ?? false) && !(teilnehmerSeminarEinheit?.NurUnterlagen ?? false));
            builder.AddComponentParameter(14, "ZoomAufzeichnungen", ZoomAufzeichnungen);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Without both an event and a participant nothing is loaded, and the child is rendered
            // with a null unit.
            if (TeilnehmerEvent != null && CampusTeilnehmer != null)
            {
                // Blazor renders for the first time at the first await below, so setting the flag
                // beforehand makes that render show the skeleton; the framework renders again when
                // this method completes.
                isLoadingSeminar = true;
                // Item1 is the HTTP response and Item2 the deserialized unit; the unit is used
                // only when the status code indicates success.
                var response = await teilnehmerService.GetTeilnehmerSeminarEinheit(CampusTeilnehmer, TeilnehmerEvent.SeminarEinheitId);
                if (response.Item1.IsSuccessStatusCode)
                {
                    teilnehmerSeminarEinheit = response.Item2;
                }
                else
                {
                    await Dialogs.AlertAsync("Fehler bei der Ermittlung der Veranstaltungsdetails.", "Fehler");
                    // On failure the unit is cleared, so the child receives null rather than data
                    // from an earlier load.
                    teilnehmerSeminarEinheit = null;
                }
                isLoadingSeminar = false;
            }
            
        }

        /// <summary>
        /// Die Methode meldet die Veranstaltung an
        /// </summary>
        /// <param name="teilnehmerSeminarEinheit"></param>
        private async Task VeranstaltungAnmelden(TeilnehmerSeminarEinheitViewModel teilnehmerSeminarEinheit)
        {
            isLoadingSeminar = true;
            // Forces a render so the skeleton is visible before the request is sent, not only
            // after the handler finishes.
            await InvokeAsync(StateHasChanged);

            // The unit's NurUnterlagen flag is passed through, so a documents-only enrolment is
            // requested as such.
            var result = await teilnehmerService.AddTeilnehmerVeranstaltungsAnmeldung(baseTeilnehmer, teilnehmerSeminarEinheit.SeminarEinheitId, teilnehmerSeminarEinheit.NurUnterlagen, false);
            // Success needs both an HTTP success status and a true body value; a null body counts
            // as failure via GetValueOrDefault.
            if (result.Item1.IsSuccessStatusCode && result.Item2.GetValueOrDefault())
            {
                // Only the parent is told; it decides how to refresh, since this component keeps
                // its loaded unit unchanged.
                await OnVeranstaltungAngemeldet.InvokeAsync(teilnehmerSeminarEinheit);
            }
            else
            {
                await Dialogs.AlertAsync("Fehler bei der Anmeldung zur Veranstaltung.", "Fehler");
            }
            // Cleared in both branches so the detail view returns after a success or after the
            // error dialog.
            isLoadingSeminar = false;
            await InvokeAsync(StateHasChanged);
        }


        /// <summary>
        /// Die Methode meldet die Veranstaltung ab
        /// </summary>
        /// <param name="teilnehmerSeminarEinheit"></param>
        private async Task VeranstaltungAbmelden(TeilnehmerSeminarEinheitViewModel teilnehmerSeminarEinheit)
        {
            isLoadingSeminar = true;
            await InvokeAsync(StateHasChanged);

            var result = await teilnehmerService.DeleteTeilnehmerVeranstaltungAnmeldung(baseTeilnehmer, teilnehmerSeminarEinheit.SeminarEinheitId);
            // Same rule as for enrolment: HTTP success and a true body are both required.
            if (result.Item1.IsSuccessStatusCode && result.Item2.GetValueOrDefault())
            {
                await OnVeranstaltungAbgemeldet.InvokeAsync(teilnehmerSeminarEinheit);
            }
            else
            {
                await Dialogs.AlertAsync("Fehler bei der Abmeldung von der Veranstaltung.", "Fehler");
            }

            isLoadingSeminar = false;
            await InvokeAsync(StateHasChanged);
        }


        /// <summary>
        /// Ruft die Detailinformation zur Datei ab (mit Inhalt)
        /// </summary>
        /// <param name="skript"></param>
        /// <returns></returns>
        public async Task GetSkriptDetails(SeminarSkripteViewModel skript)
        {
            // The passed skript object is updated in place, so the child holding the same
            // reference sees FileData and FileExists without a re-render of this component; on
            // failure or a null body it is left unchanged and no dialog is shown.
            var response = await teilnehmerService.GetSkriptDetail(skript);
            if (response.Item1.IsSuccessStatusCode && response.Item2 != null)
            {
                skript.FileData = response.Item2.FileData;
                skript.FileExists = response.Item2.FileExists;
            }

        }

        /// <summary>
        /// Evaluation wurde vom Teilnehmer ausgefüllt und soll gespeichert werden
        /// </summary>
        private async Task OnSaveEvaluationHandler(List<EvaluationViewModel> evaluationItems)
        {
            // If the save fails, an error is shown.
            var result = await teilnehmerService.SaveSeminarEinheitEvaluation(baseTeilnehmer.KursKey, teilnehmerSeminarEinheit.SeminarEinheitId, evaluationItems);
            // This service call returns a single HTTP response, not a tuple, so only the status
            // code decides success.
            if (!result.IsSuccessStatusCode)
            {
                await Dialogs.AlertAsync("Fehler beim Speichern der Evaluation.", "Fehler");
            }
            // Renders again whether or not the save succeeded.
            await InvokeAsync(StateHasChanged);
        }


        /// <summary>
        /// Lade alle Aufzeichnungen eines Zoom-Meetings im Zeitraum der Veranstaltung
        /// </summary>
        private async Task OnShowZoomAufzeichnungen(SeminarEinheitDetailViewModel seminarEinheitDetail)
        { 
            // A null detail is ignored, and the current recording list stays as it is.
            if (seminarEinheitDetail != null)
            {
                // Resetting to an empty list first means the render the framework performs at the
                // first await shows no recordings from an earlier unit while the request runs.
                ZoomAufzeichnungen = new List<ZoomRecordingFile>();
                // The query spans the detail's Von to Bis range for the unit's Zoom user.
                var request = new ZoomRecordingRequestViewModel
                {
                    ZoomUserId = teilnehmerSeminarEinheit.ZoomUserId,
                    Von = seminarEinheitDetail.Von.Value,
                    Bis = seminarEinheitDetail.Bis.Value
                };
                var response = await teilnehmerService.GetZoomRecordingsAsync(request);
                if (response.Item1.IsSuccessStatusCode) 
                {
                    ZoomAufzeichnungen = response.Item2;               
                }
                else
                {
                    await Dialogs.AlertAsync("Die Verbindung zur ZOOM-Api schlug fehl. Bitte versuchen Sie es später noch einmal.", "Fehler");
                    // After a failed request the list stays empty rather than null.
                    ZoomAufzeichnungen = new List<ZoomRecordingFile>();
                }
                await InvokeAsync(StateHasChanged);
            }
        }

    }
}
