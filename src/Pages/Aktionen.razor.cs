/*
 * Routes /aktionen to a page that renders only an Aktionen heading followed by the
 * AktionAuswahlAnmeldung component, opened with no parameters; the page itself holds no state or
 * handlers.
 */
using A1TeilnehmerLibrary.Classes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Frozen;

namespace A1TeilnehmerLibrary.Pages
{
    [Route("/aktionen")]
    public class Aktionen : TeilnehmerBasePage
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<h3>Aktionen</h3>\r\n\r\n");
            __builder.OpenComponent<lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Aktionen.AktionAuswahlAnmeldung>(1);
            __builder.CloseComponent();
        }
    }
}
