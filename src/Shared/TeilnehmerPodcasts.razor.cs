/*
 * Loads the documents of one module from the participant service when the component initializes,
 * sorts them by title and re-renders. If the request fails, an error alert is shown instead. If
 * ModulId is null, nothing is requested and the list stays null.
 */
namespace A1TeilnehmerLibrary.Shared
{
    using A1TeilnehmerLibrary.Classes;
    using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
    using Microsoft.AspNetCore.Components;
    using System.Linq;
    using Telerik.Blazor.Components;

    public partial class TeilnehmerPodcasts : TeilnehmerComponentBaseClass
    {
        [Parameter]
        [EditorRequired]
        public Guid? ModulId { get; set; }

        #region Properties

        private List<ModulDokumenteViewModel>? podcasts { get; set; }

        #endregion

        protected override async Task OnInitializedAsync()
        {
            if (ModulId != null)
            {
                var (status, data) = await teilnehmerService.GetTeilnehmerModulDokumente(baseTeilnehmer, ModulId.Value, 17);
                if (status.IsSuccessStatusCode)
                {
                    // When data is null, the null-conditional call leaves podcasts null, just as
                    // it was before loading.
                    podcasts = data?.OrderBy(p => p.Titel).ToList();
                    await InvokeAsync(StateHasChanged);
                }
                else
                {
                    Dialogs?.AlertAsync(ServiceErrorMessage, "Fehler");
                }
            }
        }
    }
}
