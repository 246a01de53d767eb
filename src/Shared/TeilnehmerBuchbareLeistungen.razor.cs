/*
 * Code-behind for a Blazor component that lists a participant's Leistungen in a Telerik grid and
 * lets a student book, move or cancel exam dates and register for a Prüfung. Row styling, the
 * initial sort and the per-row hint text come from OnRowRenderHandler, OnStateInitHandler and
 * GetViewSettings. The open handlers fetch seminar lists through teilnehmerService and cache them
 * in fields. The booking handlers then send the change and swap the returned entry into
 * TeilnehmerLeistungen before rebinding the grid. selectedTeilnehmerLeistung links the steps: the
 * Klausur window's open handler sets it, and OnKlausurStornieren reads it, so cancelling needs
 * that window to have been opened first.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;
using lorvirex.AcademyOne.Models.Core.Enums;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerBuchbareLeistungen : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// The booking handlers mutate this list in place, removing the old entry and adding the
        /// server's entry, then call Grid.Rebind so the grid shows the change.
        /// </summary>
        [Parameter, EditorRequired]
        public List<TeilnehmerLeistung> TeilnehmerLeistungen { get; set; } = new List<TeilnehmerLeistung>();

        [Parameter]
        public DateTime DatumVon { get; set; }

        [Parameter]
        public EventCallback<object> OnDateValueChanged { get; set; }

        private TelerikGrid<TeilnehmerLeistung>? Grid { get; set; }
        /// <summary>
        /// Set when the Klausur window opens and compared on the next open to decide whether the
        /// cached seminar list still fits. Book, change and cancel reset it to null, but closing
        /// the window with OnCancelTerminBuchenEditor keeps it.
        /// </summary>
        private TeilnehmerLeistung? selectedTeilnehmerLeistung { get; set; }

        [Parameter]
        public bool UsePrufungsanmeldung { get; set; }

        private TeilnehmerValidierungsResultViewModel? TeilnehmerValidierungsResult { get; set; }

        /// <summary>
        /// Loaded on the first Prüfung window open and kept for the component's lifetime. It is
        /// only reloaded while it is still null, for example after a failed fetch.
        /// </summary>
        private List<TeilnehmerSeminarEinheitViewModel>? PruefungsSeminare { get; set; }
        /// <summary>
        /// Cached seminar list for the current entry's LernzielForm and SeminarTemplateId; it is
        /// set to null to force a refetch.
        /// </summary>
        private List<TeilnehmerSeminarEinheitViewModel>? KlausurSeminare { get; set; }
        /// <summary>
        /// Subset of KlausurSeminare whose details do not all exclude the selected entry's ModulId;
        /// it is rebuilt on every window open.
        /// </summary>
        private List<TeilnehmerSeminarEinheitViewModel>? KlausurSeminareBuchbar { get; set; }

        /// <summary>
        /// True when the entry being edited is already Angemeldet, so the window offers a change
        /// instead of a new booking.
        /// </summary>
        private bool TerminAendern { get; set; }

        private bool isExtraExtraLarge { get; set; }
        private bool isSmallDown { get; set; }

        private bool isMediumUp { get; set; }

        private bool isMediumDown { get; set; }

        private bool isLargeUp { get; set; }

        private bool isKlausurBuchenWindowVisible { get; set; }

        private bool isLoadingPrüfungBuchenWindow { get; set; }

        private bool isPruefungBuchenWindowVisible { get; set; }

        private bool isSavingKlausur { get; set; }

        /// <summary>
        /// On XXL screens the width is left empty so the column sizes itself; otherwise it is
        /// fixed.
        /// </summary>
        private string titelWidth => !isExtraExtraLarge ? "190px" : "";

        private string ortWidth => !isExtraExtraLarge ? "140px" : "";

        /// <summary>
        /// Shown if at least one entry is EndnotenRelevant; noteVisible below uses the same test.
        /// </summary>
        private bool bewertungVisible => this.TeilnehmerLeistungen?.Any(l => l.EndnotenRelevant) ?? false;

        private bool noteVisible => this.TeilnehmerLeistungen?.Any(l => l.EndnotenRelevant) ?? false;

        /// <summary>
        /// Hidden for Hochschule users, and otherwise shown only when some entry has a
        /// ModulStartDatum.
        /// </summary>
        private bool versuchVisible => !isHochschule && (this.TeilnehmerLeistungen?.Any(l => l.ModulStartDatum.HasValue) ?? false);

        /// <summary>
        /// Only students get the booking column, and only when at least one entry is Buchbar.
        /// </summary>
        private bool buchungVisible => campusRolle == CampusRolle.Student && (this.TeilnehmerLeistungen?.Any(l => l.Buchbar) ?? false);
        /// <summary>
        /// The setting is multiplied by 7, so it counts weeks: a value of 4 gives today plus 28
        /// days.
        /// </summary>
        private DateTime maxDateAnmeldung => DateTime.Today.AddDays(A1Settings.MaxFristAnmeldungKlausur * 7);
        /// <summary>
        /// Unlike the maximum, this setting is taken as days.
        /// </summary>
        private DateTime minDateAnmeldung => DateTime.Today.AddDays(A1Settings.MinFristAnmeldungKlausur);

        private DateTime minDateAbmeldung => DateTime.Today.AddDays(A1Settings.MinFristTageAbmeldungKlausur);

        /// <summary>
        /// Sets the row's CSS class: success for a passed entry, error for a failed one, nothing
        /// extra otherwise.
        /// </summary>
        public void OnRowRenderHandler(GridRowRenderEventArgs args)
        {
            if (args.Item is TeilnehmerLeistung leistung)
            {
                if (leistung.Bestanden)
                {
                    args.Class = "k-text-success";
                }
                else if (leistung.NichtBestanden)
                {
                    args.Class = "k-text-error";
                }

                // The class is appended with a leading space. If neither branch above set a class,
                // it ends up as " no-children", because null plus a string yields the string.
                if (!leistung.Versuche.Any())
                {
                    args.Class += " no-children";
                }
            }
        }

        /// <summary>
        /// Sets the grid's initial sort: by ModulStartDatum first, then by Titel for entries on the
        /// same start date.
        /// </summary>
        private async Task OnStateInitHandler(GridStateEventArgs<TeilnehmerLeistung> args)
        {
            var state = new GridState<TeilnehmerLeistung>
            {
                SortDescriptors = new List<Telerik.DataSource.SortDescriptor>()
                {
                    new Telerik.DataSource.SortDescriptor()
                    {
                        Member = "ModulStartDatum",
                        SortDirection = Telerik.DataSource.ListSortDirection.Ascending
                    },
                      new Telerik.DataSource.SortDescriptor()
                    {
                        Member = "Titel",
                        SortDirection = Telerik.DataSource.ListSortDirection.Ascending
                    }
                }
            };

            args.GridState = state;
        }

        /// <summary>
        /// Validates the participant's Leistungen on the server and then opens the Prüfung window.
        /// The window opens only if validation succeeds, but it still opens when the seminar fetch
        /// fails, and PruefungsSeminare then stays null.
        /// </summary>
        private async Task OnOpenPruefungBuchenEditorHandler()
        {
            isLoadingPrüfungBuchenWindow = true;
            // The spinner flag must render before the awaited service calls, hence the explicit
            // re-render.
            await InvokeAsync(StateHasChanged);

            (HttpResponseMessage response, var teilnehmerValidierungsResult) =
            await teilnehmerService.ValidateTeilnehmerLeistungenAsync(baseTeilnehmer);
            if (response.IsSuccessStatusCode)
            {
                this.TeilnehmerValidierungsResult = teilnehmerValidierungsResult;

                if (this.PruefungsSeminare is null)
                {
                    (HttpResponseMessage responsePSem, var psem) =
                    await teilnehmerService.GetPruefungsSeminare(SeminarFormen.Pruefung);
                    if (responsePSem.IsSuccessStatusCode)
                    {
                        // Keeps seminars starting on or after LastVersandDatum. For example, with
                        // 1 March a seminar from 28 February is dropped and one on 1 March is
                        // kept.
                        this.PruefungsSeminare = psem.Where(ps => ps.Von >= teilnehmerValidierungsResult.LastVersandDatum).ToList();
                    }
                    else
                    {
                        await Dialogs.AlertAsync(ServiceErrorMessage,
                                                   "Fehler");
                    }
                }

                isPruefungBuchenWindowVisible = true;
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage,
                                                   "Fehler");
            }

            // The loading flag is cleared on every path, including both error alerts.
            isLoadingPrüfungBuchenWindow = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Hides the window and registers for the chosen seminar unit. It does not change
        /// TeilnehmerLeistungen or rebind the grid.
        /// </summary>
        private async Task OnPruefungBuchenHandler(int semeinheitId)
        {
            isLoadingPrüfungBuchenWindow = true;
            isPruefungBuchenWindowVisible = false;
            await InvokeAsync(StateHasChanged);

            // This local copy built from CampusTeilnehmer hides the inherited baseTeilnehmer for
            // the rest of the method.
            var baseTeilnehmer = new BaseTeilnehmer(this.CampusTeilnehmer);
            var (response, success) = await teilnehmerService.AddTeilnehmerPruefungsAnmeldung(baseTeilnehmer,
                                                                                              semeinheitId);
            if (response.IsSuccessStatusCode)
            {
                // A successful HTTP status with success false or null still counts as a failure.
                if (success == true)
                {
                    await Dialogs.AlertAsync("Du hast dich erfolgreich zur Prüfung angemeldet.",
                                         "Erfolgreich");
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage,
                                                   "Fehler");
                }
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage,
                                   "Fehler");
            }

            isLoadingPrüfungBuchenWindow = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Prepares and opens the Klausur window for one row.
        /// </summary>
        private async Task OnOpenKlausurBuchenEditorClickHandler(TeilnehmerLeistung teilnehmerLeistung)
        {
            // A different LernzielForm or SeminarTemplateId invalidates the cache. Reopening the
            // same kind of row reuses the fetched list and only rebuilds the bookable subset.
            if (teilnehmerLeistung is not null
                && (teilnehmerLeistung.LernzielForm != selectedTeilnehmerLeistung?.LernzielForm
                            || teilnehmerLeistung.SeminarTemplateId != selectedTeilnehmerLeistung?.SeminarTemplateId))
            {
                //Damit neu gefetch wird
                KlausurSeminare = null;
            }

            selectedTeilnehmerLeistung = teilnehmerLeistung;

            if (KlausurSeminare is null)
            {
                // Maps the entry's Lernzielform to the seminar form to query. Klausur,
                // WebPruefung, any unlisted value and a null entry all give SeminarFormen.Klausur.
                SeminarFormen semForm = teilnehmerLeistung?.LernzielForm switch
                {
                    Lernzielform.Klausur => SeminarFormen.Klausur,
                    Lernzielform.WebPruefung => SeminarFormen.Klausur,
                    Lernzielform.ProjektArbeit => SeminarFormen.Intensivseminar,
                    Lernzielform.Video => SeminarFormen.AnwesenheitOnline,
                    _ => SeminarFormen.Klausur
                };

                (HttpResponseMessage response, var kseminare) =
                    await teilnehmerService.GetPruefungsSeminare(semForm,
                                                                 teilnehmerLeistung.SeminarTemplateId);
                if (response.IsSuccessStatusCode)
                {
                    this.KlausurSeminare = kseminare;
                    // A seminar is kept if any of its details does not exclude the module. For
                    // example, with module 5 and details excluding {5} and {}, the seminar stays;
                    // if both exclude 5, it is dropped.
                    this.KlausurSeminareBuchbar = this.KlausurSeminare
                                                     .Where(ps => ps.SeminarDetails.Any(sd => !sd.ExcludeModulIds
                                                                                 .Contains(teilnehmerLeistung.ModulId)))
                                                     .ToList();

                    this.TerminAendern = teilnehmerLeistung?.Angemeldet == true;
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage,
                                                   "Fehler");
                }
            }
            else
            {
                KlausurSeminareBuchbar = KlausurSeminare
                                                 .Where(ps => ps.SeminarDetails.Any(sd => !sd.ExcludeModulIds
                                                                             .Contains(teilnehmerLeistung.ModulId)))
                                                 .ToList();
                TerminAendern = teilnehmerLeistung?.Angemeldet ?? false;
                isKlausurBuchenWindowVisible = true;
            }

            // The window opens on every path, including a failed fetch, after which the old or
            // null lists are shown.
            this.isKlausurBuchenWindowVisible = true;
        }

        /// <summary>
        /// Books the date held on the entry. The service is called only when ModulLzDetailId,
        /// SeminarEinheitId and SeminarEinheitDetailId are all present; otherwise the window just
        /// closes with no message.
        /// </summary>
        private async Task OnKlausurBuchen(TeilnehmerLeistung teilnehmerLeistung)
        {
            isSavingKlausur = true;
            await InvokeAsync(StateHasChanged);
            if (teilnehmerLeistung is not null
                    && teilnehmerLeistung.ModulLzDetailId is not null
                    && teilnehmerLeistung.SeminarEinheitId is not null
                    && teilnehmerLeistung.SeminarEinheitDetail?.SeminarEinheitDetailId is not null)
            {
                TeilnehmerLeistung? leistung;
                (HttpResponseMessage response, bool? success, leistung)
                = await teilnehmerService.AddTeilnehmerKlausurAnmeldung(baseTeilnehmer,
                                                                        teilnehmerLeistung.SeminarEinheitId!.Value,
                                                                        teilnehmerLeistung.SeminarEinheitDetail?.SeminarEinheitDetailId,
                                                                        teilnehmerLeistung.ModulLzDetailId!.Value);
                // The server's updated entry is required, because it replaces the row below.
                if (response.IsSuccessStatusCode && success == true && leistung is not null)
                {
                    // The returned entry replaces the old one by removal and append, so its
                    // position in the list changes and the grid's sort decides the display order.
                    this.TeilnehmerLeistungen.Remove(teilnehmerLeistung);
                    this.TeilnehmerLeistungen.Add(leistung);

                    await Dialogs.AlertAsync("Die Klausur wurde erfolgreich gebucht!",
                                             "Erfolgreich");

                    Grid?.Rebind();
                }
                else
                {
                    await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst! Bitte versuche es später noch einmal.",
                                             "Fehler");
                }
            }

            // These resets run whether or not the booking was attempted or succeeded.
            this.isKlausurBuchenWindowVisible = false;
            isSavingKlausur = false;
            selectedTeilnehmerLeistung = null;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Changes a date in two calls: it removes the existing registration, then books again with
        /// the entry's SeminarEinheitId and detail. The second call runs only if the removal
        /// reported success.
        /// </summary>
        private async Task OnKlausurAendern(TeilnehmerLeistung teilnehmerLeistung)
        {
            isSavingKlausur = true;
            isKlausurBuchenWindowVisible = false;
            await InvokeAsync(StateHasChanged);

            if ((teilnehmerLeistung is not null
                    && teilnehmerLeistung.ModulLzDetailId is not null
                    && teilnehmerLeistung.SeminarEinheitId is not null))
            {
                var (response, success, leistung) =
                    await teilnehmerService.RemoveTeilnehmerKlausurAnmeldung(baseTeilnehmer,
                                                                             teilnehmerLeistung.SeminarEinheitId!.Value,
                                                                             teilnehmerLeistung.ModulLzDetailId!.Value);
                if (response.IsSuccessStatusCode && success == true)
                {
                    // Uses the same ModulLzDetailId that the removal used, together with whatever
                    // SeminarEinheitDetail the entry now holds.
                    var (response1, success1, leistung1) = await teilnehmerService.AddTeilnehmerKlausurAnmeldung(baseTeilnehmer,
                                                                     teilnehmerLeistung.SeminarEinheitId!.Value,
                                                                     teilnehmerLeistung.SeminarEinheitDetail?.SeminarEinheitDetailId,
                                                                     teilnehmerLeistung.ModulLzDetailId.Value);
                    if (response1.IsSuccessStatusCode && success1 == true && leistung1 is not null)
                    {
                        await Dialogs.AlertAsync("Der Klausurtermin wurde erfolgreich geändert!",
                                         "Erfolgreich");
                        this.TeilnehmerLeistungen.Remove(teilnehmerLeistung);
                        this.TeilnehmerLeistungen.Add(leistung1);

                        Grid?.Rebind();
                    }
                    else
                    {
                        // If the re-booking fails after a successful removal, the entry returned
                        // by the removal replaces the row, so the grid shows the state after the
                        // removal.
                        if (leistung is not null)
                        {
                            this.TeilnehmerLeistungen.Remove(teilnehmerLeistung);
                            this.TeilnehmerLeistungen.Add(leistung);
                            Grid?.Rebind();
                        }

                        await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst! Bitte versuche es später noch einmal.",
                                         "Fehler");
                    }
                }
                else
                {
                    await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst! Bitte versuche es später noch einmal.",
                                                 "Fehler");
                }
            }
            else
            {
                await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst! Bitte versuche es später noch einmal.",
                                       "Fehler");
            }

            isSavingKlausur = false;
            selectedTeilnehmerLeistung = null;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Cancels the registration of selectedTeilnehmerLeistung rather than taking a parameter.
        /// Without a prior window open, that field is null and only the error alert appears.
        /// </summary>
        private async Task OnKlausurStornieren()
        {
            isSavingKlausur = true;
            isKlausurBuchenWindowVisible = false;
            await InvokeAsync(StateHasChanged);

            if ((selectedTeilnehmerLeistung is not null
                        && selectedTeilnehmerLeistung.ModulLzDetailId is not null
                        && selectedTeilnehmerLeistung.SeminarEinheitId is not null))
            {

                var (response, success, leistung) =
                    await teilnehmerService.RemoveTeilnehmerKlausurAnmeldung(baseTeilnehmer,
                                                                             selectedTeilnehmerLeistung.SeminarEinheitId!.Value,
                                                                             selectedTeilnehmerLeistung.ModulLzDetailId!.Value);

                // Success requires the returned entry, because it replaces the selected one in the
                // list.
                if (response.IsSuccessStatusCode && success == true && leistung is not null)
                {
                    await Dialogs.AlertAsync("Die Klausur wurde erfolgreich storniert!",
                                             "Erfolgreich");

                    this.TeilnehmerLeistungen.Remove(selectedTeilnehmerLeistung);
                    this.TeilnehmerLeistungen.Add(leistung);
                    Grid?.Rebind();
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage,
                                                   "Fehler");
                }
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage,
                                                   "Fehler");
            }

            isSavingKlausur = false;
            this.selectedTeilnehmerLeistung = null;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Only hides the window; the selection and the cached seminar lists stay in place for the
        /// next open.
        /// </summary>
        private async Task OnCancelTerminBuchenEditor()
        {
            isKlausurBuchenWindowVisible = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Returns a hint text and two flags for a row. The first check that matches wins. The
        /// first flag is true only in the "book" and "change" cases. The second flag is true for
        /// the refusal texts: Gasthörer, Urlaubssemester, Modulabschlussprüfung, a booking window
        /// not yet open and missing prerequisite modules.
        /// </summary>
        private (string, bool, bool) GetViewSettings(TeilnehmerLeistung teilnehmerLeistung)
        {
            var l = teilnehmerLeistung;
            if (campusRolle == CampusRolle.Gasthoerer)
            {
                return ("Sie können als Gasthörer keine Termine buchen.", false, true);
            }

            // During an Urlaubssemester, only entries that already have Versuche get past this
            // check.
            if (CampusTeilnehmer?.CurrentKurs?.IsInUrlaubssemester == true && !l.Versuche.Any())
            {
                return ("Während des Urlaubssemesters kannst Du ausschließlich Wiederholungsklausuren buchen.",
                        false,
                        true);
            }

            if (l is null)
            {
                return ("", false, false);
            }

            // An online exam with a link gets the "Zur Prüfung" label, and both flags are false.
            if (l?.IsOnlinePruefung == true && l.OnlinePruefungLink is not null)
            {
                return ("Zur Prüfung", false, false);
            }
            else if (l?.LeistungsArt == LeistungsArten.ModulAbschlussPruefung
                           && (A1Settings?.UseModulAbschlusspruefung ?? false) == true)
            {
                return ("Diese Klausur ist Teil einer Modulabschlussprüfung.",
                        false,
                        true);
            }
            else if (l.NichtBestanden)
            {
                return ("Du hast diese Prüfung nicht bestanden", false, false);
            }
            else if (!l.Angemeldet && !l.IsBestanden)
            {
                if (l.ModulStartDatum.HasValue)
                {
                    // Booking opens a set number of days before the module start. For example,
                    // with a start of 10 June and 14 days, it opens on 27 May; on 20 May the text
                    // shows that date in the current culture's short format.
                    if (teilnehmerLeistung.ModulStartDatum!.Value.AddDays(-A1Settings.AnzahlTageKlausuranmeldungVorModulstart) > DateTime.Today)
                    {
                        return ($"Du kannst Termine erst ab {teilnehmerLeistung.ModulStartDatum!.Value.AddDays(-A1Settings.AnzahlTageKlausuranmeldungVorModulstart).ToString("d")} buchen.",
                            false, true);
                    }
                }

                if (!l.ModulVorausSetzungerfuellt)
                {
                    return ("Du hast noch nicht alle erforderlichen Module für dieses Modul bestanden.", false, true);
                }

                return ("Hier kannst Du Ort und Datum bestimmen. Bitte beachte die Hinweise zu schriftlichen Prüfungen unter Organisationsunterlagen.",
                    true,
                    false);
            }
            else if (l.Angemeldet && !l.IsBestanden)
            {
                if (teilnehmerLeistung.DatumVeranstaltung.HasValue)
                {
                    // The comparison is strict. For an exam on 20 June with a 7-day deadline, a
                    // change is offered through 12 June; from 13 June on, the method falls through
                    // to the empty result.
                    if (teilnehmerLeistung.DatumVeranstaltung.GetValueOrDefault(DateTime.MinValue).AddDays(-A1Settings.MinFristTageAbmeldungKlausur) > DateTime.Today)
                    {
                        return ("Hier kannst Du Ort und Datum ändern. Bitte beachte die Hinweise zu schriftlichen Prüfungen unter Organisationsunterlagen.", true, false);
                    }
                }
            }

            return ("", false, false);
        }
    }
}
