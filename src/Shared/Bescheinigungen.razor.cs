/*
 * A Blazor component that renders one page of certificate downloads for the current participant
 * and opens whichever document is requested. Two media queries keep the screen-size flags current,
 * and those flags drive spacing, layout orientation and the PDF zoom. The flags computed from
 * AppSettings, the current course and the campus role decide which fieldsets appear; only the
 * Teilnahmebescheinigung section is always shown. OnInitializedAsync fills the year and semester
 * lists and loads the main address, whose AID is later sent to the DMS requests. Every button
 * handler follows the same pattern: show the loader, fetch the PDF bytes, then either place them
 * in the modal viewer (web) or pass them to documentService, and finally hide the loader.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Core = lorvirex.AcademyOne.DomainLayer.Core;
using HttpClients = lorvirex.AcademyOne.DomainLayer.Core.HttpClients;
using ViewModels = lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace A1TeilnehmerLibrary.Shared;

/// <summary>
/// Controllerklasse für die Anzeige der Bescheinigungen
/// </summary>
public class Bescheinigungen : Classes.TeilnehmerComponentBaseClass
{
    #region Layout

    /// <summary>
    /// Aufbau der Oberfläche
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers are fixed per call site, and each conditional block uses its own
        // range, so Blazor's diffing can match frames between renders. This query sets
        // isSmallDown, which controls the mb-2 spacing classes and the zoom chosen for the student
        // ID.
        builder.OpenComponent<TelerikMediaQuery>(0);
        builder.AddAttribute(1, "Media", lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.SmallDown);
        builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isSmallDown = matches));
        builder.CloseComponent();

        // IsLargeUp switches the semester row between horizontal and vertical stacking.
        builder.OpenComponent<TelerikMediaQuery>(4);
        builder.AddAttribute(5, "Media", lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.LargeUp);
        builder.AddAttribute(6, "OnChange", EventCallback.Factory.Create<bool>(this, matches => IsLargeUp = matches));
        builder.CloseComponent();

        // PDF Viewer
        builder.OpenComponent<TelerikWindow>(8);
        // The window stays in the tree and is only toggled through Visible. VisibleChanged writes
        // the new value back into ShowWindowBescheinigung, so closing the window keeps the flag in
        // step and the next handler can open it again.
        builder.AddAttribute(9, "Modal", true);
        builder.AddAttribute(10, "State", WindowState.Maximized);
        builder.AddAttribute(11, "Height", "100vh");
        builder.AddAttribute(12, "Visible", ShowWindowBescheinigung);
        builder.AddAttribute(13, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => ShowWindowBescheinigung = visible));
        builder.AddAttribute(14, "WindowTitle", (RenderFragment)(title => title.AddContent(15, "Dokument")));
        builder.AddAttribute(16, "WindowContent", (RenderFragment)(content =>
        {
            content.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared.PdfViewer>(17);
            // FileData holds the bytes from whichever handler ran last. Only
            // ShowStudierendenAusweis changes pdfZoomLevel and nothing resets it, so documents
            // opened after the student ID keep that zoom.
            content.AddAttribute(18, "FileData", pdfViewerFileData);
            content.AddAttribute(19, "Zoom", pdfZoomLevel);
            content.CloseComponent();
        }));
        builder.AddAttribute(20, "WindowActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<WindowAction>(21);
            // "Close" names the window's close action; Title is only the label shown for it.
            actions.AddAttribute(22, "Name", "Close");
            actions.AddAttribute(23, "Title", "Schliessen");
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "container align-content-start mb-4");

        // The overlay follows isLoading, and its text comes from loaderText, which each handler
        // sets before it starts loading.
        builder.OpenComponent<TelerikLoaderContainer>(28);
        builder.AddAttribute(29, "Visible", isLoading);
        builder.AddAttribute(30, "OverlayThemeColor", "light");
        builder.AddAttribute(31, "LoaderType", LoaderType.ConvergingSpinner);
        builder.AddAttribute(32, "Text", loaderText);
        builder.CloseComponent();

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "k-form telerik-blazor k-form-md");

        // Leistungsübersicht
        if (showLeistungsübersicht)
        {
            // This section depends only on isHochschule, through showLeistungsübersicht.
            builder.OpenElement(37, "fieldset");
            builder.AddAttribute(38, "class", "k-form-fieldset");
            builder.AddMarkupContent(40, "<legend class=\"k-form-legend\">Leistungsübersicht</legend>");
            builder.OpenElement(41, "div");

            builder.OpenComponent<TelerikButton>(43);
            // Both buttons call the same handler, with false for German and true for English. Only
            // the first button gets mb-2 on small screens, which adds a gap when the second button
            // wraps below it.
            builder.AddAttribute(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowLeistungsuebersicht(false)));
            builder.AddAttribute(45, "Icon", (object)fontawesome.Leistungsuebersicht);
            builder.AddAttribute(46, "Class", isSmallDown ? "mb-2" : "");
            builder.AddAttribute(47, "ChildContent", (RenderFragment)(content => content.AddContent(48, "Leistungsübersicht (Deutsch)")));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(50);
            builder.AddAttribute(51, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowLeistungsuebersicht(true)));
            builder.AddAttribute(52, "Icon", (object)fontawesome.Leistungsuebersicht);
            builder.AddAttribute(53, "ChildContent", (RenderFragment)(content => content.AddContent(54, "Leistungsübersicht (Englisch)")));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        // Immatrikulationsbescheinigung und Studierendenausweis
        if (showImmatrikulationsbescheinigung)
        {
            builder.OpenElement(55, "fieldset");
            builder.AddAttribute(56, "class", "k-form-fieldset");
            builder.AddMarkupContent(58, "<legend class=\"k-form-legend\">Immatrikulationsbescheinigung</legend>");

            builder.OpenComponent<TelerikStackLayout>(59);
            // On large screens the dropdown and the two buttons sit in one row; on smaller screens
            // they stack.
            builder.AddAttribute(60, "Orientation", IsLargeUp ? StackLayoutOrientation.Horizontal : StackLayoutOrientation.Vertical);
            builder.AddAttribute(61, "HorizontalAlign", StackLayoutHorizontalAlign.Left);
            builder.AddAttribute(62, "Spacing", "10px");
            builder.AddAttribute(63, "ChildContent", (RenderFragment)(stack =>
            {
                // Value and Datum are DateTime?, and Semester supplies the visible label, such as
                // WS2023/2024. Value, ValueChanged and ValueExpression together form the two-way
                // binding to SelectedSemester.
                stack.OpenComponent<TelerikDropDownList<SemesterItem, DateTime?>>(64);
                stack.AddAttribute(65, "Data", semesterList);
                stack.AddAttribute(66, "ValueField", "Datum");
                stack.AddAttribute(67, "TextField", "Semester");
                stack.AddAttribute(68, "DefaultText", "Semester auswählen");
                stack.AddAttribute(69, "Width", "250px");
                stack.AddAttribute(70, "Value", SelectedSemester);
                stack.AddAttribute(71, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, semester => SelectedSemester = semester));
                stack.AddAttribute(72, "ValueExpression", (Expression<Func<DateTime?>>)(() => SelectedSemester));
                stack.CloseComponent();

                stack.OpenComponent<TelerikButton>(74);
                // Both buttons stay disabled until a semester is chosen, so in normal use
                // GetValueOrDefault passes a real term start and never DateTime.MinValue.
                stack.AddAttribute(75, "Enabled", SelectedSemester.HasValue);
                stack.AddAttribute(76, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnImmatrikulationClickedHandler(SelectedSemester.GetValueOrDefault(), false)));
                stack.AddAttribute(77, "Icon", (object)fontawesome.Immatrikulationsbescheinigung);
                stack.AddAttribute(78, "ChildContent", (RenderFragment)(content => content.AddContent(79, "Bescheinigung (Deutsch)")));
                stack.CloseComponent();

                stack.OpenComponent<TelerikButton>(81);
                stack.AddAttribute(82, "Enabled", SelectedSemester.HasValue);
                stack.AddAttribute(83, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnImmatrikulationClickedHandler(SelectedSemester.GetValueOrDefault(), true)));
                stack.AddAttribute(84, "Icon", (object)fontawesome.Immatrikulationsbescheinigung);
                stack.AddAttribute(85, "ChildContent", (RenderFragment)(content => content.AddContent(86, "Bescheinigung (Englisch)")));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // The student ID section sits inside the same condition, so it appears only alongside
            // the Immatrikulationsbescheinigung.
            builder.OpenElement(87, "fieldset");
            builder.AddAttribute(88, "class", "k-form-fieldset");
            builder.AddMarkupContent(90, "<legend class=\"k-form-legend\">Studierendenausweis</legend>");
            builder.OpenElement(91, "div");
            builder.OpenComponent<TelerikButton>(93);
            builder.AddAttribute(94, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowStudierendenAusweis));
            builder.AddAttribute(95, "Icon", (object)fontawesome.Finanzamtsbescheinigung);
            builder.AddAttribute(96, "ChildContent", (RenderFragment)(content => content.AddContent(97, "Studierendenausweis")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Studienausweis
        if (!showImmatrikulationsbescheinigung && showStudienausweis)
        {
            // This section appears only when the Immatrikulation section is hidden. It calls the
            // same ShowStudierendenAusweis handler, so only the label differs.
            builder.OpenElement(98, "fieldset");
            builder.AddAttribute(99, "class", "k-form-fieldset");
            builder.AddMarkupContent(101, "<legend class=\"k-form-legend\">Studienausweis</legend>");
            builder.OpenElement(102, "div");
            builder.OpenComponent<TelerikButton>(104);
            builder.AddAttribute(105, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowStudierendenAusweis));
            builder.AddAttribute(106, "Icon", (object)fontawesome.Finanzamtsbescheinigung);
            builder.AddAttribute(107, "ChildContent", (RenderFragment)(content => content.AddContent(108, "Studienausweis")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Teilnahmebescheinigung
        builder.OpenElement(109, "fieldset");
        // No condition applies here; this handler is called with showLeistung false.
        builder.AddAttribute(110, "class", "k-form-fieldset");
        builder.AddMarkupContent(112, "<legend class=\"k-form-legend\">Teilnahmebescheinigung</legend>");
        builder.OpenElement(113, "div");
        builder.OpenComponent<TelerikButton>(115);
        builder.AddAttribute(116, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowTeilnehmerbescheinigung(false)));
        builder.AddAttribute(117, "Icon", (object)fontawesome.Teilnahmebescheinigung);
        builder.AddAttribute(118, "ChildContent", (RenderFragment)(content => content.AddContent(119, "Teilnahmebescheinigung")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Teilnahmebescheinigung mit Leistungsnachweis
        if (showTeilehmerbescheinigungLeistung)
        {
            // Same handler as the plain certificate, but with showLeistung true. The section
            // requires the platform "IST", a non-Hochschule participant and a course whose
            // BereichId is not 9.
            builder.OpenElement(120, "fieldset");
            builder.AddAttribute(121, "class", "k-form-fieldset");
            builder.AddMarkupContent(123, "<legend class=\"k-form-legend\">Teilnahmebescheinigung mit Leistungsnachweis</legend>");
            builder.OpenElement(124, "div");
            builder.OpenComponent<TelerikButton>(126);
            builder.AddAttribute(127, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowTeilnehmerbescheinigung(true)));
            builder.AddAttribute(128, "Icon", (object)fontawesome.Teilnahmebescheinigung);
            builder.AddAttribute(129, "ChildContent", (RenderFragment)(content => content.AddContent(130, "Teilnahmebescheinigung")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Finanzamtsbescheinigung
        if (CampusTeilnehmer.CurrentKurs?.IsVertragspartner ?? false)
        {
            // Appears only when the current course is a Vertragspartner; a missing course hides
            // it.
            builder.OpenElement(131, "fieldset");
            builder.AddAttribute(132, "class", "k-form-fieldset");
            builder.AddMarkupContent(134, "<legend class=\"k-form-legend\">Finanzamtsbescheinigung</legend>");
            builder.OpenElement(135, "div");

            // Each entry in Jahre carries the same year as Key and Value, so the label and the
            // bound int? value match. AdaptiveMode.None keeps the normal popup on small screens.
            builder.OpenComponent<TelerikDropDownList<KeyValuePair<int, int>, int?>>(137);
            builder.AddAttribute(138, "Data", Jahre);
            builder.AddAttribute(139, "ValueField", "Value");
            builder.AddAttribute(140, "TextField", "Key");
            builder.AddAttribute(141, "DefaultText", "Jahr");
            builder.AddAttribute(142, "Width", "150px");
            builder.AddAttribute(143, "AdaptiveMode", AdaptiveMode.None);
            builder.AddAttribute(144, "Class", isSmallDown ? "mb-2" : "");
            builder.AddAttribute(145, "Value", SelectedYear);
            builder.AddAttribute(146, "ValueChanged", EventCallback.Factory.Create<int?>(this, year => SelectedYear = year));
            builder.AddAttribute(147, "ValueExpression", (Expression<Func<int?>>)(() => SelectedYear));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(149);
            // The button stays disabled until a year is chosen, for the same reason as the
            // semester buttons.
            builder.AddAttribute(150, "Enabled", SelectedYear.HasValue);
            builder.AddAttribute(151, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowFinanzamtsbescheinigung(SelectedYear.GetValueOrDefault())));
            builder.AddAttribute(152, "Icon", (object)fontawesome.Finanzamtsbescheinigung);
            builder.AddAttribute(153, "ChildContent", (RenderFragment)(content => content.AddContent(154, "Finanzamtsbescheinigung")));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        // Closes the form div opened at sequence 34 and the container div opened at 25.
        builder.CloseElement();
        builder.CloseElement();
    }

    #endregion

    #region Members

    /// <summary>
    /// Letzter Startpunkt für ein Semester
    /// </summary>
    private DateTime vertragsBeginn => CampusTeilnehmer.CurrentKurs?.BetreungszeitraumStart ?? DateTime.MaxValue;

    /// <summary>
    /// Ende Semester
    /// </summary>
    private DateTime vertragsEnde => CampusTeilnehmer.CurrentKurs?.BetreungszeitraumEnde ?? DateTime.MaxValue;

    /// <summary>
    /// Seite Lädt und ist nicht bedienbar
    /// </summary>
    private bool isLoading { get; set; }

    /// <summary>
    /// Flag, ob bei der Teilnehmerausbildung der Studenbaustein für die Studienausweise angezeigt werden soll
    /// </summary>
    private bool showStudienausweis => AppSettings?.Plattform == "DORBEDEX";

    /// <summary>
    /// Flag, ob bei der Teilnehmerausbildung der Baustein für die Teilnahmebescheinigung mit Leistungsnachweis angezeigt werden soll
    /// </summary>
    private bool showTeilehmerbescheinigungLeistung => AppSettings?.Plattform == "IST" && !isHochschule && (CampusTeilnehmer?.CurrentKurs?.BereichId != 9);

    /// <summary>
    /// Flag, ob bei der Teilnehmerausbildung die Leistungsübersicht angezeigt werden soll
    /// </summary>
    private bool showLeistungsübersicht => isHochschule;

    /// <summary>
    /// Flag, ob bei der Teilnehmerausbildung der Immatrikulationsbescheinigung angezeigt werden soll
    /// </summary>
    private bool showImmatrikulationsbescheinigung
    {
        // Returns true only when the participant is a Hochschule participant, the current course
        // uses Hochschulstatistik, and the campus role is Teilnehmer. A null participant or course
        // at any step yields false.
        get
        {
            if (isHochschule)
            {
                if (CampusTeilnehmer?.CurrentKurs?.UseHochschulstatistik ?? false)
                {
                    return campusRolle == Core.Enums.CampusRolle.Teilnehmer;
                }
            }
            return false;
        }
    }

    #region PDF Viewer

    /// <summary>
    /// Status, of PDF Viewer Window Shown or Not
    /// </summary>
    private bool ShowWindowBescheinigung { get; set; }

    /// <summary>
    /// Byte Array des geladene Dokuments
    /// </summary>
    private byte[] pdfViewerFileData { get; set; }

    /// <summary>
    /// Zoom Level des PDF Viewers
    /// </summary>
    private decimal pdfZoomLevel { get; set; } = 1.25M;

    /// <summary>
    /// Ausgewähles Finanzamt Jahr
    /// </summary>
    private int? SelectedYear { get; set; }

    /// <summary>
    /// Ausgewähltes Semester
    /// </summary>
    private DateTime? SelectedSemester { get; set; }

    #endregion

    /// <summary>
    /// Flag, ob das Devicefenster kleiner als 768px ist
    /// </summary>
    private bool isSmallDown { get; set; }

    /// <summary>
    /// Flag, ob das Devicefenster größer als 768px ist
    /// </summary>
    private bool IsLargeUp { get; set; }

    /// <summary>
    /// Informationen zur Hauptadresse des Teilnehmers
    /// </summary>
    private ViewModels.KontaktAdresseViewModel hauptAdresse { get; set; }

    #endregion

    #region Services

    /// <summary>
    /// DMS Dienst
    /// </summary>
    [Inject]
    private HttpClients.A1DMSWebApi.DMSHttpClient dmsHttpClient { get; set; }

    #endregion

    /// <summary>
    /// Liste an Jahren für das Finanzamt
    /// </summary>
    private List<KeyValuePair<int, int>> Jahre { get; set; } = new();

    /// <summary>
    /// Liste an Semestern für die Immatrikulationsbescheinigung
    /// </summary>
    private List<SemesterItem> semesterList { get; set; } = new();

    /// <summary>
    /// Inhalt des Ladedialogs
    /// </summary>
    private string loaderText { get; set; } = "Lade Daten";

    #region Comunication Stuff

    /// <summary>
    /// OnInitializedAsync
    /// </summary>
    /// <returns></returns>
    protected async override Task OnInitializedAsync()
    {
        // Counts down from the current year to the contract start year, inclusive, so the newest
        // year comes first. Example: start 2021, today in 2024 gives 2024, 2023, 2022, 2021.
        // Without a current course, vertragsBeginn is DateTime.MaxValue, whose year 9999 stops the
        // loop at once and leaves the list empty.
        int year = DateTime.Today.Year;
        Jahre = new List<KeyValuePair<int, int>>();
        while (vertragsBeginn.Year <= year)
        {
            Jahre.Add(new KeyValuePair<int, int>(year, year));
            year--;
        }

        // Walks from the contract start in six-month steps and adds one entry per step. Each step
        // goes to the term it falls in: summer term April to September, winter term October to
        // March.
        // Example: a start on 2023-10-01 yields WS2023/2024, then SS2024 from the April 2024 step.
        DateTime tmpDate = vertragsBeginn;
        semesterList = new List<SemesterItem>();
        // The bound lets steps up to 70 days in the future through, so an upcoming term can be
        // chosen early. Example: today 2024-08-01 and a step on 2024-10-01, which is before
        // 2024-10-10, adds WS2024/2025. With a MaxValue start the loop never runs.
        while (tmpDate < DateTime.Today.AddDays(70))
        {
            // Steps at or after the contract end add nothing, but the loop keeps going until the
            // date bound is reached. Without a current course the end is MaxValue, so no step is
            // cut off.
            if (tmpDate < vertragsEnde)
            {
                if (tmpDate.Month >= 4 && tmpDate.Month <= 9)
                {
                    // Datum is always April 1 of the term year, whatever day the step falls on.
                    // This date is the dropdown value and later the key used to find the item
                    // again.
                    semesterList.Add(new SemesterItem() { Semester = $"SS{tmpDate.Year}", Datum = new DateTime(tmpDate.Year, 4, 1) });
                }
                else
                {
                    // January to March belong to the winter term that started the year before.
                    // Example: 2024-02-15 gives wsYear 2023, which yields WS2023/2024 with Datum
                    // 2023-10-01.
                    int wsYear = tmpDate.Month >= 10 ? tmpDate.Year : tmpDate.Year - 1;
                    semesterList.Add(new SemesterItem() { Semester = $"WS{wsYear}/{wsYear + 1}", Datum = new DateTime(wsYear, 10, 1) });
                }
            }
            // Adding six months keeps the day of the month, so the steps alternate between a
            // summer and a winter term.
            tmpDate = tmpDate.AddMonths(6);
        }

        // No explicit StateHasChanged is needed here: Blazor renders once OnInitializedAsync
        // yields at the await below, so the loader is visible while the address loads.
        isLoading = true;
        // Item1 is the HTTP response and Item2 the address model. On failure hauptAdresse stays
        // null, and the DMS requests later send AID -1 instead.
        var result = await teilnehmerService.GetTeilnehmerHauptAdresse(baseTeilnehmer);
        if (result.Item1.IsSuccessStatusCode)
        {
            hauptAdresse = result.Item2;
        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }
        isLoading = false;
    }

    /// <summary>
    /// Leistungsübersicht holen
    /// </summary>
    /// <returns></returns>
    private async Task ShowLeistungsuebersicht(bool english)
    {
        // The flag and the text are set first, and the render is forced before the request is
        // awaited, so the overlay shows during the download rather than only after it.
        isLoading = true;
        loaderText = "Lade Leistungsübersicht...";
        await InvokeAsync(StateHasChanged);

        (HttpResponseMessage responseMessage, byte[] bytes) = await teilnehmerService.GetLeistungsuebersichtBytes(baseTeilnehmer, english);

        if (responseMessage.IsSuccessStatusCode)
        {
            // In the web environment the bytes go to the modal viewer; otherwise documentService
            // receives them under a display name. That name is "Transcript of Records" for English
            // and "Leistungsübersicht" for German.
            if (documentService.IsWebEnvironment())
            {
                pdfViewerFileData = bytes;
                ShowWindowBescheinigung = true;
            }
            else
            {
                await documentService.ShowBescheinigung(bytes, english ? "Transcript of Records" : "Leistungsübersicht");
            }
        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }

        // Runs after both the success path and the error alert, so the overlay is always removed
        // and the page re-rendered.
        isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Immatrikulationsbescheinigung holen
    /// </summary>
    /// <returns></returns>
    private async Task OnImmatrikulationClickedHandler(DateTime semester, bool english)
    {
        isLoading = true;
        loaderText = "Lade Immatrikulationsbescheinigung...";
        await InvokeAsync(StateHasChanged);

        // The request pairs the participant's KursKey and Studid with the selected term start date
        // and the language flag.
        ViewModels.Immatrikulation.ImmatrikulationInfoViewModel model = new ViewModels.Immatrikulation.ImmatrikulationInfoViewModel()
        {
            KURSKEY = CampusTeilnehmer.KursKey,
            STUDID = CampusTeilnehmer.Studid,
            Semester = semester,
            IsEnglisch = english,

        };

        (HttpResponseMessage responseMessage, byte[] bytes) = await teilnehmerService.GetImmatrikulationbescheinigungBytes(model);

        if (responseMessage.IsSuccessStatusCode)
        {
            if (documentService.IsWebEnvironment())
            {
                pdfViewerFileData = bytes;
                ShowWindowBescheinigung = true;
            }
            else
            {
                // The term label is found again by matching Datum to the date that was passed in.
                // ToString turns "/" into "_", and a missing item concatenates as empty text.
                // Example: WS2023/2024 in English gives
                // Immatrikulationsbescheinigung_WS2023_2024_en.
                SemesterItem item = semesterList.FirstOrDefault(x => x.Datum == semester);
                string filename = model.IsEnglisch ? "Immatrikulationsbescheinigung_" + item + "_en" : "Immatrikulationsbescheinigung_" + item;
                await documentService.ShowBescheinigung(bytes, filename);
            }
        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }

        isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Zeigt eine Teilnahmebescheinigung an
    /// </summary>
    /// <returns></returns>
    private async Task ShowTeilnehmerbescheinigung(bool showLeistung)
    {
        isLoading = true;
        loaderText = "Lade Teilnahmebescheinigung...";
        await InvokeAsync(StateHasChanged);

        (HttpResponseMessage response, byte[] bytes) = await dmsHttpClient.GetTeilnahmebescheininung(CampusTeilnehmer.Studid, CampusTeilnehmer.KursKey, hauptAdresse?.AID ?? -1, showLeistung);

        // A 204 response counts as successful, so it is excluded explicitly together with null
        // bytes. Both cases end in the alert, which shows the response's ReasonPhrase. If the
        // address never loaded, the AID sent is -1.
        if (response.IsSuccessStatusCode && response.StatusCode != System.Net.HttpStatusCode.NoContent && bytes != null)
        {
            if (documentService.IsWebEnvironment())
            {
                pdfViewerFileData = bytes;
                ShowWindowBescheinigung = true;
            }
            else
            {
                await documentService.ShowBescheinigung(bytes, "Teilnahmebescheinigung");
            }
        }
        else
        {
            await Dialogs.AlertAsync($"Fehlermeldung: {response.ReasonPhrase}. Bitte wende Dich an Deinen Studienbetreuer.", "Fehler");
        }

        isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Zeigt die Finanzamtsbescheinigung aus den Dokmenten an
    /// </summary>
    /// <param name="Jahr">Gewählte Jahr</param>
    /// <returns></returns>
    private async Task ShowFinanzamtsbescheinigung(int Jahr)
    {
        isLoading = true;
        loaderText = "Lade Finanzamtsbescheinigung...";
        await InvokeAsync(StateHasChanged);

        (HttpResponseMessage response, byte[] bytes) = await dmsHttpClient.GetFinanzamtsbescheininung(CampusTeilnehmer.Studid, CampusTeilnehmer.KursKey, hauptAdresse?.AID ?? -1, Jahr);

        // Success here needs only a success status and non-null bytes; the year is passed to the
        // DMS and also becomes part of the file name, for example Finanzamtsbescheinigung_2023.
        if (response.IsSuccessStatusCode && bytes != null)
        {
            if (documentService.IsWebEnvironment())
            {
                pdfViewerFileData = bytes;
                ShowWindowBescheinigung = true;
            }
            else
            {
                await documentService.ShowBescheinigung(bytes, $"Finanzamtsbescheinigung_{Jahr}");
            }
        }
        else
        {
            await Dialogs.AlertAsync($"Fehlermeldung: {response.ReasonPhrase}. Bitte wende Dich an Deinen Studienbetreuer.", "Fehler");
        }

        isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Zeigt den Studierendenausweis an
    /// </summary>
    /// <returns></returns>
    private async Task ShowStudierendenAusweis()
    {
        // Small screens get 1.25 and all others 2.5. The value is set before loading starts and
        // remains in effect for any document opened afterwards.
        pdfZoomLevel = isSmallDown ? 1.25M : 2.5M;
        isLoading = true;
        loaderText = "Lade Studienausweis...";
        await InvokeAsync(StateHasChanged);

        (HttpResponseMessage response, byte[] bytes) = await teilnehmerService.GetStudierendenAusweisBytes(new ViewModels.Studienverlauf.StudienverlaufInfoViewModel() { STUDID = CampusTeilnehmer.Studid, KURSKEY = CampusTeilnehmer.KursKey });

        // Both the Studierendenausweis and the Studienausweis buttons end here, and both are saved
        // under the name "Studienausweis" outside the web environment.
        if (response.IsSuccessStatusCode)
        {
            if (documentService.IsWebEnvironment())
            {
                pdfViewerFileData = bytes;
                ShowWindowBescheinigung = true;
            }
            else
            {
                await documentService.ShowBescheinigung(bytes, "Studienausweis");
            }
        }
        else
        {
            await Dialogs.AlertAsync($"Fehlermeldung: {response.ReasonPhrase}. Bitte wende Dich an Deinen Studienbetreuer.", "Fehler");
        }

        isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Holds one dropdown entry: the visible term label and the April 1 or October 1 start date.
    /// The dropdown refers to Datum and Semester by name as strings, so renaming either property
    /// breaks that binding without a compile error.
    /// </summary>
    public class SemesterItem
    {
        public string Semester { get; set; }
        public DateTime Datum { get; set; }

        public override string ToString()
        {
            // OnImmatrikulationClickedHandler uses this text in the file name. A null Semester
            // yields an empty string instead of throwing.
            return Semester?.Replace("/", "_") ?? string.Empty;
        }
    }

    #endregion
}
