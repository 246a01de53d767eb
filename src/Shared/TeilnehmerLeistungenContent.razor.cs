/*
 * Picks one list of a participant's achievements by the Id of the bound content template item and
 * renders one child component for it. The parent supplies one list per kind of achievement plus
 * the template item. BuildRenderTree switches on the Id and forwards only the matching list, and
 * for several views also a Lernzielform value that tells the child which kind it shows. Six child
 * component types are used, and one type can serve several Ids, told apart only by the list and
 * Lernzielform it receives. A null template item, or an Id with no case, renders nothing.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// Has no markup of its own: its whole output is the single child chosen in BuildRenderTree, so
    /// any change to what is shown for an Id belongs in that switch.
    /// </summary>
    public class TeilnehmerLeistungenContent : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Forwarded only for Id 0; the other bookable views are opened without it.
        /// </summary>
        [Parameter, EditorRequired] public bool UsePruefungsAnmeldung { get; set; }

        /// <summary>
        /// Only its Id is read. Although declared non-null with default!, it is read through ?. so
        /// a missing item leaves the component empty instead of throwing.
        /// </summary>
        [Parameter, EditorRequired] public ContentTemplateItem contentTemplateItem { get; set; } = default!;

        /// <summary>
        /// Each list is handed to the child as the same reference, not filtered or copied here;
        /// lists whose Id is not the current one are ignored for that render.
        /// </summary>
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Klausuren { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> MuendlichePruefungen { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Hausarbeiten { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Einsendearbeiten { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Fallstudien { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Projektarbeiten { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Webtests { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Webpruefungen { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Lehrprobe { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Unterrichtsentwuerfe { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Praesentationen { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Lizenzen { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Zertifikate { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Praxisphasen { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Abschlussarbeiten { get; set; } = default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Ausbildungsnachweise { get; set; } = default!;
        /// <summary>
        /// Read only by Id 17, the case labelled Atteste.
        /// </summary>
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> AngemeldeteLeistungen { get; set; }= default!;
        [Parameter, EditorRequired] public List<TeilnehmerLeistung> Uebungsklausuren { get; set; }= default!;

        /// <summary>
        /// Builds the tree in code rather than from markup. Each integer passed to Open/Add is a
        /// sequence number Blazor's diff uses to match frames between renders; they are fixed
        /// literals, unique and rising in source order, so switching from one Id to another never
        /// lines up the old child's frames with the new one's. Computed or reused numbers would
        /// break that matching.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Because of ?. the switch value is null when no template item is bound; null and any
            // Id outside 0 to 17 match no case, so the tree stays empty.
            switch (contentTemplateItem?.Id)
            {
                case 0: // Klausuren
                    // Open, parameters, then Close must stay in this order: AddComponentParameter
                    // is only valid while the component frame is open.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerBuchbareLeistungen>(0);
                    __builder.AddComponentParameter(1, "TeilnehmerLeistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Klausuren));
                    // The string is matched by name against the child's parameters, so it must
                    // keep the child's spelling exactly as written here, or setting parameters
                    // fails at runtime.
                    __builder.AddComponentParameter(2, "UsePrufungsanmeldung", (bool)(UsePruefungsAnmeldung));
                    __builder.CloseComponent();
                    break;
                case 1: // Muendliche Prüfungen
                    // Same bookable view as Id 0 but opened without the registration flag, so the
                    // child receives no value for it.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerBuchbareLeistungen>(3);
                    __builder.AddComponentParameter(4, "TeilnehmerLeistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(MuendlichePruefungen));
                    __builder.CloseComponent();
                    break;
                case 2: // Hausarbeiten
                    // This upload view serves Ids 2, 3, 4, 5, 9, 13, 14 and 15. Only the list and
                    // the Lernzielform differ, e.g. Id 3 shows Einsendearbeiten with
                    // ABGABE_ONLINECAMPUS and Id 14 shows Abschlussarbeiten with ABSCHLUSSARBEIT.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenMitUpload>(5);
                    __builder.AddComponentParameter(6, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Hausarbeiten));
                    __builder.AddComponentParameter(7, "Lernzielform", Lernzielform.HAUSARBEIT);
                    __builder.CloseComponent();
                    break;
                case 3: // Einsendearbeiten
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenMitUpload>(8);
                    __builder.AddComponentParameter(9, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Einsendearbeiten));
                    __builder.AddComponentParameter(10, "Lernzielform", Lernzielform.ABGABE_ONLINECAMPUS);
                    __builder.CloseComponent();
                    break;
                case 4: // Fallstudien
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenMitUpload>(11);
                    __builder.AddComponentParameter(12, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Fallstudien));
                    __builder.AddComponentParameter(13, "Lernzielform", Lernzielform.FALLSTUDIE);
                    __builder.CloseComponent();
                    break;
                case 5: // Projektarbeit
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenMitUpload>(14);
                    __builder.AddComponentParameter(15, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Projektarbeiten));
                    __builder.AddComponentParameter(16, "Lernzielform", Lernzielform.PROJEKTARBEIT);
                    __builder.CloseComponent();
                    break;
                case 6: // Webtests
                    // Web tests take one of two views by a setting that is read on every render:
                    // when ChangelogPlattformId is 2 they use the web-exam view also used by Id 7,
                    // otherwise the bookable view. The branches carry different sequence numbers
                    // (17 and 19), so a change of setting replaces the child rather than reusing
                    // it.
                    if (A1Settings.ChangelogPlattformId == 2)
                    {
                        __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerWebpruefungen>(17);
                        __builder.AddComponentParameter(18, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Webtests));
                        __builder.CloseComponent();
                    }
                    else
                    {
                        __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerBuchbareLeistungen>(19);
                        __builder.AddComponentParameter(20, "TeilnehmerLeistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Webtests));
                        __builder.CloseComponent();
                    }
                    break;
                case 7: // Webprüfungen
                    // Unlike Id 6, web exams get this view with no setting check.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerWebpruefungen>(21);
                    __builder.AddComponentParameter(22, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Webpruefungen));
                    __builder.CloseComponent();
                    break;
                case 8: // Lehrprobe
                    // Ids 8 and 10 reuse the bookable view without the registration flag, as Id 1
                    // does.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerBuchbareLeistungen>(23);
                    __builder.AddComponentParameter(24, "TeilnehmerLeistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Lehrprobe));
                    __builder.CloseComponent();
                    break;
                case 9: // Unterrichtsentwürfe
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenMitUpload>(25);
                    __builder.AddComponentParameter(26, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Unterrichtsentwuerfe));
                    __builder.AddComponentParameter(27, "Lernzielform", lorvirex.AcademyOne.Models.Core.Enums.Lernzielform.UNTERRICHTSENTWURF);
                    __builder.CloseComponent();
                    break;
                case 10: // Präsentationen
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerBuchbareLeistungen>(28);
                    __builder.AddComponentParameter(29, "TeilnehmerLeistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Praesentationen));
                    __builder.CloseComponent();
                    break;
                case 11: // Lizenzen
                    // Licences and certificates share one view; Id 11 passes LIZENZANFORDERUNG
                    // with Lizenzen, Id 12 passes ZERTIFIKATSANFORDERUNG with Zertifikate.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenLizenzenZertifikate>(30);
                    __builder.AddComponentParameter(31, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Lizenzen));
                    __builder.AddComponentParameter(32, "Lernzielform", lorvirex.AcademyOne.Models.Core.Enums.Lernzielform.LIZENZANFORDERUNG);
                    __builder.CloseComponent();
                    break;
                case 12: // Zertifikate
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenLizenzenZertifikate>(33);
                    __builder.AddComponentParameter(34, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Zertifikate));
                    __builder.AddComponentParameter(35, "Lernzielform", lorvirex.AcademyOne.Models.Core.Enums.Lernzielform.ZERTIFIKATSANFORDERUNG);
                    __builder.CloseComponent();
                    break;
                case 13: // Praxisphasen
                    // Ids 13 and 15 both go to the upload view; the two Lernzielform values passed
                    // with them, PRAXISPHASENBERICHT_TESTATHEFT and
                    // NACHWEIS_UEBER_DURCHGEFUEHRTE_PRAXISPHASEN, are the only thing beyond the
                    // list that sets them apart.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenMitUpload>(36);
                    __builder.AddComponentParameter(37, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Praxisphasen));
                    __builder.AddComponentParameter(38, "Lernzielform", lorvirex.AcademyOne.Models.Core.Enums.Lernzielform.PRAXISPHASENBERICHT_TESTATHEFT);
                    __builder.CloseComponent();
                    break;
                case 14: // Abschlussarbeiten
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenMitUpload>(39);
                    __builder.AddComponentParameter(40, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Abschlussarbeiten));
                    __builder.AddComponentParameter(41, "Lernzielform", lorvirex.AcademyOne.Models.Core.Enums.Lernzielform.ABSCHLUSSARBEIT);
                    __builder.CloseComponent();
                    break;
                case 15: // Ausbildungsnachweise
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenMitUpload>(42);
                    __builder.AddComponentParameter(43, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Ausbildungsnachweise));
                    __builder.AddComponentParameter(44, "Lernzielform", lorvirex.AcademyOne.Models.Core.Enums.Lernzielform.NACHWEIS_UEBER_DURCHGEFUEHRTE_PRAXISPHASEN);
                    __builder.CloseComponent();
                    break;
                case 16: // Übungsklausuren
                    // This view is used by no other case. Lernzielform is added before the list
                    // here, the reverse of the upload cases; the order has no effect because
                    // parameters are bound by name.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungen>(45);
                    __builder.AddComponentParameter(46, "Lernzielform", Lernzielform.UEBUNGSKLAUSUR);
                    __builder.AddComponentParameter(47, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(Uebungsklausuren));
                    __builder.CloseComponent();
                    break;
                case 17: // Atteste
                    // Id 17 forwards AngemeldeteLeistungen, the only case that reads that list.
                    __builder.OpenComponent<A1TeilnehmerLibrary.Shared.TeilnehmerLeistungenAtteste>(48);
                    __builder.AddComponentParameter(49, "Leistungen", (global::System.Collections.Generic.List<lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer.TeilnehmerLeistung>)(AngemeldeteLeistungen));
                    __builder.CloseComponent();
                    break;

            }
        }
    }
}
