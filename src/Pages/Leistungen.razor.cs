/*
 * Shows the exam results page: a heading with a tooltip info text for the course's text variant,
 * followed by the results overview. The optional View route segment is passed through unchanged.
 * Exam registration is enabled only when the current course allows it, and it defaults to false
 * when there is no current course.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Pages
{

    [Route("/leistungen")]
    [Route("/leistungen/{View}")]

    public class Leistungen :TeilnehmerBasePage
    {
        [Parameter]
        public string? View { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            builder.AddContent(1, "Prüfungsleistungen ");
            builder.OpenComponent<A1InfoText>(2);
            builder.AddComponentParameter(3, "TextKey", "TeilnehmerCampus_Leistungen_Text");
            builder.AddComponentParameter(4, "TextType", (A1TexteType?)A1TexteType.Tooltip);
            builder.AddComponentParameter(5, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<TeilnehmerLeistungenUebersicht>(7);
            builder.AddComponentParameter(8, "View", View);
            builder.AddComponentParameter(9, "UsePruefungsAnmeldung", CampusTeilnehmer?.CurrentKurs?.UsePruefungsAnmeldung ?? false);
            builder.CloseComponent();
        }
    }
}
