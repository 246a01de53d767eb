/*
 * Loads a participant's organisational documents into a grid grouped by document type and opens a
 * clicked document according to its type. The list is fetched once on initialisation. The grid's
 * initial state collapses its groups, and ExpandGroup toggles a group by mapping its name to a
 * group index. A click marks the selection and then either hands the document to an external
 * loader outside the web environment, shows a PDF in a viewer (fetching its bytes only when they
 * are missing), shows media in a video window, or opens the file in a new browser tab; it then
 * records a tracking entry.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.DataSource;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerOrganisationsUnterlagen : TeilnehmerComponentBaseClass
    {
        private bool isLoading { get; set; }
        private bool showPdfViewer { get; set; }
        private bool showVideo { get; set; }
        public WindowState windowStateVideo { get; set; }
        public string windowSize { get; set; } = "md";
        private byte[] fileData { get; set; }
        private bool isLoadingHeft { get; set; }
        private DokumenteViewModel? selectedDocument { get; set; }
        private List<DokumenteViewModel>? OrganisationsUnterlagen { get; set; }
        private TelerikGrid<DokumenteViewModel>? Grid { get; set; }

        [Inject] private Microsoft.JSInterop.IJSRuntime JS { get; set; }

        private bool isSmallDown { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await LoadOrganisationsunterlagen();
        }

        private async Task LoadOrganisationsunterlagen()
        {
            isLoading = true;
            // The result carries both the HTTP response and the document list. On failure the list
            // is left unchanged, so on the first load it stays null.
            var res = await teilnehmerService.GetOrganisationsunterlagen(baseTeilnehmer);
            var resTuple = res.httpResponseMessage;
            if (resTuple.IsSuccessStatusCode)
            {
                OrganisationsUnterlagen = res.dokumente;
            }

            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
            isLoading = false;
        }

        private async Task OrganisationsdokumentClicked(DokumenteViewModel dokument)
        {
            isLoadingHeft = true;
            selectedDocument = dokument;
            // Re-renders before any awaited work so the loading state and the selection are
            // visible while the document is being fetched.
            await InvokeAsync(StateHasChanged);
            if (dokument != null)
            {
                if (!documentService.IsWebEnvironment())
                {

                     await documentService.LoadDokumentExtern(dokument);

                }
                else if (dokument.Dateiname?.EndsWith(".pdf") ?? false)
                {
                    // Bytes are requested only when the model has none. A successful response
                    // replaces the local reference with the returned model, not the entry held in
                    // the list.
                    if (dokument.PdfBytes == null)
                    {
                        dokument.LoadPdfBytes = true;
                        var response = await teilnehmerService.GetOrganisationsunterlagenDetails(dokument);

                        if (response.httpResponseMessage.IsSuccessStatusCode)
                        {
                            dokument = response.dokumenteViewModel;
                        }

                        else
                        {
                            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                        }
                    }
                    selectedDocument = dokument;
                    showPdfViewer = true;

                    await InvokeAsync(StateHasChanged);
                    // The bytes are assigned after the re-render, so the viewer receives them with
                    // the final StateHasChanged at the end of the method.
                    fileData = dokument.PdfBytes;
                }
                else if ((dokument.Dateiname?.EndsWith(".mp4") ?? false) || (dokument.Dateiname?.EndsWith(".mp3") ?? false) || dokument.Lernblitz)
                {
                    // Items flagged Lernblitz also take this branch, whatever their file
                    // extension.
                    selectedDocument = dokument;
                    showVideo = true;

                    await InvokeAsync(StateHasChanged);
                }
                else
                {
                    // Any other extension opens VirtualFilePath through the browser's window.open
                    // in a new tab.
                    await JS.InvokeVoidAsync("open", dokument.VirtualFilePath, "_blank");
                }
                // Tracking runs for every non-null document in all branches, tagged with the
                // course key.
                await teilnehmerService.InsertOCTracking(dokument, CampusTeilnehmer.KursKey);
            }
            isLoadingHeft = false;
            await InvokeAsync(StateHasChanged);
        }

        private void OnStateInitHandler(GridStateEventArgs<DokumenteViewModel> args)
        {
            if (OrganisationsUnterlagen != null)
            {
                // If the list is not loaded yet, the grid keeps its default state. Example: three
                // distinct document types collapse group indexes 0, 1 and 2.
                var state = new GridState<DokumenteViewModel>
                {
                    GroupDescriptors = new List<GroupDescriptor>
                    {
                        new GroupDescriptor {Member = nameof(DokumenteViewModel.DokumentenTypName), MemberType = typeof(string), SortDirection = ListSortDirection.Ascending },
                    },
                    CollapsedGroups = Enumerable.Range(0, OrganisationsUnterlagen.Select(s => s.DokumentenTyp).Distinct().Count()).ToList()
                };
                args.GridState = state;
            }
        }

        private async Task ExpandGroup(string group)
        {
            var state = Grid?.GetState();
            // The index is the name's position among the distinct names sorted alphabetically,
            // which matches the ascending group order. For names A, B and C, group B gives 1; an
            // unknown name gives -1.
            int index = OrganisationsUnterlagen
               .OrderBy(s => s.DokumentenTypName)
               .Select(s => s.DokumentenTypName)
               .Distinct()
               .ToList()
               .IndexOf(group);

            // Toggles the group: collapsed groups expand, and expanded groups collapse.
            if (state.CollapsedGroups.Contains(index))
            {
                state.CollapsedGroups.Remove(index);
            }
            else
            {
                state.CollapsedGroups.Add(index);
            }
            await Grid.SetStateAsync(state);
        }

        private async Task PdfViewerVisibleChanged(bool visible)
        {
            await Task.Run(() =>
            {
                showPdfViewer = visible;
                if (!visible)
                {
                    // Closing the viewer clears the selection and the bytes, so the next PDF does
                    // not show stale data.
                    selectedDocument = null;
                    fileData = null;
                }
            });
        }

        public async Task OnDownload(PdfViewerDownloadEventArgs args)
        {
            // Names the downloaded file after the selected document's Dateiname.
            args.FileName = selectedDocument?.Dateiname;
        }

    }
}
