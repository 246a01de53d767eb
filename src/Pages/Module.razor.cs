/*
 * Switches between the participant's module list and a single module's detail view, driven by
 * selectedTeilnehmerModulId. The id is set either from the optional guid route segment or by
 * clicking a row in the list. It is cleared by the detail view's close callback, which returns to
 * the list. A row click also keeps the clicked row's model, so the detail view receives it
 * alongside the id; when the page is opened by URL, only the id is passed.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace A1TeilnehmerLibrary.Pages
{

    [Route("/module")]
    [Route("/module/{TeilnehmerModulId:guid?}")]
    public class Module : TeilnehmerBasePage

    {

        [Parameter]
        public Guid? TeilnehmerModulId { get; set; }

        /// <summary>
        /// A non-null value selects the detail view; null shows the list.
        /// </summary>
        private Guid? selectedTeilnehmerModulId { get; set; }

        public TeilnehmerModulBaseViewModel SelectedTeilnehmerBaseModul { get; set; }

        public List<string> A1TexteKeysRequired { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!selectedTeilnehmerModulId.HasValue)
            {
                builder.OpenElement(0, "h3");
                builder.AddContent(1, "Module ");
                builder.OpenComponent<A1InfoText>(2);
                builder.AddComponentParameter(3, "TextKey", "TeilnehmerCampus_Module_Text");
                builder.AddComponentParameter(4, "TextType", (A1TexteType?)A1TexteType.Tooltip);
                builder.AddComponentParameter(5, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenComponent<TeilnehmerModuleList>(7);
                builder.AddComponentParameter(8, "OnTeilnehmermodulRowClicked", EventCallback.Factory.Create<TeilnehmerModulBaseViewModel>(this, OnTeilnehmerModulRowClicked));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<TeilnehmerModul>(9);
                builder.AddComponentParameter(10, "SelectedTeilnehmerBaseModul", SelectedTeilnehmerBaseModul);
                builder.AddComponentParameter(11, "TeilnehmerModulId", selectedTeilnehmerModulId);
                builder.AddComponentParameter(12, "CloseTeilnehmerModul", EventCallback.Factory.Create(this, CloseTeilnehmerModul));
                builder.CloseComponent();
            }
        }

        protected override async Task OnParametersSetAsync()
        {
            // Only a non-null route id is copied. A parameter update without an id therefore
            // leaves the current selection unchanged, including one made by a row click.
            if (TeilnehmerModulId != null)
            {
                selectedTeilnehmerModulId = TeilnehmerModulId;
            }
        }

        private async Task OnTeilnehmerModulRowClicked(TeilnehmerModulBaseViewModel teilnehmerModul)
        {
            SelectedTeilnehmerBaseModul = teilnehmerModul;
            selectedTeilnehmerModulId = teilnehmerModul.TeilnehmerModulId;
        }

        private async Task CloseTeilnehmerModul()
        {
            // Clearing both values returns the render tree to the list branch. The route parameter
            // itself is untouched, so a later parameter update carrying an id reopens that module.
            SelectedTeilnehmerBaseModul = null;
            selectedTeilnehmerModulId = null;
        }
    }
}
