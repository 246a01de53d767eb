/*
 * Code-behind for a Blazor component that shows a participant's attests in a Telerik grid and lets
 * the user add, upload and download them. The list is loaded once after the first render. New
 * attests are entered in the grid's insert row: the upload handler writes the server's response
 * text into that row's item as its file name, and the create handler submits only once the file
 * name and the numeric value are set. Downloads open a URL in a new browser tab in a web
 * environment, and otherwise fetch a document view model and pass it on for external opening.
 */
#nullable disable
using System.Collections.Generic;
using System.Threading.Tasks;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerLeistungenAtteste
    {
        [Inject] private IJSRuntime JsRuntime { get; set; }

        [Parameter, EditorRequired]
        public List<TeilnehmerLeistung> Leistungen { get; set; } = new List<TeilnehmerLeistung>();

        List<string> allowedExtensions { get; set; } = new() { ".pdf", ".png", ".jpg", ".jpeg" };
        /// <summary>
        /// Size limit in bytes, 100 × 1024 × 1024 = 104857600.
        /// </summary>
        public int MaxFileSize { get; set; } = 104857600; // 100 MB

        bool isInEditMode { get; set; }
        bool isSubmitted { get; set; }

        List<TeilnehmerAttestViewModel> teilnehmerAtteste { get; set; }
        public TelerikGrid<TeilnehmerAttestViewModel> Grid { get; set; }

        bool isSmallDown { get; set; }
        public bool isLoading { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Loading only on the first render calls the service once. LoadAtteste calls
            // StateHasChanged, which triggers another render, so loading on every render would
            // fetch again each time.
            if (firstRender)
            {
                await LoadAtteste();
            }
        }

        private async Task LoadAtteste()
        {
            isLoading = true;
            // Renders the loading state before the service call is awaited.
            await InvokeAsync(StateHasChanged);

            (var completeResult, var teilnehmerAtteste) = await teilnehmerService.GetTeilnehmerAtteste(baseTeilnehmer);

            if (completeResult.IsSuccessStatusCode)
            {
                // The deconstructed local has the same name as the property, so `this.` is needed.
                // On failure the property keeps its previous value, which is null before the first
                // successful load.
                this.teilnehmerAtteste = teilnehmerAtteste;
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
            isLoading = false;
            await InvokeAsync(StateHasChanged);
        }

        async Task OnCreateAttest(GridCommandEventArgs args)
        {
            // FileName is set only by OnSuccessHandler after an upload. If it or ValueAsInt is
            // missing, the insert is cancelled and the form is marked as submitted.
            if (args.Item is TeilnehmerAttestViewModel attest && attest.FileName != null && attest.ValueAsInt != null)
            {
                // The integer is stored as text, so 3 becomes "3".
                attest.Value = attest.ValueAsInt.ToString();
                attest.Studid = this.baseTeilnehmer.Studid;
                attest.Kurskey = this.CampusTeilnehmer.KursKey;
                (var completeResult, attest) = await teilnehmerService.AddAttest(attest);

                if (completeResult.IsSuccessStatusCode)
                {
                    // Adds the attest returned by the service, not the one from the form. If the
                    // list was never loaded, nothing is added.
                    teilnehmerAtteste?.Add(attest);
                    Grid?.Rebind();
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }
                // Edit mode ends whether or not the call succeeded.
                this.isInEditMode = false;
            }
            else
            {
                args.IsCancelled = true;
                this.isSubmitted = true;
            }
        }

        private async Task OnDownloadAttest(TeilnehmerAttestUploadViewModel uplodViewModel)
        {
            if (documentService.IsWebEnvironment() == true)
            {
                (var completeResult, var urlPath) = await this.teilnehmerService.GetAttestDokument(this.baseTeilnehmer, uplodViewModel.TeilnehmerDokumenteUploadId.GetValueOrDefault());
                if (completeResult.IsSuccessStatusCode == true)
                {
                    // Calls the browser's window.open with target "_blank", which opens the
                    // document in a new tab or window.
                    await JsRuntime.InvokeVoidAsync("open", urlPath, "_blank");
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }
            }
            else
            {
                (var completeResult, var viewModel) = await this.teilnehmerService.GetAttestDokumentViewModel(this.baseTeilnehmer, uplodViewModel.TeilnehmerDokumenteUploadId.GetValueOrDefault());
                if (completeResult.IsSuccessStatusCode == true && viewModel != null)
                {
                    await documentService.LoadDokumentExtern(viewModel);
                }
                else
                {
                    await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
                }
            }
        }

        private async Task OnSuccessHandler(UploadSuccessEventArgs e)
        {
            // Only the item in the grid's insert row receives the file name; if no row is being
            // inserted, the upload result is ignored.
            var attestViewMdoel = Grid?.GetState().InsertedItem;
            if (attestViewMdoel != null)
            {
                if (e.Operation == UploadOperationType.Upload)
                {
                    attestViewMdoel.FileName = e.Request.ResponseText;
                }

                if (e.Operation == UploadOperationType.Remove)
                {
                    // Clearing the name makes OnCreateAttest cancel until a new file is uploaded.
                    attestViewMdoel.FileName = null;
                }
            }
        }

        private async Task CancelHandler(GridCommandEventArgs args)
        {
            this.isInEditMode = false;
        }

        private async Task OnShowEditForm()
        {
            this.isInEditMode = true;
            // Resets the submit state so that a new form starts fresh.
            this.isSubmitted = false;
        }
    }
}
