/*
 * Base class for participant pages that gathers injected services and cascaded values.
 * CampusTeilnehmer and A1Settings hold no state of their own. They read and write the shared
 * cascading parameter object, so a change made by one page is seen by every component that
 * receives the same instance.
 */
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.Services;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Settings;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor;

namespace A1TeilnehmerLibrary.Classes
{
    public class TeilnehmerBasePage : ComponentBase
    {
        /// <summary>
        /// Message text for a failed connection to the data service.
        /// </summary>
        public const string ServiceErrorMessage = "Fehler bei der Verbindung zum Datendienst! Bitte versuchen Sie es später noch einmal.";

        [Inject]
        public required IDocumentService documentService { get; set; }

        [Inject]
        public required TexteHttpClient texteService { get; set; }

        [Inject]
        public required FontAwesomeIconClasses Fontawesome { get; set; }

        [Inject]
        public required ILocalStorageService LocalStorage { get; set; }

        [CascadingParameter]
        public required TeilnehmerCampusCascadingParameter CascadingParameter { get; set; }

        public required CampusTeilnehmerViewModel CampusTeilnehmer
        {
            // Dereferences CascadingParameter directly, so that parameter must be cascaded before
            // this property is read.
            get => CascadingParameter.CampusTeilnehmer;
            set => CascadingParameter.CampusTeilnehmer = value;
        }

        public A1SettingsCollection? A1Settings
        {
            get => CascadingParameter.A1Settings;
            set => CascadingParameter.A1Settings = value;
        }

        [CascadingParameter]
        public required DialogFactory Dialogs { get; set; }

        [CascadingParameter]
        public AppSettings? AppSettings { get; set; }

        public string DefaultPosterPath
        {
            // When AppSettings is missing, Plattform adds an empty segment, giving
            // "_content/A1BlazorThemeLibrary/themes//img/poster.jpg".
            get => "_content/A1BlazorThemeLibrary/themes/" + AppSettings?.Plattform + "/img/poster.jpg";
        }
    }
}
