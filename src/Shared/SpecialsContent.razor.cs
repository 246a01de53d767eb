/*
 * Renders the body of one tab or panel, chosen by the Id of contentTemplateItem. Id 0 shows the
 * news list fed with News, Id 1 shows AktionAuswahlAnmeldung without parameters, and Id 2 shows
 * DatenbankenListe with DatenbankClicked passed on. Any other Id, or a null item, renders nothing.
 */
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.News;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Aktionen;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace A1TeilnehmerLibrary.Shared
{
    public class SpecialsContent : ComponentBase
    {
        [Parameter, EditorRequired]
        public ContentTemplateItem contentTemplateItem { get; set; }

        [Parameter]
        public EventCallback<OCTrackingViewModel> DatenbankClicked { get; set; }

        [Parameter, EditorRequired]
        public List<NewsItemViewModel> News { get; set; } = new List<NewsItemViewModel>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null item yields a null Id, which matches no case and leaves the output empty.
            switch (contentTemplateItem?.Id)
            {
                case 0:
                    builder.OpenComponent<NewsListe>(0);
                    builder.AddComponentParameter(1, "News", News);
                    builder.CloseComponent();
                    break;
                case 1:
                    builder.OpenComponent<AktionAuswahlAnmeldung>(2);
                    builder.CloseComponent();
                    break;
                case 2:
                    builder.OpenComponent<DatenbankenListe>(3);
                    // Wraps the received callback with this component as receiver so the click
                    // reaches the Specials owner.
                    builder.AddComponentParameter(4, "DatenbankClicked", EventCallback.Factory.Create(this, DatenbankClicked));
                    builder.CloseComponent();
                    break;
            }
        }
    }
}
