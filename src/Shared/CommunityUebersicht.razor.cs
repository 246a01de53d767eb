/*
 * Renders the body of one community section. BuildRenderTree reads the Id of contentTemplateItem
 * and places an AnsprechpartnerListe or a TeilnehmerListe component. It renders nothing when the
 * item is null or its Id matches neither enum value.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Models;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel.DataAnnotations;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerCommunityContent : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The pattern is false when contentTemplateItem is null, so an unset parameter renders
            // nothing instead of throwing.
            if (contentTemplateItem?.Id is int i)
            {
                switch (i)
                {
                    case (int)TemplateContentNames.Ansprechpartner:
                        __builder.OpenComponent<AnsprechpartnerListe>(0);
                        __builder.CloseComponent();
                        break;
                    case (int)TemplateContentNames.Teilnehmer:
                        __builder.OpenComponent<TeilnehmerListe>(1);
                        __builder.CloseComponent();
                        break;
                }
            }
        }
        [Parameter, EditorRequired]
        public ContentTemplateItem contentTemplateItem { get; set; }
    }
}
