/*
 * Shows a participant's uploaded files for one assignment and a read-only list of the corrector's
 * files. When submission is open, it also shows an upload control, confirmation checkboxes and a
 * submit button. OnInitializedAsync loads the label texts and the uploads, splits the uploads by
 * UploadTyp into two lists, and sets showKorrektorUploads and isEditable, which the render methods
 * then read. BuildRenderTree nests BuildUploadContent, which passes the column builders to the
 * grids. The upload-success and delete handlers change teilnehmerUploads and re-render, which
 * re-evaluates UploadEnabled and the submit button's Enabled condition; the submission itself is
 * left to the OnArbeitEingereicht callback.
 */
using System.Linq.Expressions;
using System.Net.Http.Json;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Texte;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public class MultiUpload : TeilnehmerComponentBaseClass
{
    [Parameter, EditorRequired]
    public TeilnehmerLeistung TeilnehmerLeistung { get; set; } = default!;

    /// <summary>
    /// Invoked only by the "Abgeben" button, which is enabled once the required checkboxes are
    /// ticked and at least one participant upload exists. The component itself sends nothing on
    /// submit.
    /// </summary>
    [Parameter, EditorRequired]
    public EventCallback OnArbeitEingereicht { get; set; } = default!;

    /// <summary>
    /// When set, uploads are loaded for this attempt instead of by ModulLzDetailId, and isEditable
    /// stays false, so an attempt is always shown read-only.
    /// </summary>
    [Parameter] public int? VersuchId { get; set; }
    /// <summary>
    /// When true, the declaration checkbox is not rendered and no longer counts toward enabling the
    /// submit button.
    /// </summary>
    [Parameter] public bool HideEigenstaendigkeitserklaerung { get; set; }

    /// <summary>
    /// Captured in BuildUploadContent so OnFileUploadSuccess can call Rebind after adding a row; it
    /// stays null while the skeleton is shown instead of the grid.
    /// </summary>
    private TelerikGrid<TeilnehmerUploadViewModel>? Grid { get; set; }

    /// <summary>
    /// Holds the uploads with UploadTyp 1. Its count drives UploadEnabled and the submit button, so
    /// every add or delete must update it.
    /// </summary>
    private List<TeilnehmerUploadViewModel> teilnehmerUploads { get; set; } = [];
    /// <summary>
    /// Holds the uploads with UploadTyp 2. It is filled only in OnInitializedAsync and shown only
    /// when showKorrektorUploads is true and the list is non-empty.
    /// </summary>
    private List<TeilnehmerUploadViewModel> korrektorUploads { get; set; } = [];
    [Inject] private IJSRuntime JsRuntime { get; set; } = default!;

    /// <summary>
    /// Both flags are recomputed in OnInitializedAsync, and only when the upload-loading branch
    /// runs; otherwise they keep these false defaults, so no corrector grid and no upload controls
    /// appear.
    /// </summary>
    private bool showKorrektorUploads = false;
    private bool isEditable = false;

    /// <summary>
    /// Maps TextKey to text for the checkbox labels; lookups fall back to an empty string, so a
    /// missing text yields an empty label rather than an error.
    /// </summary>
    Dictionary<string, string> A1TexteDictionary { get; set; } = new();

    /// <summary>
    /// This is recomputed on every access. DORBEDEX ignores the assignment type, and the same list
    /// feeds both the upload control and the displayed hint.
    /// </summary>
    private List<string> AllowedExtensions
    {
        get
        {
            List<string> allowedExtensions;
            if (AppSettings?.Plattform == "DORBEDEX")
            {
                allowedExtensions = [".docx", ".pptx", ".pdf"];
            }
            else
            {
                switch (TeilnehmerLeistung?.LernzielForm)
                {
                    case Lernzielform.Abschlussarbeit:
                        allowedExtensions =
                        [
                            ".doc", ".docx", ".xls",
                            ".xlsx", ".ppt", ".pptx",
                            ".txt", ".rtf", ".pdf",
                            ".jpg", ".jpeg", ".png",
                            ".odt", ".ods", ".odp",
                            ".spss", ".sav", ".mp3",
                            ".m4a", ".bin"
                        ];
                        break;
                    case Lernzielform.Fachvortrag:
                        allowedExtensions =
                        [
                            ".doc", ".docx", ".pdf",
                            ".jpg", ".jpeg", ".png",
                            ".pages"
                        ];
                        break;
                    case Lernzielform.Seminararbeit:
                        allowedExtensions =
                        [
                            ".doc", ".docx", ".pdf", ".odt"
                        ];
                        break;
                    default:
                        allowedExtensions =
                        [
                            ".doc", ".docx", ".xls",
                            ".xlsx", ".ppt", ".pptx",
                            ".txt", ".rtf", ".pdf",
                            ".jpg", ".jpeg", ".png",
                            ".odt", ".ods", ".odp"
                        ];
                        break;
                }
            }

            return allowedExtensions;
        }
    }

    private bool UploadEnabled
    {
        get
        {
            // With "IST" and a Seminararbeit only one file is allowed: the control is enabled at
            // count 0 and disabled after the first upload, until that file is deleted.
            if (TeilnehmerLeistung?.LernzielForm == Lernzielform.Seminararbeit &&
                AppSettings?.Plattform == "IST")
            {
                return teilnehmerUploads.Count == 0;
            }
            else if (AppSettings?.Plattform == "DORBEDEX")
            {
                // DORBEDEX allows at most three participant files. With a count of 3 the upload
                // control is disabled.
                return teilnehmerUploads.Count < 3;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// The size limit is in bytes. It is 20 * 1024 * 1024 = 20,971,520 on DORBEDEX and 52,428,800
    /// elsewhere.
    /// </summary>
    private int MaxFileSize
    {
        get
        {
            if (AppSettings?.Plattform == "DORBEDEX")
            {
                return 20 * 1024 * 1024;
            }

            return 50 * 1024 * 1024;
        }
    }

    /// <summary>
    /// Only Herausforderung and Bericht need the extra data-check checkbox; for them the submit
    /// button stays disabled until it is ticked.
    /// </summary>
    private bool showCheckboxUeberpruefungDaten => TeilnehmerLeistung?.LernzielForm == Lernzielform.Herausforderung ||
                                                   TeilnehmerLeistung?.LernzielForm == Lernzielform.Bericht;

    /// <summary>
    /// Bound two-way through ValueChanged in BuildUploadContent and never reset by the component,
    /// so the tick survives re-renders.
    /// </summary>
    private bool checkUeberpruefungDaten { get; set; } = false;

    private bool eigenstaendigkeitsErklaerung { get; set; } = false;

    /// <summary>
    /// Set only while a delete is running; it swaps the participant grid for a skeleton and blocks
    /// a second delete from starting.
    /// </summary>
    private bool multiUploadLoading { get; set; } = false;

    /// <summary>
    /// Expression-bodied, so each access builds a new list. These keys are fetched once in
    /// OnInitializedAsync and looked up by the label code.
    /// </summary>
    private static List<string> A1TexteKeysRequired =>
    [
        "TeilnehmerCampus_Leistungen_MultiUpload_Eigenstaendigkeitserklaerung", // Allgemeine Eigenständigkeitserklärung
        "TeilnehmerCampus_Leistungen_MultiUpload_EigenstaendigkeitserklaerungAbschlussarbeit", // Eigenständigkeitserklärung für Abschlussarbeit
        "TeilnehmerCampus_Leistungen_MultiUpload_ValiderungDateien" // Dateien Validieren Häkchenbox für Herausforderung_Bericht
    ];

    /// <summary>
    /// Sequence numbers across these builder methods are fixed literals per source position, which
    /// Blazor's diffing relies on; keep them constant when editing and do not compute them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-form telerik-blazor k-form-md position-relative h-100");
        builder.OpenComponent<TelerikStackLayout>(2);
        builder.AddComponentParameter(3, "Orientation", StackLayoutOrientation.Vertical);
        builder.AddComponentParameter(4, "Spacing", "20px");
        // Passing the method group as a RenderFragment means the stack layout re-runs
        // BuildUploadContent on every render, so all flags and lists are re-read each time.
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildUploadContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildUploadContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(6, "fieldset");
        builder.AddAttribute(7, "class", "k-form-fieldset");
        builder.AddMarkupContent(8, "<legend class=\"k-form-legend\">Meine Uploads:</legend>");
        // While a delete is running a two-row skeleton replaces the grid, so the row being deleted
        // cannot be clicked again.
        if (!multiUploadLoading)
        {
            builder.OpenComponent<TelerikGrid<TeilnehmerUploadViewModel>>(9);
            builder.AddComponentParameter(10, "Data", teilnehmerUploads);
            builder.AddComponentParameter(11, "Sortable", true);
            builder.AddComponentParameter(12, "GridColumns", (RenderFragment)BuildTeilnehmerUploadColumns);
            // The reference capture has to come after all parameters of the component frame,
            // because Blazor accepts parameters only directly after OpenComponent.
            builder.AddComponentReferenceCapture(44, value => Grid = (TelerikGrid<TeilnehmerUploadViewModel>)value);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<GridSkeleton>(45);
            builder.AddComponentParameter(46, "RowsCount", 2);
            builder.CloseComponent();
        }

        builder.CloseElement();

        // Both conditions are needed: a corrected attempt with no corrector files shows no empty
        // section.
        if (showKorrektorUploads && korrektorUploads.Count > 0)
        {
            builder.OpenElement(47, "fieldset");
            builder.AddAttribute(48, "class", "k-form-fieldset");
            builder.AddMarkupContent(49, "<legend class=\"k-form-legend\">Uploads des Korrektors:</legend>");
            builder.OpenComponent<TelerikGrid<TeilnehmerUploadViewModel>>(50);
            builder.AddComponentParameter(51, "Data", korrektorUploads);
            builder.AddComponentParameter(52, "GridColumns", (RenderFragment)BuildKorrektorUploadColumns);
            builder.CloseComponent();
            builder.CloseElement();
        }

        if (isEditable)
        {
            // Each render passes UploadEnabled, MaxFileSize and AllowedExtensions anew, so adding
            // or deleting a file enables or disables the control at once.
            builder.OpenComponent<TelerikUpload>(70);
            builder.AddComponentParameter(71, "Multiple", false);
            builder.AddComponentParameter(72, "Enabled", UploadEnabled);
            builder.AddComponentParameter(73, "SaveUrl", UploadSaveUrl);
            builder.AddComponentParameter(74, "SaveField", "file");
            builder.AddComponentParameter(75, "OnSuccess",
                EventCallback.Factory.Create<UploadSuccessEventArgs>(this, OnFileUploadSuccess));
            // The cast is needed because the parameter is a nullable long and a boxed int cannot
            // be assigned to it; the bool?, int? and enum casts elsewhere have the same reason.
            builder.AddComponentParameter(76, "MaxFileSize", (long?)MaxFileSize);
            builder.AddComponentParameter(77, "AllowedExtensions", AllowedExtensions);
            builder.CloseComponent();

            builder.OpenElement(78, "fieldset");
            builder.AddAttribute(79, "class", "k-form-fieldset");
            builder.AddMarkupContent(80,
                "<legend class=\"k-form-legend\">Upload-Informationen:</legend>Folgende Dateitypen dürfen hochgeladen werden:\r\n                ");
            // Because this uses the same AllowedExtensions as the control, the hint and the actual
            // filter cannot drift apart.
            builder.AddContent(81, string.Join(',', AllowedExtensions));
            builder.AddMarkupContent(82, "\r\n                <br>\r\n                Das Limit für den Upload beträgt ");
            // Converts bytes to megabytes for the hint: 52,428,800 / 1024 / 1024 = 50 gives "50
            // MB", and 20,971,520 gives "20 MB".
            builder.AddContent(83, Math.Round(MaxFileSize / 1024f / 1024f));
            builder.AddMarkupContent(84, " MB.\r\n            ");
            builder.CloseElement();

            if (showCheckboxUeberpruefungDaten)
            {
                builder.OpenElement(85, "div");
                builder.AddAttribute(86, "class", "d-flex gap-2 align-items-baseline");
                builder.OpenComponent<TelerikCheckBox<bool>>(87);
                builder.AddComponentParameter(88, "Id", "cbCheckUeberpruefungDaten");
                builder.AddComponentParameter(89, "Value", checkUeberpruefungDaten);
                builder.AddComponentParameter(90, "ValueChanged",
                    EventCallback.Factory.Create<bool>(this, value => checkUeberpruefungDaten = value));
                builder.AddComponentParameter(91, "ValueExpression",
                    (Expression<Func<bool>>)(() => checkUeberpruefungDaten));
                builder.CloseComponent();
                builder.OpenElement(93, "label");
                builder.AddAttribute(94, "for", "cbCheckUeberpruefungDaten");
                // The text is cast to MarkupString, so any HTML in it is rendered as markup rather
                // than shown as plain text.
                builder.AddContent(95,
                    (MarkupString)A1TexteDictionary.GetValueOrDefault(
                        "TeilnehmerCampus_Leistungen_MultiUpload_ValiderungDateien", ""));
                builder.CloseElement();
                builder.AddMarkupContent(96, "<br>");
                builder.CloseElement();
            }

            if (!HideEigenstaendigkeitserklaerung)
            {
                builder.OpenElement(97, "div");
                builder.AddAttribute(98, "class", "d-flex gap-2 justifyalign-items-baseline");
                builder.OpenComponent<TelerikCheckBox<bool>>(99);
                builder.AddComponentParameter(100, "Id", "cbEigenstaendingkeitsErklaerung");
                builder.AddComponentParameter(101, "Value", eigenstaendigkeitsErklaerung);
                builder.AddComponentParameter(102, "ValueChanged",
                    EventCallback.Factory.Create<bool>(this, value => eigenstaendigkeitsErklaerung = value));
                builder.AddComponentParameter(103, "ValueExpression",
                    (Expression<Func<bool>>)(() => eigenstaendigkeitsErklaerung));
                builder.CloseComponent();
                builder.OpenElement(105, "label");
                builder.AddAttribute(106, "for", "cbEigenstaendingkeitsErklaerung");
                // Abschlussarbeit gets its own declaration text; every other form uses the general
                // one.
                var textKey = TeilnehmerLeistung?.LernzielForm == Lernzielform.Abschlussarbeit
                    ? "TeilnehmerCampus_Leistungen_MultiUpload_EigenstaendigkeitserklaerungAbschlussarbeit"
                    : "TeilnehmerCampus_Leistungen_MultiUpload_Eigenstaendigkeitserklaerung";
                builder.AddContent(107, (MarkupString)A1TexteDictionary.GetValueOrDefault(textKey, ""));
                builder.CloseElement();
                builder.AddMarkupContent(108, "<br>");
                builder.CloseElement();
            }

            builder.OpenComponent<TelerikButton>(109);
            // All three parts must hold. For example, a Bericht with the declaration ticked and
            // two files stays disabled until the data-check box is ticked, and a Seminararbeit
            // with both boxes ticked but no file stays disabled.
            builder.AddComponentParameter(110, "Enabled",
                (!showCheckboxUeberpruefungDaten || checkUeberpruefungDaten) &&
                (eigenstaendigkeitsErklaerung || HideEigenstaendigkeitserklaerung) &&
                teilnehmerUploads.Any());
            builder.AddComponentParameter(111, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => OnArbeitEingereicht.InvokeAsync()));
            builder.AddComponentParameter(112, "ChildContent",
                (RenderFragment)(content => content.AddContent(113, "Abgeben")));
            builder.CloseComponent();
        }
    }

    private void BuildTeilnehmerUploadColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumn>(13);
        builder.AddComponentParameter(14, "Field", "FileName");
        builder.AddComponentParameter(15, "Title", "Dateiname");
        // The grid hands the row over as object, so the pattern match both casts it and skips
        // rendering for anything that is not an upload.
        builder.AddComponentParameter(16, "Template", (RenderFragment<object>)(context => template =>
        {
            if (context is TeilnehmerUploadViewModel upload)
            {
                template.OpenElement(17, "div");
                template.AddAttribute(18, "role", "button");
                template.AddAttribute(19, "class", "k-text-primary");
                // The whole cell acts as the download trigger; role="button" marks the clickable
                // div as a button.
                template.AddAttribute(20, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDownloadDokument(upload)));
                template.OpenElement(21, "span");
                template.AddAttribute(22, "title", upload.FileName + " download");
                template.AddContent(23, $"{upload.FileName} [{upload.FileSizeInMb} MB]");
                template.CloseElement();
                template.OpenComponent<FontAwesomeIcon>(25);
                template.AddComponentParameter(26, "IconClass", fontawesome.Download);
                template.AddComponentParameter(27, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Large);
                template.AddComponentParameter(28, "MarginStart", (int?)1);
                template.CloseComponent();
                template.CloseElement();
            }
        }));
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(30);
        builder.AddComponentParameter(31, "Field", "UploadDate");
        builder.AddComponentParameter(32, "Title", "Upload-Datum");
        builder.AddComponentParameter(33, "Width", "140px");
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(35);
        builder.AddComponentParameter(36, "Field", "UploadId");
        builder.AddComponentParameter(37, "Title", "");
        // The delete column is hidden whenever editing is off, so read-only attempts and closed
        // submissions offer no delete button.
        builder.AddComponentParameter(38, "Visible", (bool?)isEditable);
        builder.AddComponentParameter(39, "Template", (RenderFragment<object>)(context => template =>
        {
            if (context is TeilnehmerUploadViewModel upload)
            {
                template.OpenComponent<TelerikButton>(40);
                template.AddComponentParameter(41, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDeleteDokumentHandler(upload)));
                template.AddComponentParameter(42, "Icon", fontawesome.X);
                template.AddComponentParameter(43, "Title", "Löschen");
                template.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private void BuildKorrektorUploadColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumn>(53);
        builder.AddComponentParameter(54, "Field", "UploadId");
        builder.AddComponentParameter(55, "Title", "");
        builder.AddComponentParameter(56, "Width", "80px");
        builder.AddComponentParameter(57, "TextAlign", (ColumnTextAlign?)ColumnTextAlign.Center);
        // Corrector rows only offer downloads; they have no delete column, because corrector files
        // are never editable here.
        builder.AddComponentParameter(58, "Template", (RenderFragment<object>)(context => template =>
        {
            if (context is TeilnehmerUploadViewModel upload)
            {
                template.OpenComponent<TelerikButton>(59);
                template.AddComponentParameter(60, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDownloadDokument(upload)));
                template.AddComponentParameter(61, "Icon", fontawesome.Download);
                template.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(63);
        builder.AddComponentParameter(64, "Field", "FileName");
        builder.AddComponentParameter(65, "Title", "Dateiname");
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(67);
        builder.AddComponentParameter(68, "Field", "FileSizeInMb");
        builder.AddComponentParameter(69, "Title", "Dateigröße (MB)");
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // The texts are fetched before the uploads. If the call fails or returns no list, the
        // dictionary stays empty and the labels render blank.
        var test = await texteService.GetTexteFromTextKeyListAsync(A1TexteKeysRequired);
        if (test is { Item1.IsSuccessStatusCode: true, Item2: not null })
        {
            // Null keys and texts become empty strings; a duplicate TextKey would make
            // ToDictionary throw.
            A1TexteDictionary = test.Item2.ToDictionary(t => t.TextKey ?? "", t => t.Text ?? "");
        }

        // Uploads are loaded only when the Leistung's UploadTyp is 2 and there is an id to load
        // by; VersuchId takes precedence over ModulLzDetailId.
        if (TeilnehmerLeistung?.UploadTyp == 2 && (VersuchId != null || TeilnehmerLeistung.ModulLzDetailId != null))
        {
            List<TeilnehmerUploadViewModel>? uploads = null;
            HttpResponseMessage result;
            if (VersuchId != null)
            {
                (result, uploads) =
                    await teilnehmerService.GetVersuchMultiUploads(baseTeilnehmer, VersuchId.Value);
            }
            else
            {
                (result, uploads) =
                    await teilnehmerService.GetMultiUploads(baseTeilnehmer, TeilnehmerLeistung.ModulLzDetailId!.Value);
            }

            if (result.IsSuccessStatusCode)
            {
                // The response is split by each upload's UploadTyp: 1 goes to the participant grid
                // and 2 goes to the corrector grid.
                teilnehmerUploads = uploads.Where(s => s.UploadTyp == 1).ToList();
                korrektorUploads = uploads.Where(s => s.UploadTyp == 2).ToList();
            }
            else
            {
                // On failure both lists keep their empty defaults, but the visibility and edit
                // flags below are still computed.
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }

            // Traced cases: LernzielformId 20 always shows corrector files; 5 with
            // AbgabeKorrigiert, or with a VersuchId, shows them; 12 and 19 never show them; 5 in
            // any other step without a VersuchId does not.
            showKorrektorUploads = false;
            if (TeilnehmerLeistung.LernzielformId != 20) //Fachvortrag
            {
                if (TeilnehmerLeistung.Arbeitsschritt == LzArbeitsschritt.AbgabeKorrigiert || VersuchId != null)
                {
                    if (TeilnehmerLeistung.LernzielformId != 12) //Seminararbeit
                    {
                        showKorrektorUploads = TeilnehmerLeistung.LernzielformId != 19; //kein Abschlussarbeit
                    }
                }
            }
            else
            {
                showKorrektorUploads = true;
            }

            // Editing needs both the AbgabeMoeglich step and no VersuchId. For example,
            // AbgabeMoeglich while viewing an attempt stays read-only.
            isEditable = false;
            if (TeilnehmerLeistung.Arbeitsschritt == LzArbeitsschritt.AbgabeMoeglich && VersuchId == null)
            {
                isEditable = true;
            }
        }
    }

    /// <summary>
    /// Multiple is false on the control, so each success event carries exactly one file, hence
    /// Files[0]. The save endpoint's response text is taken as the initial FilePath, before the
    /// record is registered with AddMultiUpload.
    /// </summary>
    private async Task OnFileUploadSuccess(UploadSuccessEventArgs args)
    {
        var upload = new TeilnehmerUploadViewModel
        {
            FileName = args.Files[0].Name,
            FilePath = args.Request.ResponseText,
            Studid = TeilnehmerLeistung?.Studid ?? 0,
            KursKey = TeilnehmerLeistung?.KursKey,
            StudiumLzId = TeilnehmerLeistung?.StudiumLzId,
            ModulLzDetailId = TeilnehmerLeistung?.ModulLzDetailId
        };
        var (result, newUpload) = await teilnehmerService.AddMultiUpload(upload);
        if (result.IsSuccessStatusCode)
        {
            // The server's values replace the local ones, so the grid shows the stored id, path,
            // size and date, and a later delete can use UploadId.
            upload.UploadId = newUpload.UploadId;
            upload.FilePath = newUpload.FilePath;
            upload.UploadTyp = newUpload.UploadTyp;
            upload.FileSize = newUpload.FileSize;
            upload.UploadDate = newUpload.UploadDate;
            upload.UploadFailed = false;

            // The list is mutated in place, so Rebind is called to make the grid pick up the new
            // row; the re-render below then updates UploadEnabled and the submit button.
            teilnehmerUploads.Add(upload);
            Grid?.Rebind();
        }
        else
        {
            upload.UploadFailed = true;
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }

        // The event can arrive outside the renderer's context, so the re-render is dispatched
        // through InvokeAsync.
        await InvokeAsync(StateHasChanged);
    }

    private async Task OnDeleteDokumentHandler(TeilnehmerUploadViewModel upload)
    {
        // The loading flag blocks a second delete while one is running, and rows without an
        // UploadId cannot be deleted.
        if (!multiUploadLoading)
        {
            if (upload.UploadId.HasValue)
            {
                // Rendering before the request swaps the grid for the skeleton while the delete
                // runs.
                multiUploadLoading = true;
                await InvokeAsync(StateHasChanged);

                var result = await teilnehmerService.DeleteMultiUpload(baseTeilnehmer, upload.UploadId.Value);
                if (result.IsSuccessStatusCode)
                {
                    // A new list is built rather than removing from the old one, so the grid
                    // receives a new Data reference on the next render.
                    teilnehmerUploads =
                    [
                        .. teilnehmerUploads.Where(s => s.UploadId != upload.UploadId.Value)
                    ];
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }

                // Runs after both success and failure, keeping only rows with UploadTyp 1; rows
                // added by OnFileUploadSuccess carry the server's UploadTyp, so a row without type
                // 1 would drop out here.
                teilnehmerUploads = teilnehmerUploads.Where(s => s.UploadTyp == 1).ToList();
                multiUploadLoading = false;
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    private async Task OnDownloadDokument(TeilnehmerUploadViewModel upload)
    {
        if (upload?.FilePath != null)
        {
            // In a web environment the browser opens FilePath in a new tab through window.open;
            // otherwise the file is downloaded here and passed to the document service.
            if (documentService.IsWebEnvironment())
            {
                await JsRuntime.InvokeVoidAsync("open", upload.FilePath, "_blank");
            }
            else
            {
                // Backslashes become slashes, doubled slashes collapse and leading slashes go. For
                // example, "\\docs\\a.pdf" becomes "/docs/a.pdf" and then "docs/a.pdf", which is
                // appended to BaseAddress.
                var path = teilnehmerService.BaseAddress +
                           upload.FilePath.Replace("\\", "/").Replace("//", "/").TrimStart('/');
                // The client is disposed when the method ends; GetByteArrayAsync throws on a
                // non-success status, and nothing here catches it.
                using var client = new HttpClient { BaseAddress = new Uri(teilnehmerService.BaseAddress) };

                var bytes = await client.GetByteArrayAsync(path);
                // The downloaded bytes are wrapped with the upload's name and size and marked as
                // present, so LoadDokumentExtern gets the content without fetching it again.
                var doku = new DokumenteViewModel
                {
                    Dateiname = upload.FileName,
                    Dateigroeße = (long)upload.FileSize,
                    DateiVorhanden = true,
                    PdfBytes = bytes
                };
                await documentService.LoadDokumentExtern(doku, false);
            }
        }
    }
}
