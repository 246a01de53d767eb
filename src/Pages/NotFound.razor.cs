/*
 * Static page at /notFound that shows one alert paragraph linking to the start page; it derives
 * from ComponentBase, not the participant base page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace A1TeilnehmerLibrary.Pages;

[Microsoft.AspNetCore.Components.Route("/notFound")]
public class NotFound : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<p role=\"alert\">Diese Seite existiert nicht, klicke <a href=\"/\">hier</a> um auf die Startseite zu gelangen.</p>");
    }
}
