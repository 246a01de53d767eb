/*
 * Routes /profil, with an optional view segment and an optional integer message id, to the
 * participant profile component and hands both route values to it as parameters.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Shared;

namespace A1TeilnehmerLibrary.Pages
{
    [Microsoft.AspNetCore.Components.Route("/profil")]
    [Microsoft.AspNetCore.Components.Route("/profil/{View}")]
    [Microsoft.AspNetCore.Components.Route("/profil/{View}/{MessageId:int}")]
    public class Profil : TeilnehmerBasePage
    {     
        /// <summary>
        /// Null on plain /profil, since no route segment sets it there.
        /// </summary>
        [Parameter]
        public string View { get; set; }
        /// <summary>
        /// Null whenever the route has no third segment.
        /// </summary>
        [Parameter]
        public int? MessageId { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Profil</h3>");
            builder.OpenComponent<TeilnehmerProfil>(1);
            builder.AddComponentParameter(2, "View", View);
            builder.AddComponentParameter(3, "MessageId", MessageId);
            builder.CloseComponent();
        }
    }
}
