/*
 * Page at /studienverlauf showing a heading with an inline tooltip for the current course's text
 * variant and, below it, the study progress overview component, whose tracking flag is derived
 * from the participant's IsStudidLogin flag.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;

namespace A1TeilnehmerLibrary.Pages;

[Microsoft.AspNetCore.Components.Route("/studienverlauf")]
public class Studienverlauf : TeilnehmerBasePage
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, "Studienverlauf ");
        builder.OpenComponent<A1InfoText>(2);
        builder.AddComponentParameter(3, "TextKey", "TeilnehmerCampus_Studienverlauf_Text");
        builder.AddComponentParameter(4, "TextType", (A1TexteType?)A1TexteType.Tooltip);
        builder.AddComponentParameter(5, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<TeilnehmerStudienverlaufUebersicht>(7);
        // Tracking is on only when a participant is loaded and IsStudidLogin is false; with no
        // participant the ?? true default turns it off.
        builder.AddComponentParameter(8, "TrackingEnabled", !(CampusTeilnehmer?.IsStudidLogin ?? true));
        builder.CloseComponent();
    }
}
