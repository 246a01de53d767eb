/*
 * Picks one view of the student's file from contentTemplateItem.Id. Ids 0, 1 and 2 each show
 * StudentAkte for the open, in-progress or completed requirement lists of Akte. Id 3 shows the
 * contract list with its editor callback. Uploads are allowed for the first two lists only.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace A1TeilnehmerLibrary.Shared.Anmeldecenter;

public class StudentAkteContent : TeilnehmerComponentBaseClass
{
    [Parameter] public EventCallback<int?> OnOpenVertragsEditor { get; set; }
    [Parameter, EditorRequired] public ContentTemplateItem contentTemplateItem { get; set; }
    [Parameter, EditorRequired] public List<BildungspartnerOffenerVertragViewModel> Vertraege { get; set; }
    [Parameter, EditorRequired] public Akte Akte { get; set; }

    [Inject] private IAuthService authService { get; set; }
    [Inject] IServiceProvider serviceProvider { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null item, a null Id or any Id outside 0 to 3 matches no case, so nothing is rendered.
        switch (contentTemplateItem?.Id)
        {
            case 0:
                // Each branch uses its own sequence numbers, so switching tabs replaces the
                // StudentAkte instance instead of reusing the previous one with new parameters.
                builder.OpenComponent<StudentAkte>(0);
                // If Akte is null, the list passed is null, and StudentAkte then renders nothing
                // rather than its default empty list.
                builder.AddComponentParameter(1, "Voraussetzungen", Akte?.OffeneVoraussetzungen);
                builder.AddComponentParameter(2, "CanUpload", true);
                builder.CloseComponent();
                break;
            case 1:
                builder.OpenComponent<StudentAkte>(3);
                builder.AddComponentParameter(4, "Voraussetzungen", Akte?.BearbeiteteVoraussetzungen);
                builder.AddComponentParameter(5, "CanUpload", true);
                builder.CloseComponent();
                break;
            case 2:
                builder.OpenComponent<StudentAkte>(6);
                builder.AddComponentParameter(7, "Voraussetzungen", Akte?.AbeschlosseneVoraussetzungen);
                // Completed requirements are read-only, so uploading is switched off only for this
                // list.
                builder.AddComponentParameter(8, "CanUpload", false);
                builder.CloseComponent();
                break;
            case 3:
                builder.OpenComponent<VertragsListe>(9);
                builder.AddComponentParameter(10, "VertraegeList", Vertraege);
                // Passes the parent's OnOpenVertragsEditor through, so a click in VertragsListe
                // reaches the parent with its nullable int argument.
                builder.AddComponentParameter(11, "OnOpenVertragsEditor", EventCallback.Factory.Create<int?>(this, OnOpenVertragsEditor));
                builder.CloseComponent();
                break;
        }
    }
}
