/*
 * A Blazor component that lists a module's lecturer documents in a Telerik grid and opens them on
 * click, showing PDFs in a maximized window viewer and handing other files to the browser as
 * downloads. The list is fetched once after the first render, and a skeleton is shown until then.
 * The file bytes of each row are loaded only on its first click and stored on that row's view
 * model, so later clicks reuse them. Opening and closing the viewer window moves shared state
 * between the click handler, the render methods and the window's visibility callback.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{

    public class TeilnehmerModulDozentDokumente : TeilnehmerComponentBaseClass
    {
        [Inject] private IJSRuntime JS { get; set; }

        /// <summary>
        /// Defaults to Guid.Empty rather than null, so the fetch in OnAfterRenderAsync runs unless
        /// a parent passes null explicitly.
        /// </summary>
        [Parameter, EditorRequired] 
        public Guid? ModulId { get; set; } = Guid.Empty;
        /// <summary>
        /// Starts true so the first render shows the skeleton; if ModulId is null no fetch happens
        /// and this stays true, keeping the skeleton on screen.
        /// </summary>
        public bool IsLoading { get; set; } = true;

        public bool CalculateInfosForDownload { get; set; } = false;

        /// <summary>
        /// Passed unchanged to the grid's Height parameter, so any CSS length works here.
        /// </summary>
        public string GridHeight { get; set; } = "400px";


        /// <summary>
        /// Controls both whether the toolbar renders a search box and whether the grid gets the
        /// classes that hide toolbar and footer.
        /// </summary>
        public bool UseSearchBox { get; set; } = false;
        public string BaseUrl { get; set; }


        public bool WindowVisible { get; set; } = false; // Steuerung der Sichtbarkeit des Fensters
        /// <summary>
        /// While true, the viewer window shows only the spinner; the PdfViewer is rendered only
        /// once this is false.
        /// </summary>
        bool isLoadingHeft { get; set; } = true;

        List<string> allowedExtensions { get; set; } = new List<string> { ".pdf", ".png", ".jpg", ".jpeg" };
        public int MaxFileSize { get; set; } = 104857600; //Max 100 MB

        public ModulDozentDokumenteViewModel selectedVideo { get; set; }
        /// <summary>
        /// The document whose title appears in the window header and becomes the download file
        /// name; cleared when the window closes.
        /// </summary>
        public ModulDozentDokumenteViewModel selectedDocument { get; set; }

        WindowState windowState { get; set; }
        bool showPdfViewer { get; set; } = false;
        /// <summary>
        /// Bytes handed to the PdfViewer; assigned after the window is already visible, so the
        /// spinner renders first.
        /// </summary>
        byte[] fileData { get; set; }
        /// <summary>
        /// Updated by the TelerikMediaQuery callback whenever the small-down breakpoint starts or
        /// stops matching.
        /// </summary>
        bool isSmallDown { get; set; } = false;
        /// <summary>
        /// Stays null until a successful fetch; on a failed fetch the grid is rendered with null
        /// data.
        /// </summary>
        List<ModulDozentDokumenteViewModel> Dokumente { get; set; } = null;
        bool isInEditMode { get; set; } = false;
        bool isSubmitted { get; set; } = false;


        /// <summary>
        /// Filled by the component reference capture in RenderGrid once the grid has rendered.
        /// </summary>
        public TelerikGrid<ModulDozentDokumenteViewModel> Grid { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each render branch uses its own range of sequence numbers (0-2, 10-17, 30-32,
            // 40-54), so the renderer can tell the skeleton and grid apart when IsLoading flips.
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { isSmallDown = matches; }));
            builder.CloseComponent();

            // The window is always part of the tree and shown or hidden through its Visible
            // parameter, so it is rendered even while the list is loading.
            RenderPdfViewerWindow(builder);

            if (IsLoading)
            {
                builder.OpenComponent<GridSkeleton>(30);
                builder.AddComponentParameter(31, "ColumnsCount", 3);
                builder.AddComponentParameter(32, "RowsCount", 2);
                builder.CloseComponent();
                return;
            }

            RenderGrid(builder);
        }

        private void RenderPdfViewerWindow(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikWindow>(10);
            builder.AddComponentParameter(11, "State", WindowState.Maximized);
            builder.AddComponentParameter(12, "Visible", showPdfViewer);
            builder.AddComponentParameter(13, "MaxHeight", "100vH");
            // Closing the window through the close action raises this callback, which resets the
            // selection and bytes.
            builder.AddComponentParameter(14, "VisibleChanged", EventCallback.Factory.Create<bool>(this, new Func<bool, Task>(PdfViewerVisibleChanged)));
            builder.AddComponentParameter(15, "WindowTitle", (RenderFragment)(title =>
            {
                title.OpenElement(0, "span");
                title.AddAttribute(1, "class", "text-truncate");
                title.AddContent(2, selectedDocument?.Titel);
                title.CloseElement();
            }));
            builder.AddComponentParameter(16, "WindowActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<WindowAction>(0);
                actions.AddComponentParameter(1, "Title", "Schliessen");
                actions.AddComponentParameter(2, "Name", "Close");
                actions.CloseComponent();
            }));
            builder.AddComponentParameter(17, "WindowContent", (RenderFragment)(content =>
            {
                content.OpenComponent<TelerikLoaderContainer>(0);
                content.AddComponentParameter(1, "Text", "Lade Studienheft");
                content.AddComponentParameter(2, "Visible", isLoadingHeft);
                content.AddComponentParameter(3, "LoaderType", LoaderType.InfiniteSpinner);
                content.CloseComponent();

                // The loader and viewer are siblings: the loader hides itself when isLoadingHeft
                // is false, and the viewer appears at that point with the bytes set in
                // OnClickDokument.
                if (!isLoadingHeft)
                {
                    content.OpenComponent<PdfViewer>(4);
                    content.AddComponentParameter(5, "FileData", fileData);
                    content.AddComponentParameter(6, "OnDownload", EventCallback.Factory.Create<PdfViewerDownloadEventArgs>(this, new Func<PdfViewerDownloadEventArgs, Task>(OnDownload)));
                    content.AddComponentParameter(7, "OnOpen", EventCallback.Factory.Create<PdfViewerOpenEventArgs>(this, new Func<PdfViewerOpenEventArgs, Task>(OnOpen)));
                    content.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        private void RenderGrid(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikGrid<ModulDozentDokumenteViewModel>>(40);
            // Without the search box the extra classes hide the toolbar and footer areas.
            builder.AddComponentParameter(41, "Class", UseSearchBox ? "" : "no-toolbar no-footer");
            builder.AddComponentParameter(42, "Data", Dokumente);
            builder.AddComponentParameter(43, "PageSize", 30);
            builder.AddComponentParameter(44, "RowHeight", 60m);
            builder.AddComponentParameter(45, "Height", GridHeight);
            builder.AddComponentParameter(46, "Size", "sm");
            builder.AddComponentParameter(47, "Pageable", true);
            builder.AddComponentParameter(48, "Sortable", true);
            builder.AddComponentParameter(49, "SelectionMode", GridSelectionMode.Single);
            builder.AddComponentParameter(50, "GridSettings", (RenderFragment)(settings =>
            {
                settings.OpenComponent<GridPopupEditSettings>(0);
                settings.AddComponentParameter(1, "MaxHeight", "80%");
                settings.CloseComponent();
            }));
            builder.AddComponentParameter(51, "GridToolBarTemplate", (RenderFragment)RenderToolBar);
            // The count aggregate on Titel is what supplies context.Count to the column's footer
            // template.
            builder.AddComponentParameter(52, "GridAggregates", (RenderFragment)(aggregates =>
            {
                aggregates.OpenComponent<GridAggregate>(0);
                aggregates.AddComponentParameter(1, "Field", "Titel");
                aggregates.AddComponentParameter(2, "Aggregate", GridAggregateType.Count);
                aggregates.CloseComponent();
            }));
            builder.AddComponentParameter(53, "GridColumns", (RenderFragment)RenderColumns);
            builder.AddComponentReferenceCapture(54, reference => Grid = (TelerikGrid<ModulDozentDokumenteViewModel>)reference);
            builder.CloseComponent();
        }

        private void RenderToolBar(RenderTreeBuilder builder)
        {
            if (UseSearchBox)
            {
                builder.AddMarkupContent(0, "<span class=\"k-toolbar-spacer\"></span>");
                builder.OpenComponent<GridSearchBox>(1);
                builder.AddComponentParameter(2, "DebounceDelay", 200);
                builder.CloseComponent();
            }
        }

        private void RenderColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddComponentParameter(1, "Field", "Titel");
            builder.AddComponentParameter(2, "Title", "Titel");
            // The grid passes each row as object, so it is cast back; a failed cast yields null
            // and RenderDokumentLink then renders nothing.
            builder.AddComponentParameter(3, "Template", (RenderFragment<object>)(context => link => RenderDokumentLink(link, context as ModulDozentDokumenteViewModel)));
            builder.AddComponentParameter(4, "FooterTemplate", (RenderFragment<FooterTemplateContext>)(context => footer =>
            {
                footer.AddMarkupContent(0, "Anzahl: ");
                footer.AddContent(1, context.Count);
            }));
            builder.CloseComponent();
        }

        private void RenderDokumentLink(RenderTreeBuilder builder, ModulDozentDokumenteViewModel dokument)
        {
            if (dokument is null)
            {
                return;
            }

            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "href", "skripte/" + dokument.Dateiname);
            builder.AddAttribute(2, "role", "button");
            // Suppresses the browser's navigation to the skripte/ href, so a normal click is
            // handled only by OnClickDokument.
            builder.AddEventPreventDefaultAttribute(3, "onclick", true);
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickDokument(dokument)));
            builder.AddAttribute(5, "title", dokument.Titel);
            builder.AddContent(6, dokument.Titel);

            // Dateiname must not be null here, because GetDateiIcon calls EndsWith on it directly.
            var iconClass = GetDateiIcon(dokument.Dateiname);
            if (iconClass is not null)
            {
                builder.OpenComponent<FontAwesomeIcon>(7);
                builder.AddComponentParameter(8, "IconClass", iconClass);
                builder.AddComponentParameter(9, "MarginStart", (int?)2);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Matches on the ending without a dot and with case-sensitive comparison: "report.docx"
        /// gives the Word icon, "scan.PDF" gives null and no icon is drawn.
        /// </summary>
        private string GetDateiIcon(string dateiname)
        {
            if (dateiname.EndsWith("pdf"))
            {
                return fontawesome.Pdf;
            }
            if (dateiname.EndsWith("doc") || dateiname.EndsWith("docx"))
            {
                return fontawesome.Word;
            }
            if (dateiname.EndsWith("ppt") || dateiname.EndsWith("pptx"))
            {
                return fontawesome.Powerpoint;
            }
            if (dateiname.EndsWith("xls") || dateiname.EndsWith("xlsx"))
            {
                return fontawesome.Excel;
            }
            return null;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Loading after the first render instead of during initialization lets the skeleton
            // appear before the service call starts.
            if (firstRender)
            {
                ///////////////daten vom Api holen
                if (ModulId is not null)
                {
                    IsLoading = true;
                    await InvokeAsync(StateHasChanged);
                    // Returns the HTTP response together with the parsed list; both a failed
                    // status and a null list count as failure.
                    var (response, dokumente) = await teilnehmerService.GetModulDozentDokumente(ModulId.Value);
                    if (response.IsSuccessStatusCode && dokumente is not null)
                    {
                        Dokumente = dokumente;
                    }
                    else
                    {
                        Dialogs?.AlertAsync(ServiceErrorMessage, "Fehler");
                    }

                    // Reset on success and on failure alike, so after an error the grid still
                    // replaces the skeleton.
                    IsLoading = false;
                    await InvokeAsync(StateHasChanged);
                }
            }

        }
        public async Task OnGetDokumentDetails(ModulDozentDokumenteViewModel material)
        {
            await GetDozentModulDokumentDetail(material);
        }
        private async Task ShowMedia(ModulDozentDokumenteViewModel modulDok)
        {
            await Task.Run(() =>
            {
                selectedVideo = modulDok;
                WindowVisible = true; // Fenster sichtbar machen
            });
        }

        /// <summary>
        /// Fetches the bytes only if this row has none yet; if they are still null afterwards, for
        /// example after a failed request, the click does nothing.
        /// </summary>
        private async Task OnClickDokument(ModulDozentDokumenteViewModel dokument)
        {
            if (dokument.PdfBytes == null)
            {
                await GetDozentModulDokumentDetail(dokument);
            }
            if (dokument.PdfBytes != null)
            {
                selectedDocument = dokument;
                // The check is case-sensitive and needs the dot, so only names ending in lowercase
                // ".pdf" open in the viewer; everything else, including "Skript.PDF", is
                // downloaded.
                if (dokument.Dateiname?.EndsWith(".pdf") ?? false)
                {
                    await Task.Run(() =>
                    {
                        isLoadingHeft = true;
                        showPdfViewer = true;
                    });

                    // This render makes the maximized window visible with its spinner before the
                    // bytes are assigned and the viewer is created.
                    await InvokeAsync(StateHasChanged);
                    fileData = dokument.PdfBytes;
                }
                else
                {
                    MemoryStream memoryStream = new MemoryStream(dokument.PdfBytes);
                    using var streamRef = new DotNetStreamReference(stream: memoryStream);
                    // Streams the bytes to the page's downloadFileFromStream function under the
                    // stored file name; the stream reference is disposed when the method returns.
                    await JS.InvokeVoidAsync("downloadFileFromStream", dokument.Dateiname, streamRef);
                }
                // In the PDF path this second render replaces the spinner with the PdfViewer
                // showing fileData.
                isLoadingHeft = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// No explicit StateHasChanged is needed: being invoked through an EventCallback tied to
        /// this component re-renders it after the handler finishes.
        /// </summary>
        private async Task PdfViewerVisibleChanged(bool visible)
        {
            await Task.Run(() =>
            {
                showPdfViewer = visible;
                if (!visible)
                {
                    // Clearing both makes the next opened document start without the previous
                    // title or bytes.
                    selectedDocument = null;
                    fileData = null;
                }
            });
        }
        public async Task OnOpen(PdfViewerOpenEventArgs args)
        {
        }
        public async Task OnDownload(PdfViewerDownloadEventArgs args)
        {
            // The viewer's download uses the document title as file name, or an empty name when
            // nothing is selected.
            args.FileName = selectedDocument?.Titel ?? "";
        }

        /// <summary>
        /// Writes the fetched bytes and availability flag onto the same view model instance that
        /// was passed in, which is how the grid row caches its file; on a failed status the
        /// instance is left unchanged.
        /// </summary>
        public async Task GetDozentModulDokumentDetail(ModulDozentDokumenteViewModel modulDokument)
        {
            var (response, dokument) = await teilnehmerService.GetModulDozentDokumentDetails(modulDokument);
            if (response.IsSuccessStatusCode)
            {
                modulDokument.PdfBytes = dokument.PdfBytes;
                modulDokument.DateiVorhanden = dokument.DateiVorhanden;
            }
        }

    }




}
