/*
 * Shows a participant's module documents through the MaterialListe component, loading them once
 * when the component initializes. OnInitializedAsync fetches the documents for the given module
 * and pool type, optionally fills in file details for each one concurrently, and sorts them by
 * title into the list that the render tree passes down. The same detail method is also handed to
 * the child as a callback, so the child can request details for single documents later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Modul;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerMaterialListe : TeilnehmerComponentBaseClass
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MaterialListe>(0);
            builder.AddComponentParameter(1, "BaseUrl", AppSettings?.BaseUrl);
            // The child always receives false here, whatever this component's own
            // CalculateInfosForDownload is set to; that parameter only controls the preload in
            // OnInitializedAsync.
            builder.AddComponentParameter(2, "CalculateInfosForDownload", false);
            builder.AddComponentParameter(3, "GetDokumentDetails",
                EventCallback.Factory.Create<ModulDokumenteViewModel>(this, GetDokumentDetails));
            builder.AddComponentParameter(4, "IsLoading", isLoading);
            builder.AddComponentParameter(5, "ModulMaterial", modulMaterial);
            builder.AddComponentParameter(6, "ShowFreigabeDatum", ShowFreigabeDatum);
            builder.AddComponentParameter(7, "UseSearchBox", false);
            builder.AddComponentParameter(8, "trackingEnabled", true);
            builder.CloseComponent();
        }

        [Parameter, EditorRequired] public Guid? ModulId { get; set; }
        [Parameter, EditorRequired] public DokumentPoolTypen? DokumentenPoolTyp { get; set; }
        [Parameter] public bool CalculateInfosForDownload { get; set; } = false;
        [Parameter] public bool ShowFreigabeDatum { get; set; }

        private List<ModulDokumenteViewModel>? modulMaterial { get; set; }
        private bool isLoading { get; set; }

        protected override async Task OnInitializedAsync()
        {
            if (ModulId.HasValue)
            {
                // If either the module id or the pool type is missing, nothing is loaded,
                // isLoading stays false and the child receives a null list.
                if(DokumentenPoolTyp.HasValue)
                {
                    isLoading = true;

                    (HttpResponseMessage responseMessage, List<ModulDokumenteViewModel> items) =
                        await teilnehmerService.GetTeilnehmerModulDokumente(baseTeilnehmer, ModulId.Value, (int)DokumentenPoolTyp.Value);

                    if (responseMessage.IsSuccessStatusCode && items is not null)
                    {
                        if (CalculateInfosForDownload)
                        {
                            var tasks = new List<Task>();
                            // All detail requests run at the same time, and each one updates its
                            // own item in place, so the items are already complete before they are
                            // sorted.
                            items.ForEach((item) => tasks.Add(GetDokumentDetails(item)));
                            await Task.WhenAll(tasks);
                        }
                        modulMaterial = items?.OrderBy(p => p.Titel).ToList();
                    }
                    else
                    {
                        // The alert is not awaited, so isLoading is reset immediately and
                        // modulMaterial keeps whatever value it had before.
                        _ = Dialogs?.AlertAsync(ServiceErrorMessage, "Fehler");
                    }
                    isLoading = false;
                }
            }
        }

        /// <summary>
        /// Updates the passed document in place, so the caller and the rendered list see the new
        /// values through the same object reference.
        /// </summary>
        private async Task GetDokumentDetails(ModulDokumenteViewModel? modulDokument)
        {
            (HttpResponseMessage responseMessage, ModulDokumenteViewModel? dokument) =
                    await teilnehmerService.GetMaterialDetailsAsync(modulDokument);

            // On a failed response or a missing document the item keeps its previous values.
            if (responseMessage.IsSuccessStatusCode && dokument is not null)
            {
                modulDokument.DateiVorhanden = dokument.DateiVorhanden;
                modulDokument.Dateigroeße = dokument.Dateigroeße;
                modulDokument.PdfBytes = dokument.PdfBytes;
            }
        }
    }
}
