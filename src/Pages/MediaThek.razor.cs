/*
 * Displays one study material item in the media library, chosen by the optional integer route id.
 * When parameters change, the material is fetched from the participant client and kept together
 * with its id, so repeated parameter updates for the same id do not refetch. The rendered item
 * gets the material, a platform-specific poster image and a fixed PDF viewer height.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Media;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Pages
{

    [Route("/mediathek/{IdStudienmaterial:int?}")]
    public class MediaThek : TeilnehmerBasePage
    {

        [Inject]
        private ITeilnehmerHttpClient teilnehmerHttpClient { get; set; }

        [Parameter]
        public int? IdStudienmaterial { get; set; }

        public StudienMaterialViewModel studienMaterial { get; set; }

        /// <summary>
        /// Id of the material currently held in studienMaterial. It is reset to null on a failed
        /// load, so the same id is retried on the next parameter update.
        /// </summary>
        private int? loadedIdStudienmaterial;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Mediathek</h3>");

            builder.OpenComponent<MediaThekItem>(1);
            builder.AddComponentParameter(2, "Studienmaterial", studienMaterial);
            // Example: platform IST gives _content/A1BlazorThemeLibrary/themes/IST/img/poster.jpg,
            // while a null platform leaves an empty folder segment.
            builder.AddComponentParameter(3, "Poster", "_content/A1BlazorThemeLibrary/themes/" + AppSettings?.Plattform + "/img/poster.jpg");
            builder.AddComponentParameter(4, "PdfViewerHeight", "1000px");
            builder.CloseComponent();
        }

        protected override async Task OnParametersSetAsync()
        {
            // Loads while nothing is cached or when the requested id differs from the loaded one.
            if (IdStudienmaterial.HasValue && (studienMaterial == null || loadedIdStudienmaterial != IdStudienmaterial))
            {
                (var response, var viewModel) = await teilnehmerHttpClient.GetStudienmaterialAsync(IdStudienmaterial.Value);

                // Without an id nothing is loaded, and any previously loaded material stays
                // displayed.
                if (response.IsSuccessStatusCode)
                {
                    studienMaterial = viewModel;
                    loadedIdStudienmaterial = IdStudienmaterial;
                }
                else
                {
                    // On failure studienMaterial is null and the item is rendered without
                    // material.
                    studienMaterial = null;
                    loadedIdStudienmaterial = null;
                    await this.Dialogs.AlertAsync("Fehler bei der Ermittlung des Studienmaterials.", "Fehler");
                }
            }
        }
    }
}
