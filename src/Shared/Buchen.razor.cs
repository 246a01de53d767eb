/*
 * Code-behind for a Blazor component that lets a participant book a seminar unit or join or leave
 * its waiting list. Booking builds a TeilnehmerEvent from the SeminarEinheit parameter, shows a
 * busy state through isSavingBuchung and LoadingText, and sends the registration through
 * teilnehmerService. It then reports the result in a dialog and raises VeranstaltungAngemeldet
 * only on success. Waiting-list actions call the service with baseTeilnehmer, and on success they
 * show a dialog and raise CloseForm.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;
using Blazored.Video;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class Buchen : TeilnehmerComponentBaseClass
    {
        [Parameter, EditorRequired]
        public EventCallback<TeilnehmerEvent> VeranstaltungAngemeldet { get; set; }

        [Parameter, EditorRequired]
        public TeilnehmerSeminarEinheitViewModel SeminarEinheit { get; set; } = new TeilnehmerSeminarEinheitViewModel();

        [Parameter, EditorRequired]
        public EventCallback CloseForm { get; set; }

        bool isSmallDown { get; set; } = false;

        bool isSavingBuchung { get; set; } = false;
        string LoadingText { get; set; }

        /// <summary>
        /// When dokumentOnly is true, NurUnterlagen is set. A null SeminarEinheit yields ids of 0,
        /// an empty title and a null SeminarTypId.
        /// </summary>
        private async Task VeranstaltungBuchen(bool dokumentOnly)
        {

            var m_terminierung = new TeilnehmerEvent
                {
                    SeminarId = this.SeminarEinheit?.SeminarTemplateId ?? 0,
                    SeminarEinheitId = this.SeminarEinheit?.SeminarEinheitId ?? 0,
                    Titel = this.SeminarEinheit?.Titel ?? string.Empty,
                    SeminarTypId = this.SeminarEinheit?.SeminarFormId,
                    NurUnterlagen = dokumentOnly
                };
            await VeranstaltungAnmelden(m_terminierung);
        }

        private async Task VeranstaltungAnmelden(TeilnehmerEvent teilnehmerEvent)
        {
            // The busy text and flag are set and rendered before the service call, so they show
            // while the request is running.
            LoadingText = "Speichere Anmeldung für \"" + teilnehmerEvent.Titel + "\"";
            isSavingBuchung = true;
            await InvokeAsync(StateHasChanged);

            var messageResponse = await teilnehmerService.AddTeilnehmerVeranstaltungsAnmeldung(this.CampusTeilnehmer, teilnehmerEvent.SeminarEinheitId, teilnehmerEvent.NurUnterlagen);

            // Both HTTP success and an isAssigned of true are required. For example, status 200
            // with a null isAssigned goes to the error dialog.
            if (messageResponse.responseMessage.IsSuccessStatusCode && messageResponse.isAssigned != null && messageResponse.isAssigned.Value)
            {
                // On "DORBEDEX" the confirmation leaves out the location and points to the schedule
                // instead.
                if (AppSettings.Plattform == "DORBEDEX")
                    await Dialogs.AlertAsync($"Du hast Dich erfolgreich für die Veranstaltung \"{this.SeminarEinheit?.Titel}\" am {this.SeminarEinheit?.DatumsAngabe} angemeldet. Den Veranstaltungsort entnimmst Du Deiner Terminübersicht", "Anmeldung");
                else
                    await Dialogs.AlertAsync($"Du hast Dich erfolgreich für die Veranstaltung \"{this.SeminarEinheit?.Titel}\" am {this.SeminarEinheit?.DatumsAngabe} in {this.SeminarEinheit?.OrtsAngabe} angemeldet.", "Anmeldung");
                // The parent is notified only after the confirmation alert has been awaited.
                await VeranstaltungAngemeldet.InvokeAsync(teilnehmerEvent);
            }
            else
            {
                await Dialogs.AlertAsync("Fehler bei der Anmeldung zur Veranstaltung.", "Fehler");
            }
            // The flag is reset on both the success path and the error path.
            isSavingBuchung = false;
        }

        private async Task AufWartelisteSetzen()
        {
            // Nothing happens, and no dialog appears, when there is no unit or its id is 0 or
            // less.
            if (SeminarEinheit != null && SeminarEinheit.SeminarEinheitId > 0)
            {
                var result = await teilnehmerService.AddToWarteliste(baseTeilnehmer, SeminarEinheit.SeminarEinheitId);
                if (result.IsSuccessStatusCode)
                {
                    // The local flag is set only after the service reports success. On a failure,
                    // no dialog is shown and the form stays open.
                    SeminarEinheit.AufWarteListe = true;
                    await Dialogs.AlertAsync($"Du wurdest erfolgreich auf die Warteliste gesetzt. Wenn ein Platz frei wird, dann wirst Du per E-Mail informiert.", "Warteliste");
                    await CloseForm.InvokeAsync();
                }
            }
        }

        private async Task VonWartelisteEntfernen()
        {
            if (SeminarEinheit != null && SeminarEinheit.SeminarEinheitId > 0)
            {
                // The flag is cleared before the request is sent and is not restored when the
                // status is not a success.
                SeminarEinheit.AufWarteListe = false;
                var result = await teilnehmerService.RemoveFromWarteliste(baseTeilnehmer, SeminarEinheit.SeminarEinheitId);
                if (result.IsSuccessStatusCode)
                {
                    await Dialogs.AlertAsync($"Du hast Dich von der Warteliste zu diesem Termin abgemeldet.", "Warteliste");
                    await CloseForm.InvokeAsync();
                }
            }
        }
    }
}
