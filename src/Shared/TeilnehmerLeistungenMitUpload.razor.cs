/*
 * Code-behind for a Blazor component that lists a participant's assessments in a Telerik grid,
 * downloads their task statement, and submits work through an editor window by single or multi
 * upload. The grid handlers style rows and set the initial sort, and GetViewSettings turns each
 * assessment's work step into an icon, text, flag and title for the markup. OpenEditorWindow or
 * OpenVersuchEditorWindow must run first, because they set selectedLeistung, VersuchId and
 * windowState, which the submission handlers then read. After a successful submission the handlers
 * update the dates locally, close the window, show an alert and re-render.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1DMSWebApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.DataSource;


namespace A1TeilnehmerLibrary.Shared;

public partial class TeilnehmerLeistungenMitUpload : TeilnehmerComponentBaseClass
{

    /// <summary>
    /// Liste der Teilnehmerleistungen
    /// </summary>
    [Parameter, EditorRequired]
    public List<TeilnehmerLeistung> Leistungen { get; set; }


    /// <summary>
    /// Der angezeigte Lernzielform (für die Anpassung der Anzeige des Ergebnisses)
    /// </summary>
    [Parameter, EditorRequired]
    public Lernzielform Lernzielform { get; set; }

    /// <summary>
    /// Datum ab dem die Leistungen angezeigt werden sollen (Filter zurücksetzen)
    /// </summary>
    [Parameter]
    public DateTime DatumVon { get; set; }

    /// <summary>
    /// Callback-Methode falls der Wert geändert wird
    /// </summary>
    [Parameter]
    public EventCallback<object> OnDateValueChanged { get; set; }

    /// <summary>
    /// Flag ob der Filter für das Datum angezeigt werden soll
    /// </summary>
    [Parameter]
    public bool ShowDatumFilter { get; set; } = false;

    /// <summary>
    /// Used by DownloadAufgabenstellung to hand the file stream to the browser-side download
    /// function.
    /// </summary>
    [Inject]
    private IJSRuntime jsRuntime { get; set; }
    /// <summary>
    /// Supplies the task statement as a response plus raw bytes, looked up by module or
    /// study-programme assessment id.
    /// </summary>
    [Inject]
    private DMSHttpClient dmsClient { get; set; }



    /// <summary>
    /// Gibt an ob wir uns in einem breiten Windowfenster befinden
    /// </summary>
    private bool IsLargeUp { get; set; }
    /// <summary>
    /// IsSmallDown controls several things: whether the location and participant columns show, the
    /// fixed title width, and whether the editor window opens maximized.
    /// </summary>
    private bool IsMediumUp { get; set; }
    private bool IsSmallDown { get; set; }
    private bool IsLargeDown { get; set; }
    /// <summary>
    /// The location column needs both a non-small window and the assessment form Ort.
    /// </summary>
    private bool IsOrtVisible => !IsSmallDown && Lernzielform == Lernzielform.Ort;
    private bool IsTeilnehmerVisible => !IsSmallDown && (campusRolle == CampusRolle.Hörer || campusRolle == CampusRolle.Student);
    private bool AngemeldetVisible => campusRolle == CampusRolle.Anmeldung;
    private string TitelWidth => IsSmallDown ? "240px" : "";

    /// <summary>
    /// Starts maximized, but each open method sets it again before the window is shown.
    /// </summary>
    WindowState windowState { get; set; } = WindowState.Maximized;

    /// <summary>
    /// Das vom Benutzer ausgewählte Leistungs-ViewModel 
    /// </summary>
    private TeilnehmerLeistung selectedLeistung { get; set; }
    /// <summary>
    /// Flag ob die Arbeit nachträglich aktualisiert werden soll
    /// </summary>
    private bool UploadEditable { get; set; } = false;

    /// <summary>
    /// Liste mit dem bisher hochgeladenen Dokumenten (des selectedLeistung)
    /// </summary>
    private List<TeilnehmerUploadViewModel> Uploads { get; set; }
    /// <summary>
    /// Gibt an ob das Editor-Fenster angezeigt werden soll.
    /// </summary>
    bool showEditorWindow { get; set; } = false;
    /// <summary>
    /// Gibt die zuvor ausgewählte Versuchs-Id an
    /// </summary>
    int? VersuchId { get; set; }

    /// <summary>
    /// Passed rows get the success class. Rows without attempts get " no-children" appended, so a
    /// failed row with no attempts ends up as " no-children" with a leading space.
    /// </summary>
    public void OnRowRenderHandler(GridRowRenderEventArgs args)
    {
        if (args.Item is TeilnehmerLeistung leistung)
        {
            if (leistung.Bestanden)
            {
                args.Class = "k-text-success";
            }
            if (leistung.Versuche.Count == 0)
            {
                args.Class += " no-children";
            }
        }
    }
    /// <summary>
    /// Nothing is awaited here. The grid simply starts sorted by LzDatum and then by Titel, both
    /// ascending.
    /// </summary>
    async Task OnStateInitHandler(GridStateEventArgs<TeilnehmerLeistung> args)
    {
        var state = new GridState<TeilnehmerLeistung>
        {
            SortDescriptors = new List<SortDescriptor>() { new SortDescriptor { Member = "LzDatum", SortDirection = ListSortDirection.Ascending },
                                                                new SortDescriptor { Member = "Titel", SortDirection = ListSortDirection.Ascending } }
        };

        args.GridState = state;
    }
    async Task OpenEditorWindow(TeilnehmerLeistung leistung)
    {
        // Clearing VersuchId makes the editor open for the assessment as a whole, not for an
        // attempt chosen earlier.
        VersuchId = null;
        // UploadTyp 3 or a small window opens maximized. For example, UploadTyp 2 in a wide window
        // opens Normal.
        windowState = leistung.UploadTyp == 3 || IsSmallDown ? WindowState.Maximized : WindowState.Normal;
        selectedLeistung = leistung;
        showEditorWindow = true;
        await InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// Öffnet den EditorDialog in dem Versuch des Namentuns
    /// </summary>
    /// <param name="versuchId"></param>
    /// <returns></returns>
    async Task OpenVersuchEditorWindow(int versuchId)
    {
        // VersuchId is set even when no assessment matches. In that case the window stays closed,
        // but a re-render still happens.
        VersuchId = versuchId;
        // Takes the first assessment that owns an attempt with this id.
        var leistung = Leistungen.Where(s => s.Versuche.Any(a => a.IdVersuch == versuchId)).FirstOrDefault();
        if (leistung != null)
        {
            windowState = leistung.UploadTyp == 3 || IsSmallDown ? WindowState.Maximized : WindowState.Normal;
            selectedLeistung = leistung;
            showEditorWindow = true;
        }
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Methode die aufgerufen wird, falls der Online-Editor-Upload das Dokument erfolgreich eingereicht hat
    /// </summary>
    /// <returns></returns>
    async Task OnDokumentEingereicht()
    {
        // Only updates local state: the submission time is recorded and the window closes, without
        // calling any service here.
        selectedLeistung.EinreichungsDatum = DateTime.Now;
        showEditorWindow = false;
        await InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// Methode die aufgerufen wird, falls der Upload das Dokument erfolgreich eingereicht hat
    /// </summary>
    /// <returns></returns>
    async Task OnUploadSubmittedHandler(TeilnehmerUploadViewModel upload)
    {
        // Copies the selected assessment's keys into the upload so the service knows which
        // participant and assessment it belongs to. This needs selectedLeistung to have been set
        // by an open method.
        upload.Studid = selectedLeistung.Studid;
        upload.KursKey = selectedLeistung.KursKey;
        upload.StudiumLzId = selectedLeistung.StudiumLzId;
        upload.ModulLzDetailId = selectedLeistung.ModulLzDetailId;

        var postRequest = await teilnehmerService.ArbeitEinreichen(upload);

        // On success the submission date and type "u" are set and the window closes. On failure
        // UploadFailed is set and the window stays open so the user can retry.
        if (postRequest.IsSuccessStatusCode)
        {
            upload.UploadFailed = false;
            selectedLeistung.EinreichungsDatum = DateTime.Now;
            selectedLeistung.EinreichnugsTyp = "u";
            showEditorWindow = false;
            await Dialogs.AlertAsync("Die Arbeit wurde erfolgreich eingereicht.", "Erfolg");
        }
        else
        {
            upload.UploadFailed = true;
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }
        //Component-Auf Änderung im Parent-Element aufmerksam machen
        await InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// Methode die aufgerufen wird, falls der Upload das Dokument erfolgreich eingereicht hat
    /// </summary>
    /// <returns></returns>
    async Task OnMultiUploadSubmittedHandler()
    {
        // Without a ModulLzDetailId the method does nothing at all: no request, no alert, no
        // re-render.
        if (selectedLeistung.ModulLzDetailId != null)
        {
            var postRequest = await teilnehmerService.ArbeitEinreichenMultiUpload(baseTeilnehmer, selectedLeistung.ModulLzDetailId.Value);

            if (postRequest.IsSuccessStatusCode)
            {
                selectedLeistung.EinreichungsDatum = DateTime.Now;
                // Unlike the single upload, this path also records the receipt date.
                selectedLeistung.EingangsDatum = DateTime.Now;
                selectedLeistung.EinreichnugsTyp = "u";
                showEditorWindow = false;
                await Dialogs.AlertAsync("Die Arbeit wurde erfolgreich eingereicht.", "Erfolg");
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
            //Component-Auf Änderung im Parent-Element aufmerksam machen
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Lädt die Aufgabenstellung herunter
    /// </summary>
    /// <param name="leistung"></param>
    private async Task DownloadAufgabenstellung(TeilnehmerLeistung leistung)
    {
        // ModulLzDetailId takes priority over StudiumLzId. If neither is set, response stays null
        // and the error alert is shown.
        byte[] content = null;
        HttpResponseMessage response = null;

        //Dateiinhalt von der API holen
        if (leistung.ModulLzDetailId != null)
        {
            (response, content) = await dmsClient.GetAufgabenstellungModulLeistung(leistung.ModulLzDetailId.Value);
        }
        else if (leistung.StudiumLzId != null)
        {
            (response, content) = await dmsClient.GetAufgabenstellungStudiengangLeistung(leistung.StudiumLzId.Value);
        }

        //Inhalt im Browser öffnen
        if (response?.IsSuccessStatusCode == true && content != null)
        {
            //Check if IsWebEnvironment
            if (documentService.IsWebEnvironment())
            {
                // In the web environment the bytes are streamed to the browser. The using blocks
                // dispose the streams after the JS call returns.
                using (var fileStream = new MemoryStream(content))
                using (var streamRef = new DotNetStreamReference(fileStream))
                {
                    // The file name comes from the id, so ModulLzDetailId 42 gives "42.docx". If
                    // that id is missing, the StudiumLzId is used instead.
                    await jsRuntime.InvokeVoidAsync("downloadFileFromStream", (leistung.ModulLzDetailId?.ToString() ?? leistung.StudiumLzId?.ToString() ?? "Aufgabenstellung") + ".docx", streamRef);
                }
            }
            else
            {
                // Outside the web environment the bytes are wrapped in a document view model with
                // the same file name and passed on for external display.
                var dokument = new DokumenteViewModel
                {
                    Dateigroeße = content.Length,
                    DateiVorhanden = true,
                    Titel = "Aufgabenstellung",
                    PdfBytes = content,
                    Dateiname = (leistung.ModulLzDetailId?.ToString() ?? leistung.StudiumLzId?.ToString() ?? "Aufgabenstellung") + ".docx"
                };

                await documentService.LoadDokumentExtern(dokument);
            }
        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }
    }

    /// <summary>
    /// Gibt anhand der Infos der Leistung die Einstellungen für die Anzeige zurück
    /// </summary>
    /// <param name="leistung"></param>
    /// <returns></returns>
    private (string icon, string beschreibung, bool md, string title) GetViewSettings(TeilnehmerLeistung leistung)
    {
        // A null assessment, or a work step with no matching branch, falls through to the empty
        // default tuple.
        if (leistung != null)
        {
            switch (leistung.Arbeitsschritt)
            {
                case LzArbeitsschritt.Nachbesserung:
                    // The multi-upload case is checked first but yields the same result as
                    // HasDocument true, so a corrected multi-upload counts as viewable.
                    if (leistung.HasMultiUploadDocument == true && leistung.UploadTyp == 2)
                    { //Falls die Arbeit in die nächste Runde geht, kann noch nachträglich eine Upload geöffnet werden. Im weiteren ändert sich per Dokumentabgabe auch der Status
                        return (fontawesome.Dokumente ?? "", "Dokument wurde abgegeben, korrigiert und kann angezeigt werden. Zum Anzeigen klicke bitte auf dieses Symbol.", true, "Dokument einsehen");
                    }
                    if (leistung.HasDocument == true)
                    {
                        return (fontawesome.Dokumente ?? "", "Dokument wurde abgegeben, korrigiert und kann angezeigt werden. Zum Anzeigen klicke bitte auf dieses Symbol.", true, "Dokument einsehen");
                    }
                    else if (leistung.HasDocument == false)
                    {
                        return (fontawesome.EMail ?? "", "Das Dokument wurde postalisch abgegeben und kann daher nicht angezeigt werden.", false, "Dokument postalisch eingereicht");
                    }
                    // HasDocument null reaches this break and returns the empty default.
                    break;
                case LzArbeitsschritt.Korrektur:
                    // Only UploadTyp 2 offers an upload during correction. Any other value,
                    // including null, shows the "being corrected" status.
                    if (leistung.UploadTyp != null && leistung.UploadTyp == 2)
                    {
                        return (fontawesome.Dokumente ?? "", "", true, $"Dokument hochladen");
                    }
                    else
                    {
                        return (fontawesome.Eingang ?? "", "Das Dokument wurde erfolgreich abegegeben und wird aktuell korrigiert. Es kann daher nicht angezeigt werden.", false, "Dokument wird korrigiert");
                    }
                case LzArbeitsschritt.Abholung:
                    // An ungraded assessment whose date lies in the future is locked. For example,
                    // LzDatum tomorrow with no Bewertung gives the "issue date not reached" state.
                    if (leistung.Bewertung == null && leistung.LzDatum != null && leistung.LzDatum > DateTime.Today)
                    {
                        return (fontawesome.DokumentGesperrt ?? "", "Das Ausgabedatum ist noch nicht erreicht worden.", false, "Ausgabedatum nicht erreicht");
                    }
                    else
                    {
                        // Upload is offered while the assessment or any of its attempts is
                        // ungraded and the deadline is today or later. A null deadline skips both
                        // this branch and the expiry check.
                        if (leistung.Bewertung == null || (leistung.Versuche != null && leistung.Versuche.Any(a => a.Bewertung == null)))
                        {
                            if (leistung.AbgabeFrist != null && leistung.AbgabeFrist >= DateTime.Today)
                            {
                                return (fontawesome.DokumentUpload ?? "", "Das Dokument wurde noch nicht eingereicht", true, "Dokument hochladen");
                            }
                        }
                    }
                    // Reached for graded and ungraded assessments alike: any deadline before today
                    // shows as expired. A graded assessment with a current deadline falls through
                    // to the default.
                    if (leistung.AbgabeFrist != null && leistung.AbgabeFrist < DateTime.Today)
                    {
                        return (fontawesome.NichtEingereicht ?? "", "Die Abgabefrist ist abgelaufen", false, "Abgabefrist abgelaufen");
                    }
                    break;
                case LzArbeitsschritt.Übergeben:
                    // The handed-over step always returns this processing status, whatever the
                    // other fields hold.
                    return (fontawesome.Eingereicht ?? "", "Das Dokument wurde erfolgreich hochgeladen und wird aktuell vom System verarbeitet. Du erhältst eine Meldung in Ihrem Online-Campus-Postfach, sobald das Dokument erfolgreich verarbeitet worden ist. Dieser Vorgang kann in Ausnahmefällen längere Zeit in Anspruch nehmen.", false, "Dokument wird korrigiert");
            }
        }
        // Empty icon, text and title with false are the neutral result used whenever no case
        // applies.
        return ("", "", false, "");
    }

}
