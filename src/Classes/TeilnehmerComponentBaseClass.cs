/*
 * Base class for participant components. Like the page base, it passes CampusTeilnehmer and
 * A1Settings through to the cascaded parameter object, and it adds values derived from the current
 * course. The role, the university flag and the participant wrapper are recomputed on each read,
 * so they follow whichever participant is currently cascaded.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.Services;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Settings;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Classes
{
    public class TeilnehmerComponentBaseClass : ComponentBase
    {
        public const string ServiceErrorMessage = "Fehler bei der Verbindung zum Datendienst! Bitte versuche es später noch einmal.";
        /// <summary>
        /// Storage key name whose value is the same as its identifier.
        /// </summary>
        public const string KursKeyStorageKey = "KursKeyStorageKey";

        [CascadingParameter]
        public required DialogFactory Dialogs { get; set; }

        [Inject]
        public required IConfiguration Configuration { get; set; }

        [Inject]
        public required IDocumentService documentService { get; set; }

        [Inject]
        public FontAwesomeIconClasses fontawesome { get; set; }

        [Inject]
        public required TexteHttpClient texteService { get; set; }

        [CascadingParameter]
        public required TeilnehmerCampusCascadingParameter CascadingParameter { get; set; }

        public required CampusTeilnehmerViewModel CampusTeilnehmer
        {
            get => CascadingParameter.CampusTeilnehmer;
            set => CascadingParameter.CampusTeilnehmer = value;
        }

        public A1SettingsCollection? A1Settings
        {
            get => CascadingParameter.A1Settings;
            set => CascadingParameter.A1Settings = value;
        }

        [Inject]
        public required ITeilnehmerHttpClient teilnehmerService { get; set; }

        [CascadingParameter]
        public AppSettings? AppSettings { get; set; }

        public string DefaultPosterPath
        {
            get => "_content/A1BlazorThemeLibrary/themes/" + AppSettings?.Plattform + "/img/poster.jpg";
        }

        /// <summary>
        /// Builds a new wrapper on every access, so two reads never return the same instance.
        /// </summary>
        public BaseTeilnehmer baseTeilnehmer => new BaseTeilnehmer(CampusTeilnehmer);

        /// <summary>
        /// Falls back to false when there is no participant or no current course; campusRolle falls
        /// back to the enum default in the same case.
        /// </summary>
        public bool isHochschule => CampusTeilnehmer?.CurrentKurs?.IsHochschule ?? false;
        public CampusRolle campusRolle => CampusTeilnehmer?.CurrentKurs?.Rolle ?? default;

        /// <summary>
        /// BaseAddress is joined as it is, so it must end in a slash; for example, a base of "/x/"
        /// yields "/x/api/upload/save".
        /// </summary>
        public string UploadSaveUrl => teilnehmerService.BaseAddress + "api/upload/save";
    }
}
