/*
 * Loads one participant module's details when the component starts and builds the list of content
 * sections shown for it. `OnInitializedAsync` passes the id to `LoadTeilnehmerModul`. That method
 * fetches through `teilnehmerService`, stores the result in `TeilnehmerModulItem` and then calls
 * `initContentTemplates`. On failure it shows an alert and clears the item instead.
 * `initContentTemplates` derives each section's title, count and visibility from the loaded
 * details and the settings, then re-points `ExpandedItems` at the matching new instance.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerModul : TeilnehmerComponentBaseClass
    {
        [Parameter, EditorRequired] public Guid? TeilnehmerModulId { get; set; }
        [Parameter, EditorRequired] public TeilnehmerModulBaseViewModel SelectedTeilnehmerBaseModul { get; set; } = default!;
        [Parameter] public string WindowHeight { get; set; } = "";
        [Parameter, EditorRequired] public EventCallback CloseTeilnehmerModul { get; set; }
        private bool isLoadingModul { get; set; } = false;
        private TeilnehmerModulDetailsViewModel? TeilnehmerModulItem { get; set; }
        private bool isSmallDown { get; set; } = false;
        private bool isMediumUp { get; set; } = false;
        protected override async Task OnInitializedAsync()
        {
            // With a null id nothing is requested, `TeilnehmerModulItem` stays null and
            // `contentTemplateItems` stays empty.
            if (TeilnehmerModulId is not null)
            {
                await LoadTeilnehmerModul(TeilnehmerModulId.Value);
            }
        }
        private async Task LoadTeilnehmerModul(Guid teilnehmerModulId)
        {

            // The flag is set before the await and cleared after either branch, so it is true
            // while the request is pending.
            isLoadingModul = true;

            var (response, teilnehmerModulDetails) = await teilnehmerService.GetTeilnehmerModulDetailsAsync(teilnehmerModulId, false);
            // A success status alone is not enough; a successful response with null details takes
            // the error branch.
            if (response.IsSuccessStatusCode && teilnehmerModulDetails is not null)
            {
                TeilnehmerModulItem = teilnehmerModulDetails;
                // This runs only after `TeilnehmerModulItem` is assigned, because every title,
                // count and visibility rule below reads it.
                initContentTemplates();
            }
            else
            {
                await Dialogs.AlertAsync("Fehler bei der Ermittlung der Moduldetails.", "Fehler");
                TeilnehmerModulItem = null;
            }
            isLoadingModul = false;

        }
        /// <summary>
        /// Replaced as a whole by `initContentTemplates`, never modified in place.
        /// </summary>
        private List<ContentTemplateItem> contentTemplateItems { get; set; } = new();
        public IEnumerable<object> ExpandedItems { get; set; } = new List<object>();
        public int ActiveTabIndex { get; set; } = 0;
        protected void initContentTemplates()
        {

            var _contentTemplateItems = new List<ContentTemplateItem>();

            // "Allgemeines" needs both a non-empty description and `isHochschule`. A null
            // `TeilnehmerModulItem` makes `IsNullOrEmpty` true, so the section is hidden.
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 0, Title = "Allgemeines", IconCssClass = fontawesome.Information, Visible = !string.IsNullOrEmpty(TeilnehmerModulItem?.Beschreibung) && isHochschule });
            // A lifted comparison such as null > 0 is false, so a missing count hides its section
            // just like a count of zero.
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 1, Count = TeilnehmerModulItem?.CountLehreinheiten, Title = "Studienhefte", IconCssClass = fontawesome.Lehreinheiten, Visible = TeilnehmerModulItem?.CountLehreinheiten > 0 });
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 2, Count = TeilnehmerModulItem?.CountPodcasts, Title = "Podcasts", IconCssClass = fontawesome.Podcast, Visible = TeilnehmerModulItem?.CountPodcasts > 0 });
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 3, Count = TeilnehmerModulItem?.CountOnlineVorlesungen, Title = "Online-Vorlesungen", IconCssClass = fontawesome.Videos, Visible = TeilnehmerModulItem?.CountOnlineVorlesungen > 0 });
            // A null `AppSettings` makes the comparison false, so the second spelling is used.
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 4, Count = TeilnehmerModulItem?.CountWebbbasedTrainings, Title = AppSettings?.Plattform == "DORBEDEX" ? "Web-Based-Training" : "Webbased-Training", IconCssClass = fontawesome.WebBasedTraining, Visible = TeilnehmerModulItem?.CountWebbbasedTrainings > 0 });
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 5, Count = TeilnehmerModulItem?.CountWebbcasts, Title = "Webcast", IconCssClass = fontawesome.WebCast, Visible = TeilnehmerModulItem?.CountWebbcasts > 0 });
            // The two nullable counts are summed with lifted addition. For example, 2 + 1 gives
            // Count 3 and the section is visible. If either count is null, the sum is null and the
            // section is hidden.
            _contentTemplateItems.Add(new ContentTemplateItem
            {
                Id = 6,
                Count = TeilnehmerModulItem?.CountModulVeranstaltungen + TeilnehmerModulItem?.CountModulveranstaltungenBuchbar,
                Title = "Veranstaltungen",
                IconCssClass = fontawesome.Veranstaltungen,
                Visible = (TeilnehmerModulItem?.CountModulVeranstaltungen + TeilnehmerModulItem?.CountModulveranstaltungenBuchbar) > 0
            });
            // `isHochschule` switches this title between "Aktuelle Informationen" and
            // "Arbeitsmaterialien".
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 7, Count = TeilnehmerModulItem?.CountArbeitsunterlagen, Title = isHochschule ? "Aktuelle Informationen" : "Arbeitsmaterialien", IconCssClass = fontawesome.Arbeitsunterlagen, Visible = TeilnehmerModulItem?.CountArbeitsunterlagen > 0 });
            // Only this entry falls back to a Count of 0; the other counts stay null when the
            // details are missing. Visibility also needs `UseModulDozentDokumente`, which counts
            // as false when `A1Settings` is null.
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 8, Count = TeilnehmerModulItem?.CountDozentenDokumente ?? 0, Title = "Weiteres Studienmaterial", IconCssClass = fontawesome.AnAbmeldung, Visible = (A1Settings?.UseModulDozentDokumente ?? false) && TeilnehmerModulItem?.CountDozentenDokumente > 0 });
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 9, Count = TeilnehmerModulItem?.CountLeistungen, Title = "Prüfungsleistungen", IconCssClass = fontawesome.Pruefungsleistungen, Visible = TeilnehmerModulItem?.CountLeistungen > 0 });
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 10, Count = TeilnehmerModulItem?.CountModulDozenten, Title = "Dozierende", IconCssClass = fontawesome.Dozent, Visible = TeilnehmerModulItem?.CountModulDozenten > 0 });
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 11, Count = TeilnehmerModulItem?.CountWissenchecks, Title = "Wissenschecks", IconCssClass = fontawesome.WebBasedTraining, Visible = TeilnehmerModulItem?.CountWissenchecks > 0 });
            // No entry with Id 12 is created, so Ids are not list positions. This entry and the
            // next carry no Count.
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 13, Count = null, Title = "Abschlussprüfung", IconCssClass = fontawesome.Module, Visible = (A1Settings?.UseModulAbschlusspruefung ?? false) && (TeilnehmerModulItem?.HasModulAbschlusspruefung ?? false) });
            // All three conditions must hold: `ModulTypId` 2, a start date strictly after today,
            // and `IsInBuchungszeitraum`. A module starting today is therefore hidden.
            _contentTemplateItems.Add(new ContentTemplateItem { Id = 14, Count = null, Title = "Abmelden", IconCssClass = fontawesome.AnAbmeldung, Visible = TeilnehmerModulItem?.ModulTypId == 2 && TeilnehmerModulItem?.ModulStartDatum > DateTime.Today && (TeilnehmerModulItem?.IsInBuchungszeitraum ?? false) });

            contentTemplateItems = _contentTemplateItems;

            // `ExpandedItems` may still reference instances from before the rebuild. Only the
            // first one is kept, swapped for the new item with the same Id. If no new item has
            // that Id, `FirstOrDefault` yields null and the list holds a single null.
            if (ExpandedItems.Any())
            {
                var expandItem = ExpandedItems.First() as ContentTemplateItem;
                ExpandedItems = new List<ContentTemplateItem> { contentTemplateItems.FirstOrDefault(a => a.Id == expandItem.Id) };
            }

            return;
        }
    }
}
