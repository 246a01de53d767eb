/*
 * Renders one StudentAkteUpload per requirement in Voraussetzungen and passes each the shared
 * CanUpload flag. While isLoading is true, a GridSkeleton is drawn instead, and nothing else is
 * rendered.
 */
using System.Collections.Generic;
using System.Linq;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace A1TeilnehmerLibrary.Shared.Anmeldecenter
{
    public class StudentAkte : TeilnehmerComponentBaseClass
    {
        [Parameter]
        public bool CanUpload { get; set; }
        [Parameter] public List<AktenVoraussetzung> Voraussetzungen { get; set; } = new();
        private bool isLoading { get; set; }

        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private IAuthService authService { get; set; }
        [Inject] IServiceProvider serviceProvider { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The early return keeps the skeleton as the only output, so the upload list never
            // shows under a loading placeholder.
            if (isLoading)
            {
                builder.OpenComponent<GridSkeleton>(0);
                builder.CloseComponent();
                return;
            }

            // A null or empty list renders nothing at all, with no empty-state message.
            if (Voraussetzungen?.Any() == true)
            {
                foreach (var voraussetzung in Voraussetzungen)
                {
                    // Every iteration reuses the same sequence numbers, so the diff matches the
                    // upload components to requirements by their position in the list.
                    builder.OpenComponent<StudentAkteUpload>(1);
                    builder.AddComponentParameter(2, "Voraussetzung", voraussetzung);
                    builder.AddComponentParameter(3, "CanUpload", CanUpload);
                    builder.CloseComponent();
                }
            }
        }
    }
}
