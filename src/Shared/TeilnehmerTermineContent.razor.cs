/*
 * Renders one child component chosen by the Id of the passed ContentTemplateItem. Id 0 shows the
 * booked dates, Ids 1 and 2 show bookable dates for two different sets of seminar forms, and Ids 4
 * to 6 show bookable modules narrowed to one module type. Any other Id, including 3 or a null
 * item, renders nothing. The parent's booking and cancellation callbacks are forwarded to
 * whichever child is shown, so those actions are reported upward rather than handled here. The
 * module lists are refiltered from BuchbareModule on every render, so a new list from the parent
 * takes effect at the next render.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core;
using lorvirex.AcademyOne.Models.Core;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Linq;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerTermineContent : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Pass each ContentTemplateItem individually
        /// </summary>
        [Parameter, EditorRequired]
        public ContentTemplateItem contentTemplateItem { get; set; }

        [Parameter, EditorRequired]
        public EventCallback<TemplateStudiengangModulViewModel> OnModulGebucht { get; set; }

        [Parameter, EditorRequired]
        public ModulbuchungSettingsViewModel ModulbuchungSettings { get; set; }

        [Parameter, EditorRequired]
        public EventCallback<TeilnehmerEvent> OnVeranstaltungGebucht { get; set; }

        [Parameter, EditorRequired]
        public EventCallback<TeilnehmerSeminarEinheitViewModel> OnTeilnehmerSeminarAbgemeldet { get; set; }

        /// <summary>
        /// Optional; only the booked-dates view for Id 0 receives it.
        /// </summary>
        [Parameter]
        public int? SeminarEinheitId { get; set; }
        public GebuchteTermine gebuchteTermine { get; set; }

        /// <summary>
        /// Builds a new single-entry list on every access, so each render hands the Id 2 view its
        /// own list of just the online tutorial form.
        /// </summary>
        private List<SeminarFormen> SeminarFormenOnlineTutorium
        {
            get
            {
                return new List<SeminarFormen>()
                {
                    SeminarFormen.Onlinetutorium
                };
            }
        }

        /// <summary>
        /// The three seminar forms for the Id 1 view; like the tutorial list, this is rebuilt on
        /// each access instead of being shared between renders.
        /// </summary>
        private List<SeminarFormen> SeminarFormenSeminar
        {
            get
            {
                return new List<SeminarFormen>()
                {
                    SeminarFormen.Liveonline,
                    SeminarFormen.Praesenzseminar,
                    SeminarFormen.OnlineSeminar
                };
            }
        }

        /// <summary>
        /// Compares the integer ModulTypId with the enum value cast to int. For example, modules
        /// typed WahlPflicht, Wahlergaenzung and WahlPflicht yield the first and third. An empty
        /// BuchbareModule yields an empty list.
        /// </summary>
        private List<TemplateStudiengangModulViewModel> BuchbareWahlModule
        {
            get
            {
                return this.BuchbareModule.Where(bm => bm.ModulTypId == (int)ModulTyp.WahlPflicht).ToList();
            }
        }

        private List<TemplateStudiengangModulViewModel> BuchbareWahlErgaenzungsmodule
        {
            get
            {
                return this.BuchbareModule.Where(bm => bm.ModulTypId == (int)ModulTyp.Wahlergaenzung).ToList();
            }
        }

        private List<TemplateStudiengangModulViewModel> BuchbareWahlVertiefungsmodule
        {
            get
            {
                return this.BuchbareModule.Where(bm => bm.ModulTypId == (int)ModulTyp.Wahlvertiefung).ToList();
            }
        }

        /// <summary>
        /// Starts as an empty list, so the three filters return empty lists if the parent never
        /// assigns one.
        /// </summary>
        [Parameter, EditorRequired]
        public List<TemplateStudiengangModulViewModel> BuchbareModule { get; set; } = new List<TemplateStudiengangModulViewModel>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // With a null item the switch value is null and matches no case, so the component
            // renders no markup at all.
            switch (contentTemplateItem?.Id)
            {
                // Sequence numbers run 0 to 29 without reuse across the cases, so the render diff
                // treats the component opened by each branch as a distinct frame.
                case 0:
                    builder.OpenComponent<GebuchteTermine>(0);
                    // The date filter is hidden only when the platform is exactly "DORBEDEX"; a
                    // null AppSettings or Plattform still shows it.
                    builder.AddComponentParameter(1, "ShowDatumFilter", AppSettings?.Plattform != "DORBEDEX");
                    builder.AddComponentParameter(2, "OnTeilnehmerSeminarAbgemeldet", EventCallback.Factory.Create<TeilnehmerSeminarEinheitViewModel>(this, OnTeilnehmerSeminarAbgemeldet));
                    builder.AddComponentParameter(3, "SeminarEinheitId", SeminarEinheitId);
                    builder.CloseComponent();
                    break;
                case 1:
                    builder.OpenComponent<BuchbareTermine>(4);
                    builder.AddComponentParameter(5, "OnVeranstaltungGebucht", EventCallback.Factory.Create<TeilnehmerEvent>(this, OnVeranstaltungGebucht));
                    builder.AddComponentParameter(6, "SeminarFormen", SeminarFormenSeminar);
                    builder.CloseComponent();
                    break;
                case 2:
                    builder.OpenComponent<BuchbareTermine>(7);
                    builder.AddComponentParameter(8, "OnVeranstaltungGebucht", EventCallback.Factory.Create<TeilnehmerEvent>(this, OnVeranstaltungGebucht));
                    builder.AddComponentParameter(9, "SeminarFormen", SeminarFormenOnlineTutorium);
                    builder.CloseComponent();
                    break;
                case 4:
                    builder.OpenComponent<BuchbareModule>(10);
                    builder.AddComponentParameter(11, "BuchbareModuls", BuchbareWahlModule);
                    builder.AddComponentParameter(12, "ModulBuchungSettings", ModulbuchungSettings);
                    // The module type is passed as a nullable ModulTyp, and each module case
                    // passes the same type it filtered by.
                    builder.AddComponentParameter(13, "Modultyp", (ModulTyp?)ModulTyp.WahlPflicht);
                    builder.AddComponentParameter(14, "OnModulGebucht", EventCallback.Factory.Create<TemplateStudiengangModulViewModel>(this, OnModulGebucht));
                    // The ?. chain plus == true yields false when CampusTeilnehmer or its
                    // CurrentKurs is null, so ECTS values appear only for a course that is known
                    // to be a Hochschule course.
                    builder.AddComponentParameter(15, "ShowECTS", CampusTeilnehmer?.CurrentKurs?.IsHochschule == true);
                    builder.CloseComponent();
                    break;
                case 5:
                    builder.OpenComponent<BuchbareModule>(16);
                    builder.AddComponentParameter(17, "BuchbareModuls", BuchbareWahlErgaenzungsmodule);
                    builder.AddComponentParameter(18, "ModulBuchungSettings", ModulbuchungSettings);
                    builder.AddComponentParameter(19, "Modultyp", (ModulTyp?)ModulTyp.Wahlergaenzung);
                    // Of the three module views, only the Wahlergaenzung one shows module prices,
                    // and it never shows ECTS, whatever the course.
                    builder.AddComponentParameter(20, "ShowModulPreis", true);
                    builder.AddComponentParameter(21, "OnModulGebucht", EventCallback.Factory.Create<TemplateStudiengangModulViewModel>(this, OnModulGebucht));
                    builder.AddComponentParameter(22, "ShowECTS", false);
                    builder.CloseComponent();
                    break;
                case 6:
                    builder.OpenComponent<BuchbareModule>(23);
                    builder.AddComponentParameter(24, "BuchbareModuls", BuchbareWahlVertiefungsmodule);
                    builder.AddComponentParameter(25, "ModulBuchungSettings", ModulbuchungSettings);
                    builder.AddComponentParameter(26, "Modultyp", (ModulTyp?)ModulTyp.Wahlvertiefung);
                    builder.AddComponentParameter(27, "ShowModulPreis", false);
                    builder.AddComponentParameter(28, "OnModulGebucht", EventCallback.Factory.Create<TemplateStudiengangModulViewModel>(this, OnModulGebucht));
                    builder.AddComponentParameter(29, "ShowECTS", CampusTeilnehmer?.CurrentKurs?.IsHochschule == true);
                    builder.CloseComponent();
                    break;
            }
        }
    }
}
