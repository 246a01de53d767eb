/*
 * Lists a participant's completion documents in a Telerik grid and opens the clicked document. On
 * initialization the list is fetched through teilnehmerService, with a skeleton shown while the
 * request runs. A row click fetches that document's PDF. In a web environment the PDF is shown in
 * a maximized modal window with PdfViewer. Otherwise it is handed to documentService to open
 * externally. Two separate flags drive two loading indicators: isLoading for the list and
 * isLoadingDok for a single document.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;

namespace A1TeilnehmerLibrary.Shared
{
    public class Abschlussdokumente : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Stays null until a successful load, so after a failed first load the grid receives null
        /// data.
        /// </summary>
        private List<AbschlussdokumenteViewModel> abschlussDokumenteList { get; set; }
        private bool isLoading { get; set; }
        private bool isLoadingDok { get; set; }
        private string pdfViewerHeaderAbschlussdokument { get; set; }
        private bool showWindowAbschlussdokument { get; set; }
        /// <summary>
        /// Filled only on a successful web-environment load and kept until the next one replaces
        /// it.
        /// </summary>
        private byte[] pdfViewerFileDataAbschlussdokument { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals that Blazor uses to diff renders, so they must stay
        /// constant and unique within each builder when elements are added or moved.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<A1InfoText>(0);
            builder.AddComponentParameter(1, "TextKey", "TeilnehmerCampus_Profil_Hinweis_Abschlussdokumente");
            builder.AddComponentParameter(2, "TextType", (A1TexteType?)A1TexteType.Hinweis);
            builder.AddComponentParameter(3, "Variante", (int?)CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
            builder.CloseComponent();

            builder.OpenComponent<TelerikLoaderContainer>(4);
            builder.AddComponentParameter(5, nameof(TelerikLoaderContainer.Visible), isLoadingDok);
            builder.AddComponentParameter(6, nameof(TelerikLoaderContainer.OverlayThemeColor), "light");
            builder.AddComponentParameter(7, nameof(TelerikLoaderContainer.LoaderType), LoaderType.ConvergingSpinner);
            // The header changes only after a successful web load. The first load therefore shows
            // just "Lade ", and later loads show the previous document's file name.
            builder.AddComponentParameter(8, nameof(TelerikLoaderContainer.Text), "Lade " + pdfViewerHeaderAbschlussdokument);
            builder.AddComponentParameter(9, nameof(TelerikLoaderContainer.Size), "sm");
            builder.CloseComponent();

            builder.OpenComponent<TelerikWindow>(10);
            builder.AddComponentParameter(11, nameof(TelerikWindow.Modal), true);
            builder.AddComponentParameter(12, nameof(TelerikWindow.State), WindowState.Maximized);
            builder.AddComponentParameter(13, nameof(TelerikWindow.Height), "100vh");
            builder.AddComponentParameter(14, nameof(TelerikWindow.Visible), showWindowAbschlussdokument);
            // Writes visibility changes made by the window itself back to the field. Without this,
            // the next render would pass true again and reopen a window the user closed.
            builder.AddComponentParameter(15, nameof(TelerikWindow.VisibleChanged),
                EventCallback.Factory.Create<bool>(this, (bool visible) => { showWindowAbschlussdokument = visible; }));
            builder.AddComponentParameter(16, nameof(TelerikWindow.WindowTitle), (RenderFragment)(title =>
            {
                title.AddContent(17, "Abschlussdokument: ");
                title.AddContent(18, pdfViewerHeaderAbschlussdokument);
            }));
            builder.AddComponentParameter(19, nameof(TelerikWindow.WindowContent), (RenderFragment)(content =>
            {
                content.OpenComponent<PdfViewer>(20);
                content.AddComponentParameter(21, "FileData", pdfViewerFileDataAbschlussdokument);
                content.CloseComponent();
            }));
            builder.AddComponentParameter(22, nameof(TelerikWindow.WindowActions), (RenderFragment)(actions =>
            {
                actions.OpenComponent<WindowAction>(23);
                actions.AddComponentParameter(24, nameof(WindowAction.Name), "Maximize");
                actions.AddComponentParameter(25, nameof(WindowAction.Title), "Maximieren");
                actions.CloseComponent();

                actions.OpenComponent<WindowAction>(26);
                actions.AddComponentParameter(27, nameof(WindowAction.Name), "Close");
                actions.AddComponentParameter(28, nameof(WindowAction.Title), "Schliessen");
                actions.CloseComponent();
            }));
            builder.CloseComponent();

            // Only one of the skeleton and the grid is rendered, so the grid is not built while
            // the list request runs.
            if (isLoading)
            {
                builder.OpenComponent<GridSkeleton>(29);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<TelerikGrid<AbschlussdokumenteViewModel>>(30);
                builder.AddComponentParameter(31, nameof(TelerikGrid<AbschlussdokumenteViewModel>.Data), abschlussDokumenteList);
                builder.AddComponentParameter(32, nameof(TelerikGrid<AbschlussdokumenteViewModel>.SelectionMode), GridSelectionMode.Single);
                builder.AddComponentParameter(33, nameof(TelerikGrid<AbschlussdokumenteViewModel>.OnRowClick),
                    EventCallback.Factory.Create<GridRowClickEventArgs>(this, OnRowClickHandler));
                builder.AddComponentParameter(34, nameof(TelerikGrid<AbschlussdokumenteViewModel>.Pageable), false);
                builder.AddComponentParameter(35, nameof(TelerikGrid<AbschlussdokumenteViewModel>.GridColumns), (RenderFragment)BuildGridColumns);
                builder.CloseComponent();
            }
        }

        private void BuildGridColumns(RenderTreeBuilder columns)
        {
            columns.OpenComponent<GridColumn>(0);
            columns.AddComponentParameter(1, nameof(GridColumn.Field), "Druckdatum");
            columns.AddComponentParameter(2, nameof(GridColumn.Title), "Erhalten");
            columns.AddComponentParameter(3, nameof(GridColumn.Width), "180px");
            columns.CloseComponent();

            columns.OpenComponent<GridColumn>(4);
            columns.AddComponentParameter(5, nameof(GridColumn.Field), "Name");
            columns.AddComponentParameter(6, nameof(GridColumn.Title), "Titel");
            // Telerik passes each row as object, so the template checks the type first. A row of
            // another type renders an empty cell.
            columns.AddComponentParameter(7, nameof(GridColumn.Template), (RenderFragment<object>)(context => cell =>
            {
                if (context is AbschlussdokumenteViewModel dok)
                {
                    cell.OpenComponent<TelerikStackLayout>(8);
                    cell.AddComponentParameter(9, nameof(TelerikStackLayout.Class), "k-text-primary");
                    cell.AddComponentParameter(10, nameof(TelerikStackLayout.Orientation), StackLayoutOrientation.Horizontal);
                    cell.AddComponentParameter(11, nameof(TelerikStackLayout.HorizontalAlign), StackLayoutHorizontalAlign.Left);
                    cell.AddComponentParameter(12, nameof(TelerikStackLayout.VerticalAlign), StackLayoutVerticalAlign.Bottom);
                    cell.AddComponentParameter(13, nameof(TelerikStackLayout.Spacing), "10px");
                    cell.AddComponentParameter(14, nameof(TelerikStackLayout.ChildContent), (RenderFragment)(stack =>
                    {
                        stack.OpenElement(15, "div");
                        stack.AddAttribute(16, "role", "button");
                        stack.AddContent(17, dok.Name);
                        stack.CloseElement();

                        stack.OpenElement(18, "div");
                        stack.AddAttribute(19, "role", "button");
                        stack.OpenComponent<FontAwesomeIcon>(20);
                        stack.AddComponentParameter(21, "IconClass", fontawesome.Pdf);
                        // Title is coalesced to an empty string, whereas the visible text above
                        // renders a null Name as nothing.
                        stack.AddComponentParameter(22, "Title", dok.Name ?? "");
                        stack.AddComponentParameter(23, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Large);
                        stack.CloseComponent();
                        stack.CloseElement();
                    }));
                    cell.CloseComponent();
                }
            }));
            columns.CloseComponent();
        }
        
        /// <summary>
        /// Blazor renders once when this task first yields and again when it completes. This shows
        /// the skeleton during the request without an explicit StateHasChanged call.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await LoadAbschlussdokumente();
        }


        private async Task LoadAbschlussdokumente()
        {
            isLoading = true;
            // A fresh BaseTeilnehmer is built from CampusTeilnehmer for this request.
            // ShowAbschlussdokument uses the baseTeilnehmer member instead.
            BaseTeilnehmer teilnehmer = new(CampusTeilnehmer);
            var (responseMessage, result) = await teilnehmerService.GetAbschlussdokumente(teilnehmer);
            if (responseMessage.IsSuccessStatusCode)
            {
                abschlussDokumenteList = result;
            }
            else
            {
                // The alert is awaited, so the skeleton stays visible until the dialog closes. The
                // list keeps its previous value.
                await Dialogs.AlertAsync(
                    ServiceErrorMessage,
                    "Fehler"
                );
            }
            // Reset on both paths, so the grid replaces the skeleton on success or after the error
            // alert.
            isLoading = false;
        }

        private async Task OnRowClickHandler(GridRowClickEventArgs args)
        {
            // Clicks on rows that are not AbschlussdokumenteViewModel are ignored.
            if (args.Item is AbschlussdokumenteViewModel abschlussdokument)
            {
                await ShowAbschlussdokument(abschlussdokument);
            }
        }

        private async Task ShowAbschlussdokument(AbschlussdokumenteViewModel dokument)
        {
            // The flag is rendered immediately, not after the handler finishes, so the loader
            // overlay is visible during the download. InvokeAsync runs the render on the
            // renderer's dispatcher.
            isLoadingDok = true;
            
            await InvokeAsync(StateHasChanged);

            var (responseMessage, result) =
                await teilnehmerService.GetAbschlussdokument(baseTeilnehmer, (int)dokument.StudentKursAbschlussDokumenteId!);

            if (responseMessage.IsSuccessStatusCode)
            {
                // On the web path the window is shown only by the final render below. Outside the
                // web, the grid row's Name is copied into Titel before the result is passed to the
                // external loader.
                if (documentService.IsWebEnvironment())
                {
                    pdfViewerFileDataAbschlussdokument = result.PdfBytes;
                    pdfViewerHeaderAbschlussdokument = result.Dateiname;
                    showWindowAbschlussdokument = true;

                }
                else
                {
                    result.Titel = dokument.Name;
                    await documentService.LoadStudienmaterialExtern(result);
                }
            }
            else
            {
                await Dialogs.AlertAsync(
                    ServiceErrorMessage,
                    "Fehler"
                );
            }

            // Cleared on every path, including after an awaited error alert or external load, so
            // the overlay never stays up.
            isLoadingDok = false;

            // This render hides the loader and, on the web path, opens the window with the new PDF
            // and file name.
            await InvokeAsync(StateHasChanged);

        }
    }
}
