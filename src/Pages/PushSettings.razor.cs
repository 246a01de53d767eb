/*
 * Page at /pushsettings that renders a fixed heading followed by the participant push settings
 * component, passing it no parameters; it holds no state and has no lifecycle code of its own.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;

namespace A1TeilnehmerLibrary.Pages;

[Microsoft.AspNetCore.Components.Route("/pushsettings")]
public class PushSettings : TeilnehmerBasePage
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Push-Einstellungen</h3>");
        builder.OpenComponent<TeilnehmerPushSettings>(1);
        builder.CloseComponent();
    }
}
