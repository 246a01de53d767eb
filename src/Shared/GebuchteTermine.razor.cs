/*
 * Shows the participant's booked events in a Telerik grid, with a status icon per row and a legend
 * of the icons in use, a detail window for one event, and iCal export. OnInitializedAsync first
 * loads the status texts into A1TexteDictionary and then calls LoadTermine, which fills termine
 * from the service. While isLoading is set, BuildRenderTree draws a skeleton instead of the grid.
 * A row click stores the event in selectedTeilnehmerEvent and opens the detail window.
 * Unregistering there removes the row and notifies the parent. Export either streams server-built
 * .ics bytes to the browser, or, outside the web, adds entries to a device calendar through
 * AddToCalendar, which reads the shared selection fields.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Texte;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.TextKeys;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Runtime.Serialization.Json;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using FontAwesomeIconComponent = lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.FontAwesomeIcon;
using static Telerik.SvgIcons.SvgIcon;

namespace A1TeilnehmerLibrary.Shared;

public class GebuchteTermine : TeilnehmerComponentBaseClass
{
    /// <summary>
    /// Used to call the page's downloadFileFromStream function when an .ics file is downloaded in
    /// the web environment.
    /// </summary>
    [Inject]
    private IJSRuntime JsRuntime { get; set; }
    /// <summary>
    /// Number of skeleton rows drawn while loading. After an unregistration it is overwritten with
    /// the remaining row count.
    /// </summary>
    [Parameter]
    public int CountGebuchte { get; set; } = 5;
    /// <summary>
    /// When set, it is written to CampusTeilnehmer.CurrentTeilnehmerModulId before each load, and
    /// the date lower bound is then not sent.
    /// </summary>
    [Parameter]
    public Guid? TeilnehmerModulId { get; set; }
    /// <summary>
    /// Passed unchanged to GetGebuchteVeranstaltungen as a filter.
    /// </summary>
    [Parameter]
    public List<SeminarFormen> SeminarFormList { get; set; }
    /// <summary>
    /// Controls the date picker in the toolbar. When false, LoadTermine sends no lower date bound.
    /// </summary>
    [Parameter]
    public bool ShowDatumFilter { get; set; } = true;
    [Parameter]
    public bool ShowSearch { get; set; } = true;
    /// <summary>
    /// Raised only after the event has been removed from the local list and the grid has been
    /// rebound.
    /// </summary>
    [Parameter]
    public EventCallback<TeilnehmerSeminarEinheitViewModel> OnTeilnehmerSeminarAbgemeldet { get; set; }
    /// <summary>
    /// When set, the event with this SeminarEinheitId opens in the detail window right after the
    /// first load, if the list contains it.
    /// </summary>
    [Parameter]
    public int? SeminarEinheitId { get; set; }

    /// <summary>
    /// Null until the first successful load. A failed reload leaves the previous list in place.
    /// </summary>
    private List<TeilnehmerEvent> termine { get; set; }
    /// <summary>
    /// Defaults to one month before today. It is the lower bound sent to the service and the date
    /// shown in the empty-grid message.
    /// </summary>
    private DateTime datumVon { get; set; } = DateTime.Today.AddMonths(-1);
    private bool isLoading { get; set; }
    private List<A1TexteViewModel> a1Texte { get; set; }
    /// <summary>
    /// Maps TextKey to Text for the status titles. It stays empty if the text request fails, and
    /// GetValueOrDefault then yields null titles.
    /// </summary>
    private Dictionary<string, string> A1TexteDictionary { get; set; } = new();
    /// <summary>
    /// Fetched on the first non-web export and reused for every later export.
    /// </summary>
    private List<CalendarViewModel> calendars { get; set; }
    /// <summary>
    /// Id of the chosen calendar. The Ok button in the chooser is enabled only while this is not
    /// null.
    /// </summary>
    private string selectedCalendar { get; set; }
    /// <summary>
    /// The single event for the detail window or a one-row export. AddToCalendar checks it before
    /// selectedTeilnehmerEvents, so IcalExportAll clears it first.
    /// </summary>
    private TeilnehmerEvent selectedTeilnehmerEvent { get; set; }
    /// <summary>
    /// The events collected by IcalExportAll. AddToCalendar uses them only when no single event is
    /// selected.
    /// </summary>
    private List<TeilnehmerEvent> selectedTeilnehmerEvents { get; set; }
    private bool isVeranstaltungVisible { get; set; }
    private bool isAddToCalendarVisible { get; set; }


    /// <summary>
    /// Builds a new list on each access. It is requested once in OnInitializedAsync, and
    /// GetCssClassAndTitle looks up each key in A1TexteDictionary.
    /// </summary>
    private static List<string> A1TexteKeysRequired
    {
        get
        {
            return new List<string>()
                {
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_AnmeldungErstAb,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_AnmeldungFristAbgelaufen,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_AnmeldungNochNichtMöglich,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_Ausgebucht,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_BegonnenAnmeldungMöglich,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_BegonnenAnmeldungNichtMehrMöglich,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_NichtAngemeldet,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_NichtTeilgenommen,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_NurUnterlagen,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_OnlineTutoriumBereitsTeilgenommen,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_VeranstaltungAbgesagt,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_VeranstaltungBereitsTeilgenommen,
                    A1TexteKeys.TeilnehmerCampus_Veranstaltung_AnAbmelden_Angemeldet
                };
        }
    }

    /// <summary>
    /// Here it selects the grid's CSS class, adding no-toolbar when both the date filter and the
    /// search are off.
    /// </summary>
    public bool HasToolBar => ShowDatumFilter || ShowSearch;
    /// <summary>
    /// Set by the media query callbacks in BuildRenderTree. When true, the grid shows only the
    /// compact column and tooltips open on click.
    /// </summary>
    private bool isSmallDown { get; set; }
    private bool isMediumDown { get; set; }

    /// <summary>
    /// An empty string leaves the title column's width to the grid.
    /// </summary>
    private string TitleWidth => isSmallDown ? "120px" : "";

    /// <summary>
    /// Captured when the grid renders, so it stays null while only the skeleton has been drawn. It
    /// is used to rebind after a row is removed.
    /// </summary>
    private TelerikGrid<TeilnehmerEvent> Grid { get; set; }
    /// <summary>
    /// Captured in BuildRenderTree. Every call uses ?. because it is null before the first render.
    /// </summary>
    private TelerikNotification NotificationComponent { get; set; }

    /// <summary>
    /// Texts are loaded before the events so status titles can be resolved when the grid first
    /// renders. A failed text request does not stop loading the events.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var (response, texte) = await texteService.GetTexteFromTextKeyListAsync(A1TexteKeysRequired);
        if (response.IsSuccessStatusCode)
        {
            a1Texte = texte;
            if (a1Texte != null)
            {
                // Entries with a null key or text are dropped before building the dictionary.
                // TextKeys must be unique, because ToDictionary throws on a repeated key.
                A1TexteDictionary = a1Texte.Where(t => t.Text != null && t.TextKey != null).ToDictionary(t => t.TextKey ?? "", t => t.Text ?? "");
            }
        }
        await LoadTermine();
        // Opens a preselected event only if it is in the loaded list. An unknown id leaves the
        // window closed without a message.
        if (SeminarEinheitId != null)
        {
            var termin = termine?.FirstOrDefault(t => t.SeminarEinheitId == SeminarEinheitId);
            if (termin != null)
            {
                selectedTeilnehmerEvent = termin;
                isVeranstaltungVisible = true;
                // Renders through InvokeAsync so the detail window shows once initialization
                // finishes.
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    /// <summary>
    /// Sets isLoading and renders first, so BuildRenderTree shows the skeleton and leaves the grid
    /// out of the tree until the service call returns.
    /// </summary>
    private async Task LoadTermine()
    {
        isLoading = true;
        await InvokeAsync(StateHasChanged);
        // Stores the module on the shared participant model before the request.
        CampusTeilnehmer.CurrentTeilnehmerModulId = TeilnehmerModulId;
        // With TeilnehmerModulId set, or with the date filter hidden, the lower bound is null.
        // Otherwise it is datumVon, for example today minus one month on first load.
        var visiblefrom = TeilnehmerModulId is not null || !ShowDatumFilter ? (DateTime?)null : datumVon;
        // The local termine shadows the field, which is why the assignment below uses
        // this.termine.
        var (response, termine) = await teilnehmerService.GetGebuchteVeranstaltungen(baseTeilnehmer, TeilnehmerModulId, SeminarFormList, visiblefrom);
        if (response.IsSuccessStatusCode)
        {
            this.termine = termine;
        }
        else
        {
            // On failure the previous list is kept and an alert is shown. isLoading is still reset
            // below, so the grid reappears.
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }
        isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Only an item of type TeilnehmerEvent opens the detail window. Blazor re-renders after the
    /// grid's event callback.
    /// </summary>
    private async Task TerminRowClicked(GridRowClickEventArgs args)
    {
        if (args.Item is TeilnehmerEvent termin)
        {
            selectedTeilnehmerEvent = termin;
            isVeranstaltungVisible = true;
        }
    }

    /// <summary>
    /// Finds the row by SeminarEinheitId. SingleOrDefault throws if two rows share that id, so the
    /// ids in termine must be unique.
    /// </summary>
    private async Task OnTerminAbgemeldet(TeilnehmerSeminarEinheitViewModel seminarEinheit)
    {
        TeilnehmerEvent termin = termine.SingleOrDefault(t => t.SeminarEinheitId == seminarEinheit.SeminarEinheitId);
        if(termin != null)
        {
            // The list is changed in place and not reloaded from the service.
            termine.Remove(termin);
            isVeranstaltungVisible = false;
            // Keeps the skeleton size in step with the list, so 5 rows minus one removal shows 4
            // rows on the next load.
            CountGebuchte = termine.Count;
            // The grid does not notice an in-place Remove on its Data list, so it must be rebound
            // to drop the row.
            Grid?.Rebind();
            NotificationComponent?.Show(new NotificationModel()
            {
                Closable = true,
                CloseAfter = 3000,
                Text = $"Du hast Dich erfolgreich von \"{seminarEinheit.Titel}\" abgemeldet.",
                Icon = fontawesome.Information,
                ShowIcon = true,
                ThemeColor = "success"
            });
            await OnTeilnehmerSeminarAbgemeldet.InvokeAsync(seminarEinheit);
        }
    }

    /// <summary>
    /// Registering only closes the detail window. termine is left as loaded.
    /// </summary>
    private async Task OnTerminAngemeldet(TeilnehmerSeminarEinheitViewModel seminarEinheit)
    {
        isVeranstaltungVisible = false;

    }

    /// <summary>
    /// Picks the row text colour in this order: attended gives primary, cancelled gives warning, a
    /// past online tutorial gives secondary, any other past event gives warning, and anything else
    /// gets no class. For example, a past, unattended, uncancelled OnlineTutorium row gets
    /// k-text-secondary.
    /// </summary>
    public void OnRowRenderHandler(GridRowRenderEventArgs args)
    {
        if (args.Item is TeilnehmerEvent t)
        {
            args.Class = t.Teilgenommen ? "k-text-primary" : t.Abgesagt ? "k-text-warning" : (t.VeranstaltungVorbei && t.SeminarForm == SeminarFormen.OnlineTutorium) ? "k-text-secondary" : (t.VeranstaltungVorbei && t.SeminarForm != SeminarFormen.OnlineTutorium) ? "k-text-warning" : "";
        }
        else
        {
            args.Class = "";
        }
    }


    /// <summary>
    /// Sets the initial sort to DatumVon ascending. Because the grid is Sortable, the user can
    /// change it afterwards.
    /// </summary>
    private void OnStateInitHandler(GridStateEventArgs<TeilnehmerEvent> args)
    {
        var state = new GridState<TeilnehmerEvent>
            {
                SortDescriptors = new List<Telerik.DataSource.SortDescriptor>
                {
                    new Telerik.DataSource.SortDescriptor { Member = "DatumVon", SortDirection = Telerik.DataSource.ListSortDirection.Ascending }
                }
            };
        args.GridState = state;
    }

    /// <summary>
    /// Values that are not a DateTime are ignored. A valid date becomes the new lower bound and
    /// triggers a full reload.
    /// </summary>
    private async Task DateValueChangedHandler(object value)
    {
        if (value is DateTime dt)
        {
            datumVon = dt;
            await LoadTermine();
        }
    }

    /// <summary>
    /// Exports every event whose DatumVon lies strictly after today. Events on today's date, and
    /// events with a null DatumVon, are left out.
    /// </summary>
    private async Task IcalExportAll()
    {
        // Clears the single selection, because AddToCalendar would otherwise prefer it over the
        // list.
        selectedTeilnehmerEvent = null;
        selectedTeilnehmerEvents = termine?.Where(s => s.DatumVon > DateTime.Today).ToList();
        // If nothing qualifies, nothing happens and no message is shown.
        if (selectedTeilnehmerEvents?.Count > 0)
        {
            if (documentService.IsWebEnvironment())
            {
                // The service builds one .ics payload covering all selected events.
                var (response, data) = await teilnehmerService.GetIcalExport(selectedTeilnehmerEvents);
                if (response.IsSuccessStatusCode)
                {
                    using MemoryStream stream = new MemoryStream(data);
                    var fileName = $"OC_Termine.ics";
                    using var streamRef = new DotNetStreamReference(stream: stream);
                    await JsRuntime.InvokeVoidAsync("downloadFileFromStream", fileName, streamRef);
                }
            }
            else
            {
                // Calendars are fetched once and cached in the field.
                if (calendars == null)
                {
                    calendars = await documentService.GetCalendars();
                }
                // No calendar shows an alert. Exactly one is used directly. Several open the
                // chooser window, whose Ok button calls AddToCalendar.
                if (calendars.Count == 0)
                {
                    await Dialogs.AlertAsync("Die Kalender können nicht ermittelt werden.", "Fehler");
                }
                else if (calendars.Count == 1)
                {
                    selectedCalendar = calendars.First().Id;
                    await AddToCalendar();
                }
                else
                {
                    isAddToCalendarVisible = true;
                }
            }
        }
    }

    /// <summary>
    /// Exports one event. In the web environment the file is named after its SeminarEinheitId, for
    /// example 42.ics.
    /// </summary>
    private async Task IcalExport(TeilnehmerEvent te)
    {
        if (documentService.IsWebEnvironment())
        {
            var (response, data) = await teilnehmerService.GetIcalExport([te]);
            if (response.IsSuccessStatusCode)
            {
                using MemoryStream? stream = new MemoryStream(data);
                var fileName = $"{te.SeminarEinheitId}.ics";
                using var streamRef = new DotNetStreamReference(stream: stream);
                await JsRuntime.InvokeVoidAsync("downloadFileFromStream", fileName, streamRef);
            }
        }
        else
        {
            // Sets the single selection. It takes priority in AddToCalendar even if an earlier
            // list export left selectedTeilnehmerEvents set.
            selectedTeilnehmerEvent = te;
            if (calendars == null)
            {
                calendars = await documentService.GetCalendars();
            }
            if (calendars.Count == 0)
            {
                await Dialogs.AlertAsync("Die Kalender können nicht ermittelt werden.", "Fehler");
            }
            else if (calendars.Count == 1)
            {
                selectedCalendar = calendars.First().Id;
                await AddToCalendar();
            }
            else
            {
                isAddToCalendarVisible = true;
            }
        }
    }

    /// <summary>
    /// Closes the chooser and looks up the calendar by selectedCalendar. If no calendar matches, it
    /// returns without any message.
    /// </summary>
    private async Task AddToCalendar()
    {
        isAddToCalendarVisible = false;
        var cal = calendars?.Find(c => c.Id == selectedCalendar);
        if (cal != null)
        {
            var res = false;
            if (selectedTeilnehmerEvent != null)
            {
                // The single event is checked first. Whatever the outcome, the selection is
                // cleared after the attempt.
                res = await documentService.AddCalendarEntry(selectedTeilnehmerEvent, cal);
                if (res)
                {
                    NotificationComponent?.Show(new NotificationModel()
                    {
                        Text = $"Der Termin wurde erfolgreich hinzugefügt",
                        ThemeColor = "success"
                    });
                }
                selectedTeilnehmerEvent = null;
            }
            else if (selectedTeilnehmerEvents != null)
            {
                // Used only when no single event is selected. The list is also cleared after the
                // attempt.
                res = await documentService.AddCalendarEntries(selectedTeilnehmerEvents, cal);
                if (res)
                {
                    NotificationComponent?.Show(new NotificationModel()
                    {
                        Text = $"Die Termine wurden erfolgreich hinzugefügt",
                        ThemeColor = "success"
                    });
                }
                selectedTeilnehmerEvents = null;
            }

            // This error also shows when a calendar was found but neither selection was set,
            // because res is still false.
            if (!res)
            {
                NotificationComponent?.Show(new NotificationModel()
                {
                    Text = $"Fehler beim Hinzufügen des Termins!",
                    ThemeColor = "error"
                });
            }
        }
    }

    /// <summary>
    /// Returns the status icon class and its title. An event with NurUnterlagen, when the setting
    /// allows it, wins first. An unregistered event may then return early from its own branches.
    /// Every other case falls through to the shared check on whether the event is over. For
    /// example, an unregistered event that has begun and is already over falls through and is
    /// judged by Teilgenommen.
    /// </summary>
    private (string fontawesomeClass, string title) GetCssClassAndTitle(TeilnehmerEvent teilnehmerEvent)
    {
        if (teilnehmerEvent is not null)
        {
            if (teilnehmerEvent.NurUnterlagen && A1Settings.UseAnmeldungNurUnterlagen)
            {
                return (fontawesome.VeranstaltungNurUnterlagen, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_NurUnterlagen));
            }
            else if (!teilnehmerEvent.Angemeldet)
            {
                // An unregistered event that has begun but is not over gets a begun-icon. Its
                // title says registration is still possible only for OnlineTutorium.
                if(teilnehmerEvent.VeranstaltungHatBegonnen)
                {
                    if(!teilnehmerEvent.VeranstaltungVorbei)
                    {
                        if(teilnehmerEvent.SeminarForm == SeminarFormen.OnlineTutorium)
                        {
                            return (fontawesome.VeranstaltungHatBegonnen, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_BegonnenAnmeldungMöglich));
                        }
                        else
                        {
                            return (fontawesome.VeranstaltungHatBegonnen, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_BegonnenAnmeldungNichtMehrMöglich));
                        }
                    }
                }
                else
                {
                    // A future, uncancelled, unregistered event: if neither date nor schedule is
                    // released, registration is not yet possible.
                    if(!teilnehmerEvent.VeranstaltungVorbei)
                    {
                        if(!teilnehmerEvent.Abgesagt)
                        {
                            if (teilnehmerEvent.DatumFreigabe || teilnehmerEvent.TerminFreigabe)
                            {
                                if (teilnehmerEvent.AnmeldungNochNichtMoeglich)
                                {
                                    // The date is DatumVon moved back by
                                    // MaxFristMonateAnmeldungSeminar months and shown as a short
                                    // date. For example, an event on the 15th with a setting of 3
                                    // names the 15th three months earlier.
                                    return (fontawesome.VeranstaltungenFrist, $"Eine Anmeldung zu dieser Veranstaltung ist erst ab {(teilnehmerEvent.DatumVon?.AddMonths(-A1Settings.MaxFristMonateAnmeldungSeminar)):d} möglich.");
                                }
                                else if (teilnehmerEvent.DatumVon > DateTime.Today.AddDays(teilnehmerEvent.AnmeldeFristInTagenVorher))
                                {
                                    return (fontawesome.VeranstaltungKeineAnmeldung, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_NichtAngemeldet));
                                }
                                else
                                {
                                    return (fontawesome.VeranstaltungAnmeldungFristAbgelaufen, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_AnmeldungFristAbgelaufen));
                                }
                            }
                            else
                            {
                                return (fontawesome.VeranstaltungenFrist, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_AnmeldungNochNichtMöglich));
                            }
                        }
                    }
                }
            }
            // Registered events, and unregistered ones that fell through, are judged here by
            // whether the event is over.
            if(teilnehmerEvent.VeranstaltungVorbei)
            {
                if(teilnehmerEvent.Teilgenommen)
                {
                    if (teilnehmerEvent.SeminarForm == SeminarFormen.OnlineTutorium)
                    {
                        return (fontawesome.Wiederholen, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_OnlineTutoriumBereitsTeilgenommen));
                    }
                    else
                    {
                        return (fontawesome.Teilgenommen, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_VeranstaltungBereitsTeilgenommen));
                    }
                }
                else
                {
                    // For a past event that was not attended, cancellation is checked first. An
                    // OnlineTutorium then gets the repeat icon.
                    if (teilnehmerEvent.Abgesagt)
                    {
                        return (fontawesome.Abgesagt, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_VeranstaltungAbgesagt));
                    }
                    else if(teilnehmerEvent.SeminarForm == SeminarFormen.OnlineTutorium)
                    {
                        return (fontawesome.Wiederholen, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_OnlineTutoriumBereitsTeilgenommen));
                    }
                    else if(teilnehmerEvent?.DatumBis + TimeSpan.FromDays(A1Settings.KarenzTageSeminarteilnahme) > DateTime.Today)
                    {
                        return (fontawesome.VeranstaltungenFrist, $"Das Eintragen der Teilnahme wird derzeit bearbeitet und steht Ihnen spätestens ab {teilnehmerEvent.DatumBis + TimeSpan.FromDays(A1Settings.KarenzTageSeminarteilnahme):d} zur Verfügung.");
                    }
                    else
                    {
                        return (fontawesome.NichtTeilgenommen, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_NichtTeilgenommen));
                    }
                }
            }
            else
            {
                // A future event is marked either cancelled or registered.
                if(teilnehmerEvent.Abgesagt)
                {
                    return (fontawesome.Abgesagt, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_GebuchteVeranstaltungen_VeranstaltungAbgesagt));
                }
                else
                {
                    return (fontawesome.Angemeldet, A1TexteDictionary.GetValueOrDefault(A1TexteKeys.TeilnehmerCampus_Veranstaltung_AnAbmelden_Angemeldet));
                }
            }
        }
        // Reached only for a null event, because every branch for a non-null event returns. The
        // legend and the icon then get empty strings.
        return ("", "");
    }

    /// <summary>
    /// For the two listed SeminarTypId values it shows DatumVon as a short date. Otherwise it shows
    /// the preformatted Datum string. In both cases a SeminarEinheitId of 0 or less yields the
    /// not-booked text.
    /// </summary>
    private static string GetTerminDatum(TeilnehmerEvent termin)
    {
        if (termin.SeminarTypId is 8 or 4)
        {
            return termin.SeminarEinheitId <= 0 ? "Termin wurde nicht gebucht" : termin.DatumVon?.ToShortDateString() ?? "";
        }
        return termin.SeminarEinheitId > 0 ? termin.Datum : "Termin wurde nicht gebucht";
    }

    /// <summary>
    /// The media queries, tooltip, notification and both windows are emitted before the loading
    /// check, so they stay in the tree while the skeleton is shown. The sequence numbers are fixed
    /// per call site so Blazor can diff renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikMediaQuery>(0);
        builder.AddAttribute(1, "Media", WindowBreakPoints.SmallDown);
        // The flag is updated inside an EventCallback, so the component re-renders and the columns
        // and layout adapt.
        builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { isSmallDown = matches; }));
        builder.CloseComponent();

        builder.OpenComponent<TelerikMediaQuery>(3);
        builder.AddAttribute(4, "Media", WindowBreakPoints.MediumDown);
        builder.AddAttribute(5, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { isMediumDown = matches; }));
        builder.CloseComponent();

        builder.OpenComponent<TelerikTooltip>(6);
        // Tooltips attach to status icons in the grid and to export buttons that carry a title. On
        // small screens they open on click, since hover is not available on touch.
        builder.AddAttribute(7, "TargetSelector", ".gebuchte-termine-grid i[title], .btn-export[title]");
        builder.AddAttribute(8, "ShowOn", isSmallDown ? TooltipShowEvent.Click : TooltipShowEvent.Hover);
        builder.AddAttribute(9, "Position", TooltipPosition.Bottom);
        builder.AddAttribute(10, "Class", "k-bg-primary");
        builder.CloseComponent();

        builder.OpenComponent<TelerikNotification>(11);
        builder.AddAttribute(12, "HorizontalPosition", NotificationHorizontalPosition.Center);
        builder.AddAttribute(13, "VerticalPosition", NotificationVerticalPosition.Bottom);
        // Stores the notification instance for the Show calls in the handlers.
        builder.AddComponentReferenceCapture(14, component => NotificationComponent = (TelerikNotification)component);
        builder.CloseComponent();

        builder.OpenComponent<TelerikWindow>(15);
        builder.AddAttribute(16, "Modal", true);
        builder.AddAttribute(17, "Size", "lg");
        builder.AddAttribute(18, "State", WindowState.Maximized);
        builder.AddAttribute(19, "ThemeColor", "primary");
        builder.AddAttribute(20, "MaxHeight", "100vH");
        // Bound to isVeranstaltungVisible. VisibleChanged keeps the flag in step when the window
        // is closed through its Close action.
        builder.AddAttribute(21, "Visible", isVeranstaltungVisible);
        builder.AddAttribute(22, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => { isVeranstaltungVisible = visible; }));
        builder.AddAttribute(23, "WindowTitle", (RenderFragment)(title =>
        {
            title.OpenElement(24, "strong");
            title.AddAttribute(25, "class", "text-wrap");
            title.AddContent(26, selectedTeilnehmerEvent?.Titel);
            title.CloseElement();
        }));
        builder.AddAttribute(27, "WindowActions", (RenderFragment)(actions =>
        {
            // The Maximize action is offered only above the medium breakpoint.
            if (!isMediumDown)
            {
                actions.OpenComponent<WindowAction>(28);
                actions.AddAttribute(29, "Name", "Maximize");
                actions.AddAttribute(30, "Title", "Maximieren");
                actions.CloseComponent();
            }
            actions.OpenComponent<WindowAction>(31);
            actions.AddAttribute(32, "Name", "Close");
            actions.AddAttribute(33, "Title", "Schliessen");
            actions.CloseComponent();
        }));
        builder.AddAttribute(34, "WindowContent", (RenderFragment)(content =>
        {
            // Passes CampusTeilnehmer down as a cascading value named Teilnehmer to the detail
            // component.
            content.OpenComponent<CascadingValue<CampusTeilnehmerViewModel>>(35);
            content.AddAttribute(36, "Name", "Teilnehmer");
            content.AddAttribute(37, "Value", CampusTeilnehmer);
            content.AddAttribute(38, "ChildContent", (RenderFragment)(cascade =>
            {
                cascade.OpenComponent<TeilnehmerVeranstaltung>(39);
                // The detail component reports registration and unregistration back to
                // OnTerminAngemeldet and OnTerminAbgemeldet.
                cascade.AddAttribute(40, "OnVeranstaltungAngemeldet", EventCallback.Factory.Create<TeilnehmerSeminarEinheitViewModel>(this, OnTerminAngemeldet));
                cascade.AddAttribute(41, "OnVeranstaltungAbgemeldet", EventCallback.Factory.Create<TeilnehmerSeminarEinheitViewModel>(this, OnTerminAbgemeldet));
                cascade.AddAttribute(42, "TeilnehmerEvent", selectedTeilnehmerEvent);
                cascade.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();

        // Calendar chooser, opened only when more than one device calendar exists.
        builder.OpenComponent<TelerikWindow>(43);
        builder.AddAttribute(44, "Modal", true);
        builder.AddAttribute(45, "Width", "300px");
        builder.AddAttribute(46, "Height", "200px");
        builder.AddAttribute(47, "Visible", isAddToCalendarVisible);
        builder.AddAttribute(48, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => { isAddToCalendarVisible = visible; }));
        builder.AddAttribute(49, "WindowTitle", (RenderFragment)(title =>
        {
            title.AddMarkupContent(50, "<strong class=\"text-truncate\">Termin einem Kalendar hinzufügen</strong>");
        }));
        builder.AddAttribute(51, "WindowActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<WindowAction>(52);
            actions.AddAttribute(53, "Name", "Close");
            actions.AddAttribute(54, "Title", "Schliessen");
            actions.CloseComponent();
        }));
        builder.AddAttribute(55, "WindowContent", (RenderFragment)(content =>
        {
            content.OpenComponent<TelerikStackLayout>(56);
            content.AddAttribute(57, "Spacing", "6px");
            content.AddAttribute(58, "Orientation", StackLayoutOrientation.Vertical);
            content.AddAttribute(59, "HorizontalAlign", StackLayoutHorizontalAlign.Center);
            content.AddAttribute(60, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
            content.AddAttribute(61, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenElement(62, "div");
                stack.OpenComponent<TelerikDropDownList<CalendarViewModel, string>>(63);
                stack.AddAttribute(64, "Data", calendars);
                stack.AddAttribute(65, "ValueField", "Id");
                stack.AddAttribute(66, "TextField", "Name");
                stack.AddAttribute(67, "AdaptiveMode", AdaptiveMode.None);
                stack.AddAttribute(68, "DefaultText", "Kalender wählen");
                stack.AddAttribute(69, "Width", "200px");
                stack.AddAttribute(70, "Value", selectedCalendar);
                stack.AddAttribute(71, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { selectedCalendar = value; }));
                // Two-way binding in a hand-built render tree needs the Value, ValueChanged and
                // ValueExpression attributes together.
                stack.AddAttribute(72, "ValueExpression", (Expression<Func<string>>)(() => selectedCalendar));
                stack.CloseComponent();
                stack.CloseElement();
                stack.OpenElement(73, "div");
                stack.OpenComponent<TelerikButton>(74);
                stack.AddAttribute(75, "Enabled", selectedCalendar != null);
                stack.AddAttribute(76, "ThemeColor", "primary");
                stack.AddAttribute(77, "Icon", fontawesome.IcalExport);
                // Ok runs AddToCalendar with whichever selection the export call left in the
                // fields.
                stack.AddAttribute(78, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddToCalendar));
                stack.AddAttribute(79, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddContent(80, "Ok");
                }));
                stack.CloseComponent();
                stack.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();

        // While loading, only the skeleton sized by CountGebuchte is drawn. The early return also
        // skips the legend.
        if (isLoading)
        {
            builder.OpenComponent<GridSkeleton>(81);
            builder.AddAttribute(82, "RowsCount", CountGebuchte);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<TelerikGrid<TeilnehmerEvent>>(83);
        builder.AddAttribute(84, "Class", HasToolBar ? "pointer gebuchte-termine-grid" : "no-toolbar pointer gebuchte-termine-grid");
        // A null list from a failed first load shows the NoData template.
        builder.AddAttribute(85, "Data", termine);
        builder.AddAttribute(86, "OnRowClick", EventCallback.Factory.Create<GridRowClickEventArgs>(this, TerminRowClicked));
        // OnRowRender takes a plain Action, not an EventCallback, so no re-render is triggered per
        // row.
        builder.AddAttribute(87, "OnRowRender", (Action<GridRowRenderEventArgs>)OnRowRenderHandler);
        builder.AddAttribute(88, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<TeilnehmerEvent>>(this, OnStateInitHandler));
        builder.AddAttribute(89, "Sortable", true);
        builder.AddAttribute(90, "SelectionMode", GridSelectionMode.Single);
        builder.AddAttribute(91, "Pageable", false);
        builder.AddAttribute(92, "ShowColumnMenu", true);
        builder.AddAttribute(93, "GridToolBarTemplate", (RenderFragment)RenderToolBar);
        builder.AddAttribute(94, "NoDataTemplate", (RenderFragment)(noData =>
        {
            noData.OpenElement(95, "span");
            noData.AddContent(96, "Keine Termine ab ");
            // Always shows datumVon, even when a module id or a hidden filter meant no lower bound
            // was sent.
            noData.AddContent(97, datumVon.ToShortDateString());
            noData.CloseElement();
        }));
        builder.AddAttribute(98, "GridColumns", (RenderFragment)RenderGridColumns);
        builder.AddComponentReferenceCapture(99, component => Grid = (TelerikGrid<TeilnehmerEvent>)component);
        builder.CloseComponent();

        // The legend is built only after the events have loaded.
        if (A1Settings != null && termine != null)
        {
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "mt-2");
            builder.OpenComponent<TelerikStackLayout>(102);
            builder.AddAttribute(103, "Orientation", isSmallDown ? StackLayoutOrientation.Vertical : StackLayoutOrientation.Horizontal);
            builder.AddAttribute(104, "HorizontalAlign", StackLayoutHorizontalAlign.Center);
            builder.AddAttribute(105, "Spacing", "4px");
            builder.AddAttribute(106, "ChildContent", (RenderFragment)(legende =>
            {
                // There is one legend entry per distinct icon class, and the first event's title
                // is kept for it. The VeranstaltungenFrist icon is used for three different
                // titles, so the legend shows whichever of those comes first in termine.
                foreach (var (fontawesomeClass, title) in termine.Select(s => GetCssClassAndTitle(s)).DistinctBy(s => s.fontawesomeClass))
                {
                    legende.OpenElement(107, "div");
                    legende.AddAttribute(108, "class", "me-1");
                    legende.OpenComponent<FontAwesomeIconComponent>(109);
                    legende.AddAttribute(110, "IconClass", fontawesomeClass);
                    legende.AddAttribute(111, "MarginEnd", 1);
                    legende.AddAttribute(112, "Title", title);
                    legende.CloseComponent();
                    legende.OpenElement(113, "span");
                    legende.AddAttribute(114, "class", "fst-italic");
                    legende.AddContent(115, title);
                    legende.CloseElement();
                    legende.CloseElement();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// The toolbar holds the optional date picker, the export-all button and the optional search
    /// box.
    /// </summary>
    private void RenderToolBar(RenderTreeBuilder toolbar)
    {
        if (ShowDatumFilter)
        {
            toolbar.OpenComponent<TelerikFloatingLabel>(0);
            toolbar.AddAttribute(1, "Text", "Ab:");
            toolbar.AddAttribute(2, "ChildContent", (RenderFragment)(label =>
            {
                label.OpenComponent<TelerikDatePicker<DateTime>>(3);
                label.AddAttribute(4, "Id", "start-date");
                // OnChange triggers the reload, while ValueChanged below only keeps datumVon in
                // step with the picker.
                label.AddAttribute(5, "OnChange", EventCallback.Factory.Create<object>(this, DateValueChangedHandler));
                label.AddAttribute(6, "ShowWeekNumbers", true);
                label.AddAttribute(7, "ShowOtherMonthDays", true);
                label.AddAttribute(8, "Value", datumVon);
                label.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { datumVon = value; }));
                label.AddAttribute(10, "ValueExpression", (Expression<Func<DateTime>>)(() => datumVon));
                label.CloseComponent();
            }));
            toolbar.CloseComponent();
        }
        // The spacer pushes the export button and the search box to the right edge.
        toolbar.AddMarkupContent(11, "<span class=\"k-toolbar-spacer\"></span>");
        toolbar.OpenComponent<TelerikButton>(12);
        toolbar.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, IcalExportAll));
        toolbar.AddAttribute(14, "Icon", fontawesome.IcalExport + " fa-lg");
        toolbar.AddAttribute(15, "ThemeColor", "primary");
        toolbar.AddAttribute(16, "Title", "Termine Export");
        toolbar.AddAttribute(17, "ChildContent", (RenderFragment)(button =>
        {
            // The button label depends on the configured Plattform value.
            if (AppSettings?.Plattform == "DORBEDEX")
            {
                button.AddMarkupContent(18, "<span>Meine Termine exportieren</span>");
            }
            else
            {
                button.AddMarkupContent(19, "<span>Zukünftige Termine exportieren</span>");
            }
        }));
        toolbar.CloseComponent();
        if (ShowSearch)
        {
            toolbar.OpenComponent<GridSearchBox>(20);
            // The search box filters the grid 200 ms after typing stops.
            toolbar.AddAttribute(21, "DebounceDelay", 200);
            toolbar.CloseComponent();
        }
    }

    /// <summary>
    /// Two columns bind DatumVon: the compact one is visible only on small screens, and the
    /// remaining columns only above that breakpoint.
    /// </summary>
    private void RenderGridColumns(RenderTreeBuilder columns)
    {
        columns.OpenComponent<GridColumn>(0);
        columns.AddAttribute(1, "Field", "DatumVon");
        columns.AddAttribute(2, "Title", "Termin");
        columns.AddAttribute(3, "Visible", isSmallDown);
        columns.AddAttribute(4, "Template", (RenderFragment<object>)(context => cell =>
        {
            if (context is TeilnehmerEvent termin)
            {
                RenderTerminKompakt(cell, termin);
            }
        }));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(5);
        columns.AddAttribute(6, "Field", "DatumVon");
        columns.AddAttribute(7, "Title", "Termin");
        columns.AddAttribute(8, "Width", "160px");
        columns.AddAttribute(9, "Visible", !isSmallDown);
        columns.AddAttribute(10, "Template", (RenderFragment<object>)(context => cell =>
        {
            if (context is TeilnehmerEvent termin)
            {
                cell.OpenElement(11, "span");
                cell.AddAttribute(12, "class", "text-wrap");
                cell.AddContent(13, GetTerminDatum(termin));
                cell.CloseElement();
            }
        }));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(14);
        columns.AddAttribute(15, "Field", "Titel");
        columns.AddAttribute(16, "Title", "Titel");
        columns.AddAttribute(17, "Width", TitleWidth);
        columns.AddAttribute(18, "Visible", !isSmallDown);
        columns.AddAttribute(19, "Template", (RenderFragment<object>)(context => cell =>
        {
            if (context is TeilnehmerEvent termin)
            {
                cell.OpenElement(20, "span");
                cell.AddAttribute(21, "class", "text-wrap");
                cell.AddContent(22, termin.Titel);
                cell.CloseElement();
            }
        }));
        columns.CloseComponent();

        // The column title depends on the configured Plattform. Cells stay empty when the event
        // has no SeminarOrtViewModel.
        columns.OpenComponent<GridColumn>(23);
        columns.AddAttribute(24, "Field", "OrtId");
        columns.AddAttribute(25, "Title", AppSettings.Plattform == "DORBEDEX" ? "Veranstaltungsort" : "Adresse");
        columns.AddAttribute(26, "Width", "250px");
        columns.AddAttribute(27, "Visible", !isSmallDown);
        columns.AddAttribute(28, "Template", (RenderFragment<object>)(context => cell =>
        {
            if (context is TeilnehmerEvent termin && termin.SeminarOrt is SeminarOrtViewModel ort)
            {
                cell.OpenElement(29, "span");
                cell.AddAttribute(30, "class", "text-wrap");
                cell.AddContent(31, ort.VolleAnschrift);
                cell.CloseElement();
            }
        }));
        columns.CloseComponent();

        // Has no template, so the grid shows the Typ value as it is.
        columns.OpenComponent<GridColumn>(32);
        columns.AddAttribute(33, "Field", "Typ");
        columns.AddAttribute(34, "Title", AppSettings.Plattform == "DORBEDEX" ? "Lernort" : "Typ");
        columns.AddAttribute(35, "Width", "150px");
        columns.AddAttribute(36, "Visible", !isSmallDown);
        columns.CloseComponent();

        // Sorts by Teilgenommen but shows the computed status icon. Its column menu is switched
        // off.
        columns.OpenComponent<GridColumn>(37);
        columns.AddAttribute(38, "Field", "Teilgenommen");
        columns.AddAttribute(39, "Title", "Status");
        columns.AddAttribute(40, "Width", "140px");
        columns.AddAttribute(41, "TextAlign", ColumnTextAlign.Center);
        columns.AddAttribute(42, "ShowColumnMenu", false);
        columns.AddAttribute(43, "Visible", !isSmallDown);
        columns.AddAttribute(44, "Template", (RenderFragment<object>)(context => cell =>
        {
            if (context is TeilnehmerEvent termin)
            {
                // Any exception while computing the status leaves this cell empty instead of
                // stopping the grid render.
                try
                {
                    var (fontawesomeClass, title) = GetCssClassAndTitle(termin);
                    cell.OpenComponent<FontAwesomeIconComponent>(45);
                    cell.AddAttribute(46, "IconClass", fontawesomeClass);
                    cell.AddAttribute(47, "Size", FontAwesomeIconComponent.IconSize.Lg);
                    cell.AddAttribute(48, "Title", title);
                    cell.CloseComponent();
                }
                catch (Exception)
                {
                }
            }
        }));
        columns.CloseComponent();

        columns.OpenComponent<GridColumn>(49);
        columns.AddAttribute(50, "Title", "Export");
        columns.AddAttribute(51, "Width", "100px");
        columns.AddAttribute(52, "Editable", false);
        columns.AddAttribute(53, "TextAlign", ColumnTextAlign.Center);
        columns.AddAttribute(54, "Visible", !isSmallDown);
        columns.AddAttribute(55, "Template", (RenderFragment<object>)(context => cell =>
        {
            if (context is TeilnehmerEvent te)
            {
                cell.OpenElement(56, "div");
                // Stops the click from reaching the row, so exporting does not also open the
                // detail window through OnRowClick.
                cell.AddEventStopPropagationAttribute(57, "onclick", true);
                cell.AddEventPreventDefaultAttribute(58, "onclick", true);
                cell.OpenComponent<TelerikButton>(59);
                cell.AddAttribute(60, "Class", "btn-export");
                cell.AddAttribute(61, "FillMode", "link");
                // The lambda captures this row's event, so each button exports its own row.
                cell.AddAttribute(62, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => IcalExport(te)));
                cell.AddAttribute(63, "Icon", fontawesome.IcalExport + " fa-lg");
                cell.AddAttribute(64, "ThemeColor", "primary");
                cell.AddAttribute(65, "Title", "Termin Export");
                cell.CloseComponent();
                cell.CloseElement();
            }
        }));
        columns.CloseComponent();
    }

    /// <summary>
    /// Lays out three stacked rows for small screens: date, title with status icon, and an export
    /// link. The status is computed once per row, before the layout is built.
    /// </summary>
    private void RenderTerminKompakt(RenderTreeBuilder builder, TeilnehmerEvent termin)
    {
        var (fontawesomeClass, title) = GetCssClassAndTitle(termin);
        builder.OpenComponent<TelerikStackLayout>(0);
        builder.AddAttribute(1, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
        builder.AddAttribute(2, "Orientation", StackLayoutOrientation.Vertical);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenElement(4, "div");
            stack.OpenElement(5, "i");
            stack.AddAttribute(6, "class", fontawesome.VeranstaltungenGebucht + " me-1");
            stack.CloseElement();
            stack.OpenElement(7, "span");
            stack.AddAttribute(8, "class", "text-wrap");
            stack.AddContent(9, GetTerminDatum(termin));
            stack.CloseElement();
            stack.CloseElement();

            stack.OpenElement(10, "div");
            stack.OpenElement(11, "span");
            stack.AddAttribute(12, "class", "text-wrap");
            stack.AddContent(13, termin.Titel);
            stack.CloseElement();
            stack.OpenElement(14, "i");
            stack.AddAttribute(15, "class", fontawesomeClass + " fa-lg ms-1");
            stack.AddAttribute(16, "title", title);
            stack.CloseElement();
            stack.CloseElement();

            stack.OpenElement(17, "div");
            // As in the export column, this keeps the row click from firing when the export link
            // is used.
            stack.AddEventStopPropagationAttribute(18, "onclick", true);
            stack.AddEventPreventDefaultAttribute(19, "onclick", true);
            stack.OpenComponent<TelerikButton>(20);
            stack.AddAttribute(21, "FillMode", "link");
            stack.AddAttribute(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => IcalExport(termin)));
            stack.AddAttribute(23, "ThemeColor", "primary");
            stack.AddAttribute(24, "Title", "Termin Export");
            stack.AddAttribute(25, "Class", "px-0 border-0");
            stack.AddAttribute(26, "ChildContent", (RenderFragment)(button =>
            {
                button.AddMarkupContent(27, "<span>Termin exportieren</span>");
            }));
            stack.CloseComponent();
            stack.CloseElement();
        }));
        builder.CloseComponent();
    }
}
