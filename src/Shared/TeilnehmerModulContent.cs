/*
 * Renders one section of a module page, chosen by contentTemplateItem.Id. Each known id maps to a
 * child component, which receives the module's ids or data from TeilnehmerModulItem. A null or
 * unknown id renders a "Not Implemented" placeholder. Some sections render only for certain campus
 * roles. The unenrollment section wires a button to ModulAbmelden, which shows a loader while it
 * calls the service and, on success, navigates to the module list with a forced reload.
 */
using A1TeilnehmerLibrary.Classes;
using Blazored.Video;
using lorvirex.AcademyOne.DomainLayer.Core;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public class TeilnehmerModulContent : TeilnehmerComponentBaseClass
{
    [Parameter, EditorRequired]
    public ContentTemplateItem contentTemplateItem { get; set; }
    [Parameter, EditorRequired]
    public TeilnehmerModulDetailsViewModel TeilnehmerModulItem { get; set; }

    [Parameter]
    public string WindowHeight { get; set; } = "";
    /// <summary>
    /// Each access builds a new list. Its single key is the same one the unenrollment section
    /// passes to A1InfoText.
    /// </summary>
    public static List<string> A1TexteKeysRequired => new List<string>
    {
        "TeilnehmerCampus_Modul_Abmeldung_Text"
    };

    [Inject]
    private NavigationManager navigationManager { get; set; }

    /// <summary>
    /// Controls the loader overlay in section 14; ModulAbmelden sets it only for the time the
    /// service call takes.
    /// </summary>
    private bool isLoadingModulBuchen { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null contentTemplateItem or Id falls to default, as does id 12, which has no case.
        // Sequence numbers stay unique across all branches, so the renderer can tell the branches'
        // frames apart when the section changes. Sections 0, 1, 6, 10 and 14 also key their root
        // component by the id.
        switch (contentTemplateItem?.Id)
        {
            case 0:
                builder.OpenComponent<TelerikStackLayout>(0);
                builder.AddComponentParameter(1, "Orientation", StackLayoutOrientation.Vertical);
                builder.AddComponentParameter(2, "Spacing", "8px");
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
                {
                    // The semester line appears only when campusRolle is Teilnehmer and
                    // isHochschule is set.
                    if (campusRolle == CampusRolle.Teilnehmer && isHochschule)
                    {
                        content.OpenElement(4, "div");
                        content.AddContent(5, "Semester:");
                        content.AddContent(6, TeilnehmerModulItem?.Semester);
                        content.CloseElement();
                    }
                    content.OpenElement(7, "div");
                    content.OpenElement(8, "span");
                    content.AddAttribute(9, "class", TeilnehmerModulItem?.ModulTypBadgeCss);
                    content.AddContent(10, "Typ: ");
                    content.AddContent(11, TeilnehmerModulItem?.ModulTyp);
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(12, "\r\n            ");
                    content.OpenElement(13, "div");
                    content.AddMarkupContent(14, "\r\n                Note: ");
                    // The N1 format gives one decimal place in the current culture: a note of 1.7
                    // shows as "1.7", or "1,7" under German culture. A null note yields an empty
                    // string.
                    content.AddContent(15, $"{TeilnehmerModulItem?.Note:N1}");
                    content.CloseElement();
                }));
                // contentTemplateItem is known to be non-null here, because its Id matched case 0.
                builder.SetKey(contentTemplateItem.Id);
                builder.CloseComponent();
                break;
            case 1:
                builder.OpenComponent<TeilnehmerLehreinheiten>(16);
                builder.AddComponentParameter(17, "ModulId", TeilnehmerModulItem?.ModulId);
                builder.SetKey(contentTemplateItem.Id);
                builder.CloseComponent();
                break;
            case 2:
                builder.OpenComponent<TeilnehmerPodcasts>(18);
                builder.AddComponentParameter(19, "ModulId", TeilnehmerModulItem?.ModulId);
                builder.CloseComponent();
                break;
            case 3:
                builder.OpenComponent<TeilnehmerVideoList>(20);
                builder.AddComponentParameter(21, "ModulId", TeilnehmerModulItem?.ModulId);
                // The template item's Count is passed on as the number of online lectures.
                builder.AddComponentParameter(22, "CountOnlineVorlesungen", contentTemplateItem.Count);
                builder.CloseComponent();
                break;
            case 4:
                builder.OpenComponent<TeilnehmerMaterialListe>(23);
                // Sections 4, 5, 7 and 11 all use TeilnehmerMaterialListe and differ only in the
                // document pool type and extra flags.
                builder.AddComponentParameter(24, "DokumentenPoolTyp", (DokumentPoolTypen?)DokumentPoolTypen.Modulmaterial);
                builder.AddComponentParameter(25, "ModulId", TeilnehmerModulItem?.ModulId);
                builder.CloseComponent();
                break;
            case 5:
                builder.OpenComponent<TeilnehmerMaterialListe>(26);
                builder.AddComponentParameter(27, "DokumentenPoolTyp", (DokumentPoolTypen?)DokumentPoolTypen.Literatur);
                builder.AddComponentParameter(28, "ModulId", TeilnehmerModulItem?.ModulId);
                builder.CloseComponent();
                break;
            case 6:
                // Dates are shown only to the Teilnehmer and Alumni roles; for any other role this
                // section renders nothing.
                if (campusRolle == CampusRolle.Teilnehmer || campusRolle == CampusRolle.Alumni)
                {
                    builder.OpenComponent<TeilnehmerTermineList>(29);
                    builder.AddComponentParameter(30, "TeilnehmerModulId", TeilnehmerModulItem?.TeilnehmerModulId);
                    builder.AddComponentParameter(31, "ShowDatumFilter", false);
                    builder.AddComponentParameter(32, "ShowToolbar", false);
                    builder.SetKey(contentTemplateItem.Id);
                    builder.CloseComponent();
                }
                break;
            case 7:
                builder.OpenComponent<TeilnehmerMaterialListe>(35);
                builder.AddComponentParameter(36, "DokumentenPoolTyp", (DokumentPoolTypen?)DokumentPoolTypen.Aufgaben);
                // Only the task pool asks the list to compute download information and to show
                // each item's release date.
                builder.AddComponentParameter(37, "CalculateInfosForDownload", true);
                builder.AddComponentParameter(38, "ModulId", TeilnehmerModulItem?.ModulId);
                builder.AddComponentParameter(39, "ShowFreigabeDatum", true);
                builder.CloseComponent();
                break;
            case 8:
                builder.OpenComponent<TeilnehmerModulDozentDokumente>(33);
                builder.AddComponentParameter(34, "ModulId", TeilnehmerModulItem?.ModulId);
                builder.CloseComponent();
                break;
            case 9:
                if (campusRolle == CampusRolle.Teilnehmer || campusRolle == CampusRolle.Alumni)
                {
                    builder.OpenComponent<TeilnehmerLeistungenUebersicht>(40);
                    builder.AddComponentParameter(41, "TeilnehmerModulId", TeilnehmerModulItem?.TeilnehmerModulId);
                    // The grades overview is shown here without exam registration; registration is
                    // handled by section 13 through TeilnehmerModulAbschlusspruefung.
                    builder.AddComponentParameter(42, "UsePruefungsAnmeldung", false);
                    builder.CloseComponent();
                }
                break;
            case 10:
                builder.OpenComponent<Dozenten>(43);
                builder.AddComponentParameter(44, "DozentenList", TeilnehmerModulItem?.ModulDozenten);
                builder.AddComponentParameter(45, "ShowFunktion", true);
                builder.SetKey(contentTemplateItem.Id);
                builder.CloseComponent();
                break;
            case 11:
                builder.OpenComponent<TeilnehmerMaterialListe>(46);
                builder.AddComponentParameter(47, "DokumentenPoolTyp", (DokumentPoolTypen?)DokumentPoolTypen.Zusatzmaterial);
                builder.AddComponentParameter(48, "ModulId", TeilnehmerModulItem?.ModulId);
                builder.CloseComponent();
                break;
            case 13:
                builder.OpenComponent<TeilnehmerModulAbschlusspruefung>(49);
                builder.AddComponentParameter(50, "TeilnehmerModulId", TeilnehmerModulItem?.TeilnehmerModulId);
                // The child loads data only when both this id and TeilnehmerModulId are non-null;
                // otherwise it shows its empty content.
                builder.AddComponentParameter(51, "SeminarTemplateId", TeilnehmerModulItem.ModulAbschlusspruefungSeminarId);
                builder.CloseComponent();
                break;
            case 14:
                // The loader is rendered ahead of the stack layout and is visible only while
                // isLoadingModulBuchen is true. Its text names the module being unenrolled from.
                builder.OpenComponent<TelerikLoaderContainer>(52);
                builder.AddComponentParameter(53, "Visible", isLoadingModulBuchen);
                builder.AddComponentParameter(54, "Text", "Die Buchung für das Modul \"" + TeilnehmerModulItem?.ModulTitel + "\" wird aufgehoben. Bitte warten...");
                builder.CloseComponent();
                builder.OpenComponent<TelerikStackLayout>(55);
                builder.AddComponentParameter(56, "Orientation", StackLayoutOrientation.Vertical);
                builder.AddComponentParameter(57, "Spacing", "16px");
                builder.AddAttribute(58, "ChildContent", (RenderFragment)(content =>
                {
                    // The info text and the button appear only when campusRolle is Teilnehmer and
                    // isHochschule is set; otherwise the stack layout is empty and only the hidden
                    // loader remains.
                    if (campusRolle == CampusRolle.Teilnehmer && isHochschule)
                    {
                        content.OpenElement(59, "div");
                        content.OpenComponent<A1InfoText>(60);
                        content.AddComponentParameter(61, "TextType", (A1TexteType?)A1TexteType.Campus);
                        content.AddComponentParameter(62, "TextKey", "TeilnehmerCampus_Modul_Abmeldung_Text");
                        // The text variant comes from the participant's current course; if either
                        // is null, a null variant is passed.
                        content.AddComponentParameter(63, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
                        content.CloseComponent();
                        content.CloseElement();
                        content.OpenElement(64, "div");
                        content.OpenComponent<TelerikButton>(65);
                        content.AddComponentParameter(66, "Id", "btnAbmeldenModul");
                        // The button icon is the template item's IconCssClass, passed as an
                        // object.
                        content.AddComponentParameter(67, "Icon", (object)contentTemplateItem.IconCssClass);
                        content.AddComponentParameter(68, "Title", "Abmelden");
                        content.AddComponentParameter(69, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModulAbmelden));
                        content.AddAttribute(70, "ChildContent", (RenderFragment)(buttonContent =>
                        {
                            buttonContent.AddContent(71, "Abmelden");
                        }));
                        content.CloseComponent();
                        content.CloseElement();
                    }
                }));
                builder.SetKey(contentTemplateItem.Id);
                builder.CloseComponent();
                break;
            default:
                builder.AddMarkupContent(72, "<span>Not Implemented</span>");
                break;
        }
    }

    /// <summary>
    /// Runs in this order: show the loader, call the service with the current course key, hide the
    /// loader, then show the result dialog. Because the flag is cleared before the dialog, the
    /// overlay is gone by the time the alert appears. On failure the page stays where it is, with
    /// only an alert.
    /// </summary>
    private async Task ModulAbmelden()
    {
        isLoadingModulBuchen = true;
        await InvokeAsync(StateHasChanged);

        // Only the response part of the returned tuple is used. The current course is assumed
        // non-null here.
        var response = (await teilnehmerService.RemoveTeilnehmerBuchbaresModulAsync(TeilnehmerModulItem, CampusTeilnehmer.CurrentKurs!.KursKey)).Item1;

        isLoadingModulBuchen = false;
        await InvokeAsync(StateHasChanged);

        if (response.IsSuccessStatusCode)
        {
            await Dialogs.AlertAsync($"Erfolgreich vom Modul \"{TeilnehmerModulItem?.ModulTitel}\" abgemeldet.", "Abmeldung");
            // After unenrolling, the page goes back to the module list, because this module's page
            // no longer applies. The page is loaded anew: /module itself keeps an opened module open.
            navigationManager.NavigateTo("module", true, false);
        }
        else
        {
            // The error dialog does not include details from the response.
            await Dialogs.AlertAsync($"Fehler bei der Abmeldung vom Modul.", "Fehler");
        }
    }
}
