/*
 * Renders the page at /modulebuchen: a heading with an inline tooltip text for the current
 * course's text variant, then the shared appointment overview component switched into its module
 * booking view. It has no state or lifecycle code of its own and takes participant data from the
 * base page.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;

namespace A1TeilnehmerLibrary.Pages
{
    [Microsoft.AspNetCore.Components.Route("/modulebuchen")]
    public class ModuleBuchen : TeilnehmerBasePage
    {      
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            builder.AddContent(1, "Buchbare Module ");
            builder.OpenComponent<A1InfoText>(2);
            builder.AddComponentParameter(3, "TextKey", "TeilnehmerCampus_Termine_BuchbareModule_Text");
            builder.AddComponentParameter(4, "TextType", (A1TexteType?)A1TexteType.Tooltip);
            // Null when no participant or no current course is set, because of the two
            // null-conditional accesses.
            builder.AddComponentParameter(5, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.OpenComponent<TeilnehmerTermineUebersicht>(8);
            builder.AddComponentParameter(9, "ModulBuchungsAnsicht", true);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
