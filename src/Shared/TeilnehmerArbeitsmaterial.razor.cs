/*
 * Shows the participant's work materials in a paged, sortable, searchable grid and opens a chosen
 * document in a modal window. OnInitializedAsync loads the list through teilnehmerService while
 * isLoading is set, so BuildRenderTree shows a skeleton first and the grid afterwards. The grid
 * renders each title cell through RenderTitelTemplate. That method picks a file path for the row
 * and hands the action icons to RenderDokumentAktionen. Most open actions call OpenDokument. In
 * the web environment it refreshes the file details, loads PDF bytes and sets SelectedDokument and
 * ShowWindow, which makes the window render the matching viewer. Otherwise it passes the document
 * to documentService.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Media;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// Klasse für das Anzeigen von Arbeitsmaterialien für den Teilnehmer
    /// </summary>
    public partial class TeilnehmerArbeitsmaterial : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Used only by OpenDokument, to download the PDF bytes that the window's PdfViewer
        /// displays.
        /// </summary>
        [Inject]
        HttpClient client { get; set; }
        [Parameter]
        public EventCallback<int> OnArbeitsmaterialLoaded { get; set; }
        /// <summary>
        /// Document shown in the window, set by OpenDokument; it stays null until the first open,
        /// which is why the window fragments read it with null-conditional access.
        /// </summary>
        DokumenteViewModel SelectedDokument { get; set; }
        /// <summary>
        /// Bound two-way to the window's Visible parameter: OpenDokument sets it to true, and
        /// VisibleChanged writes back false when the user closes the window or clicks the overlay.
        /// </summary>
        bool ShowWindow { get; set; }
        
        bool isSmallDown { get; set; }
        /// <summary>
        /// Updated by the second media query; while true, the window offers only the Close action
        /// and no Maximize.
        /// </summary>
        bool isMediumDown { get; set; }
        /// <summary>
        /// True for the duration of OnInitializedAsync; while set, BuildRenderTree stops after the
        /// window and renders a skeleton in place of the grid.
        /// </summary>
        bool isLoading { get; set; }
        /// <summary>
        /// Fixed CSS class strings for the icons used in the action column; a single instance is
        /// kept in fontawesome.
        /// </summary>
        sealed record FontAwesomeIcons
        {
            public readonly string Datum = "fa-regular fa-calendar";
            public readonly string Pdf = "fa-regular fa-file-pdf";
            public readonly string Zip = "fa-regular fa-file-zipper";
            public readonly string Datei = "fa-regular fa-file";
            public readonly string WebBasedTraining = "fa-regular fa-laptop-mobile";
            public readonly string Videos = "fa-regular fa-film";
            public readonly string DokumentFehlt = "fa-regular fa-file-slash text-error";
            public readonly string Information = "fa-regular fa-circle-info";
            public readonly string Download = "fa-regular fa-download";
        }
        FontAwesomeIcons fontawesome = new();
        /// <summary>
        /// Grid data; it starts empty and is replaced only by a successful load, so a failed
        /// request leaves the grid with no rows.
        /// </summary>
        List<DokumenteViewModel> Arbeitsunterlagen { get; set; } = new();

        /// <summary>
        /// Hand-written render tree: every sequence number is a fixed literal so Blazor's diff can
        /// match frames between renders, and computing them at run time would break that matching.
        /// The order is media queries, then the window, then either the skeleton or the grid.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            // Each callback only stores the match result; because it is created with this as
            // receiver, invoking it also re-renders the component.
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isSmallDown = matches));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.OpenComponent<TelerikMediaQuery>(4);
            builder.AddComponentParameter(5, "Media", WindowBreakPoints.MediumDown);
            builder.AddComponentParameter(6, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isMediumDown = matches));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n\r\n");

            // The window is part of the tree on every render, even while loading; only its Visible
            // parameter changes, so its content appears whenever ShowWindow is true.
            builder.OpenComponent<TelerikWindow>(8);
            builder.AddComponentParameter(9, "MaxHeight", "100vH");
            builder.AddComponentParameter(10, "State", WindowState.Maximized);
            builder.AddComponentParameter(11, "Modal", true);
            builder.AddComponentParameter(12, "CloseOnOverlayClick", true);
            builder.AddComponentParameter(13, "Visible", ShowWindow);
            builder.AddComponentParameter(14, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ShowWindow = value));
            builder.AddAttribute(15, "WindowTitle", (RenderFragment)(title => {
                title.OpenElement(16, "div");
                title.AddAttribute(17, "class", "text-truncate");
                title.AddContent(18, SelectedDokument?.Titel);
                title.CloseElement();
            }));
            builder.AddAttribute(19, "WindowActions", (RenderFragment)(actions => {
                if (!isMediumDown) {
                    actions.OpenComponent<WindowAction>(20);
                    actions.AddComponentParameter(21, "Name", "Maximize");
                    actions.AddComponentParameter(22, "Title", "Maximieren");
                    actions.CloseComponent();
                }
                actions.OpenComponent<WindowAction>(23);
                actions.AddComponentParameter(24, "Name", "Close");
                actions.AddComponentParameter(25, "Title", "Schliessen");
                actions.CloseComponent();
            }));
            builder.AddAttribute(26, "WindowContent", (RenderFragment)(content => {
                content.OpenElement(27, "div");
                // Viewer choice, checked in this order: PdfViewer when DateiVorhanden, podcast for
                // DokumentenTyp 17, Lernblitz item, otherwise video. For example, a Lernblitz
                // document whose DateiVorhanden is true still gets the PdfViewer.
                if (SelectedDokument?.DateiVorhanden ?? false) {
                    content.OpenComponent<PdfViewer>(28);
                    content.AddComponentParameter(29, "FileData", SelectedDokument.PdfBytes);
                    content.CloseComponent();
                }
                else if (SelectedDokument?.DokumentenTyp == 17) {
                    content.OpenComponent<PodcastItem>(30);
                    content.AddComponentParameter(31, "Source", SelectedDokument.VirtualFilePathMP3);
                    content.CloseComponent();
                }
                else if (SelectedDokument?.Lernblitz ?? false) {
                    content.OpenComponent<LernblitzItem>(32);
                    content.AddComponentParameter(33, "Source", SelectedDokument.LernblitzKey);
                    content.CloseComponent();
                }
                else {
                    // This branch also runs while SelectedDokument is null, for example before any
                    // document was opened, and then passes null position and source; tracking is
                    // switched off here.
                    content.OpenComponent<VideoItem>(34);
                    content.AddComponentParameter(35, "DokumentPosition", SelectedDokument?.DokumentPosition);
                    content.AddComponentParameter(36, "Source", SelectedDokument?.VirtualFilePathMP4);
                    content.AddComponentParameter(37, "TrackingEnabled", false);
                    content.CloseComponent();
                }
                content.CloseElement();
            }));
            builder.CloseComponent();

            // The early return skips the grid; the render that follows the completion of
            // OnInitializedAsync sees isLoading false and builds the grid.
            if (isLoading) {
                builder.OpenComponent<GridSkeleton>(38);
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<TelerikGrid<DokumenteViewModel>>(39);
            builder.AddComponentParameter(40, "Data", Arbeitsunterlagen);
            builder.AddComponentParameter(41, "Pageable", true);
            builder.AddComponentParameter(42, "Sortable", true);
            builder.AddAttribute(43, "GridToolBarTemplate", (RenderFragment)(toolbar => {
                toolbar.OpenComponent<GridSearchBox>(44);
                // The search box applies its filter to the grid once 200 ms pass without further
                // typing.
                toolbar.AddComponentParameter(45, "DebounceDelay", 200);
                toolbar.AddComponentParameter(46, "Width", "300px");
                toolbar.AddComponentParameter(47, "Placeholder", "Arbeitsunterlage suchen");
                toolbar.CloseComponent();
            }));
            builder.AddAttribute(48, "GridColumns", (RenderFragment)(columns => {
                columns.OpenComponent<GridColumn>(49);
                columns.AddComponentParameter(50, "Field", "Titel");
                columns.AddComponentParameter(51, "Title", "Titel");
                // The grid hands each row to the template as object, and RenderTitelTemplate casts
                // it back.
                columns.AddAttribute(52, "Template", (RenderFragment<object>)(context => cell => RenderTitelTemplate(cell, context)));
                columns.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders one title cell: the vertical stack holds the action row on top and the wrapped
        /// title below; contexts that are not DokumenteViewModel render nothing.
        /// </summary>
        void RenderTitelTemplate(RenderTreeBuilder builder, object context) {
            if (context is not DokumenteViewModel dok)
                return;

            // Path priority is MP4, then MP3, then the plain file, else an empty string. For
            // example, a row with both an MP4 and a plain file gets VirtualFilePathMP4. This value
            // only feeds the download links.
            string filepath = dok.DateiVorhandenMP4 ? dok.VirtualFilePathMP4
                : dok.DateiVorhandenMP3 ? dok.VirtualFilePathMP3
                : dok.DateiVorhanden ? dok.VirtualFilePath
                : "";

            builder.OpenComponent<TelerikStackLayout>(53);
            builder.AddComponentParameter(54, "Orientation", StackLayoutOrientation.Vertical);
            builder.AddAttribute(55, "ChildContent", (RenderFragment)(stack => {
                stack.OpenElement(56, "div");
                stack.OpenComponent<TelerikStackLayout>(57);
                stack.AddComponentParameter(58, "Orientation", StackLayoutOrientation.Horizontal);
                stack.AddComponentParameter(59, "HorizontalAlign", StackLayoutHorizontalAlign.Center);
                stack.AddComponentParameter(60, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
                stack.AddComponentParameter(61, "Spacing", "6px");
                stack.AddAttribute(62, "ChildContent", (RenderFragment)(row => RenderDokumentAktionen(row, dok, filepath)));
                stack.CloseComponent();
                stack.CloseElement();
                stack.AddMarkupContent(131, "\r\n                            ");
                stack.OpenElement(132, "div");
                stack.AddAttribute(133, "class", "text-wrap");
                stack.AddContent(134, dok.Titel);
                stack.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Always writes the availability date first, then stops at the first matching case: a
        /// future date shows only an info icon; a row with no file of any kind shows a missing
        /// icon; a named file goes through the type 11 handling or an open button plus download
        /// link; anything else gets a video button plus download link.
        /// </summary>
        void RenderDokumentAktionen(RenderTreeBuilder builder, DokumenteViewModel dok, string filepath) {
            builder.OpenElement(63, "div");
            builder.OpenComponent<FontAwesomeIcon>(64);
            builder.AddComponentParameter(65, "IconClass", fontawesome.Datum);
            builder.AddComponentParameter(66, "MarginEnd", (int?)1);
            builder.AddComponentParameter(67, "Title", "Verfügbar ab");
            builder.CloseComponent();
            builder.AddContent(68, " ");
            builder.AddContent(69, dok.Von.ToShortDateString());
            builder.CloseElement();

            // Von is compared with today's date at midnight, so a document available from today
            // passes. One dated tomorrow shows only the info icon, with no way to open or download
            // it.
            if (dok.Von > DateTime.Today) {
                builder.OpenElement(70, "div");
                builder.OpenComponent<FontAwesomeIcon>(71);
                builder.AddComponentParameter(72, "IconClass", fontawesome.Information);
                builder.AddComponentParameter(73, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Lg);
                builder.AddComponentParameter(74, "Title", $"Die Datei steht ab dem {dok.Von} zur Verfügung");
                builder.CloseComponent();
                builder.CloseElement();
                return;
            }

            // Applies only when none of the three availability flags is set; the tooltip names the
            // expected file.
            if (!dok.DateiVorhanden && !dok.DateiVorhandenMP4 && !dok.DateiVorhandenMP3) {
                builder.OpenElement(75, "div");
                builder.OpenComponent<FontAwesomeIcon>(76);
                builder.AddComponentParameter(77, "IconClass", fontawesome.DokumentFehlt);
                builder.AddComponentParameter(78, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Lg);
                builder.AddComponentParameter(79, "Title", $"Die Datei \"{dok.Dateiname}\" ist aktuell nicht vorhanden");
                builder.CloseComponent();
                builder.CloseElement();
                return;
            }

            // The else branch covers media-only rows, and also rows whose DateiVorhanden is true
            // but whose Dateiname is null.
            if (dok.DateiVorhanden && dok.Dateiname != null) {
                // EndsWith is case-sensitive here, so a name ending in ".PDF" gets the generic
                // file icon.
                string icon = dok.Dateiname.EndsWith(".pdf") ? fontawesome.Pdf
                    : dok.Dateiname.EndsWith(".zip") ? fontawesome.Zip
                    : fontawesome.Datei;

                // DokumentenTyp 11 is rendered as web-based training in one of three ways; each
                // returns early, so these rows never get a download link.
                if (dok.DokumentenTyp == 11) {
                    // A Lernblitz row opens through OpenDokument, where the window picks the
                    // Lernblitz viewer unless DateiVorhanden is true.
                    if (dok.Lernblitz) {
                        builder.OpenElement(80, "div");
                        builder.AddAttribute(81, "role", "button");
                        builder.AddAttribute(82, "class", "k-text-primary");
                        builder.AddAttribute(83, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDokument(dok)));
                        builder.OpenElement(84, "i");
                        builder.AddAttribute(85, "class", fontawesome.WebBasedTraining + " me-2");
                        builder.AddAttribute(86, "title", dok.Titel);
                        builder.CloseElement();
                        builder.CloseElement();
                        return;
                    }

                    // In the web environment, Dateiname itself is the link target, opened in a new
                    // tab and resolved by the browser relative to the current page.
                    if (documentService.IsWebEnvironment()) {
                        builder.OpenElement(87, "a");
                        builder.AddAttribute(88, "href", dok.Dateiname);
                        builder.AddAttribute(89, "target", "_blank");
                        builder.AddAttribute(90, "title", dok.Titel);
                        builder.OpenElement(91, "i");
                        builder.AddAttribute(92, "class", fontawesome.WebBasedTraining + " me-2");
                        builder.AddAttribute(93, "title", dok.Titel);
                        builder.CloseElement();
                        builder.CloseElement();
                        return;
                    }

                    // Outside the web environment, BaseUrl must be set, because a null string
                    // makes the Uri constructor throw during rendering. A relative Dateiname
                    // replaces the last segment of BaseUrl unless BaseUrl ends with a slash.
                    var path = new Uri(new Uri(AppSettings?.BaseUrl), dok.Dateiname);
                    builder.OpenComponent<TelerikButton>(94);
                    builder.AddComponentParameter(95, "ThemeColor", "primary");
                    builder.AddComponentParameter(96, "FillMode", "link");
                    builder.AddComponentParameter(97, "Title", dok.Titel);
                    builder.AddComponentParameter(98, "Icon", fontawesome.WebBasedTraining);
                    // Opens the resolved address through documentService, passing false as its
                    // second argument.
                    builder.AddComponentParameter(99, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await documentService.OpenUri(path, false)));
                    builder.CloseComponent();
                    return;
                }

                // The button opens the document in the window through OpenDokument, using the icon
                // chosen from the file extension.
                builder.OpenElement(100, "div");
                builder.OpenComponent<TelerikButton>(101);
                builder.AddComponentParameter(102, "FillMode", "link");
                builder.AddComponentParameter(103, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDokument(dok)));
                builder.AddComponentParameter(104, "ThemeColor", "primary");
                builder.AddComponentParameter(105, "Title", dok.Titel);
                builder.AddComponentParameter(106, "Icon", icon);
                builder.AddComponentParameter(107, "Size", "lg");
                builder.CloseComponent();
                builder.CloseElement();

                // The download link exists only in the web environment and points at the filepath
                // chosen in RenderTitelTemplate. For a PDF row without MP4 or MP3, that is
                // VirtualFilePath.
                if (documentService.IsWebEnvironment()) {
                    builder.OpenElement(108, "div");
                    builder.AddAttribute(109, "class", "k-text-primary");
                    builder.OpenElement(110, "a");
                    builder.AddAttribute(111, "href", filepath);
                    builder.AddAttribute(112, "title", dok.Titel);
                    builder.AddAttribute(113, "download");
                    builder.OpenComponent<FontAwesomeIcon>(114);
                    builder.AddComponentParameter(115, "IconClass", fontawesome.Download);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            else {
                // Media rows open through OpenDokument too; the window then chooses between the
                // PDF, podcast, Lernblitz and video viewers by the rules above.
                builder.OpenElement(116, "div");
                builder.OpenComponent<TelerikButton>(117);
                builder.AddComponentParameter(118, "FillMode", "link");
                builder.AddComponentParameter(119, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDokument(dok)));
                builder.AddComponentParameter(120, "ThemeColor", "primary");
                builder.AddComponentParameter(121, "Title", dok.Titel);
                builder.AddComponentParameter(122, "Icon", fontawesome.Videos);
                builder.CloseComponent();
                builder.CloseElement();

                if (documentService.IsWebEnvironment()) {
                    builder.OpenElement(123, "div");
                    builder.AddAttribute(124, "class", "k-text-primary");
                    builder.OpenElement(125, "a");
                    builder.AddAttribute(126, "href", filepath);
                    builder.AddAttribute(127, "title", dok.Titel);
                    builder.AddAttribute(128, "download");
                    builder.OpenComponent<FontAwesomeIcon>(129);
                    builder.AddComponentParameter(130, "IconClass", fontawesome.Download);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
        }

        /// <summary>
        /// Loads the materials for baseTeilnehmer, which comes from the base class. On a
        /// non-success status it shows ServiceErrorMessage and keeps the empty list. isLoading is
        /// reset on both outcomes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;
            var (response, archiv) = await teilnehmerService.GetArbeitsunterlagen(baseTeilnehmer);
            if (response.IsSuccessStatusCode)
            {
                Arbeitsunterlagen = archiv;
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
            isLoading = false;
        }

        private void OnStateInitHandler(GridStateEventArgs<DokumenteViewModel> args) {
            GridState<DokumenteViewModel> st = new() {
                GroupDescriptors = new List<Telerik.DataSource.GroupDescriptor>()
                {
                    new() {
                        Member = "DokumentenTypName",
                        MemberType = typeof(string),
                        SortDirection = Telerik.DataSource.ListSortDirection.Ascending
                    }
                }
            };

            args.GridState = st;
        }

        /// <summary>
        /// In the web environment it refetches the details and copies three fields onto the same
        /// object the grid holds, so the row reflects them too. It then downloads the PDF bytes if
        /// a file exists and shows the window. Outside the web environment it hands the document to
        /// LoadDokumentExtern with false and never uses the window.
        /// </summary>
        async Task OpenDokument(DokumenteViewModel arbeitsmaterial) {
            if (documentService.IsWebEnvironment()) {
                var (response, archiv) = await teilnehmerService.GetOrganisationsunterlagenDetails(arbeitsmaterial);
                if (response.IsSuccessStatusCode) {
                    arbeitsmaterial.DateiVorhanden = archiv.DateiVorhanden;
                    arbeitsmaterial.Dateigroeße = archiv.Dateigroeße;
                    arbeitsmaterial.VirtualFilePath = archiv.VirtualFilePath;
                    // Bytes are fetched only for an existing file with a non-empty path; otherwise
                    // PdfBytes keeps its previous value, and the window's viewer choice follows
                    // DateiVorhanden.
                    if (arbeitsmaterial.DateiVorhanden && !string.IsNullOrEmpty(arbeitsmaterial.VirtualFilePath))
                        arbeitsmaterial.PdfBytes = await client.GetByteArrayAsync(arbeitsmaterial.VirtualFilePath);
                    // The selection and ShowWindow are set only after the bytes arrive, so the
                    // window's first render already has the document data.
                    SelectedDokument = arbeitsmaterial;
                    ShowWindow = true;
                }
                else {
                    // On a failed details request, the window stays closed and the selection is
                    // unchanged.
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }
            }
            else {
                await documentService.LoadDokumentExtern(arbeitsmaterial, false);
            }
        }
    }
}
