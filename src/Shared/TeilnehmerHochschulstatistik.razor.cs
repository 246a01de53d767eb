/*
 * Shows the university statistics form for a HochschulstatistikTeilnehmerViewModel, with the model
 * and every choice list coming in as parameters from the parent. The component itself loads
 * nothing and stores nothing. Changing the kind of enrolment may raise the Zweitstudium notice.
 * OnValidSubmitHandler only invokes FinishedHochschulstatistik, so saving the answers is left to
 * whoever handles that callback.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// The university statistics form: each answer is chosen from a list the page loads, and a
    /// valid form is handed back to the page through FinishedHochschulstatistik.
    /// </summary>
    public partial class TeilnehmerHochschulstatistik : TeilnehmerComponentBaseClass
    {
        [Parameter]
        public HochschulstatistikTeilnehmerViewModel Hochschulstatistik { get; set; }

        [Parameter]
        public List<HochschulstatistikListBaseViewModel> Einschreibungsarten { get; set; }

        [Parameter]
        public List<HochschulstatistikListZugangsberechtigungViewModel> Schularten { get; set; }

        [Parameter]
        public List<HochschulstatistikListLandViewModel> Laender { get; set; }

        [Parameter]
        public List<HochschulstatistikListStadtViewModel> Schulorte { get; set; }

        [Parameter]
        public List<HochschulstatistikListAbschlussViewModel> Abschluesse { get; set; }

        [Parameter]
        public List<HochschulstatistikListHochschuleViewModel> Hochschulen { get; set; }

        [Parameter]
        public List<HochschulstatistikListBaseViewModel> Semester { get; set; }

        [Parameter]
        public List<HochschulstatistikListBaseViewModel> Notenliste { get; set; }

        [Parameter]
        public List<HochschulstatistikListBaseViewModel> Ergebnisliste { get; set; }

        [Parameter]
        public List<HochschulstatistikListBaseViewModel> Unterbrechungsarten { get; set; }

        [Parameter]
        public List<HochschulstatistikListStudienfachViewModel> Studienfachliste { get; set; }

        /// <summary>Raised when "Zweitstudium" is chosen as the kind of enrolment.</summary>
        [Parameter]
        public EventCallback ShowHinweisZeitstudium { get; set; }

        [Parameter]
        public EventCallback FinishedHochschulstatistik { get; set; }

        private bool isSmallDown { get; set; } = false;

        private async Task EinschreibungsartChanged(object value)
        {
            // The value arrives as object, and "value as int?" gives null for anything that is not
            // a boxed int, so then no entry matches. The check depends on the label matching
            // "Zweitstudium" exactly. With duplicate Ids, only the first entry counts, and a null
            // list raises nothing.
            if (Einschreibungsarten?.FirstOrDefault(e => e.Id == value as int?)?.Bezeichnung == "Zweitstudium")
            {
                await ShowHinweisZeitstudium.InvokeAsync();
            }
        }

        private async Task OnValidSubmitHandler()
        {
            // An EventCallback that no parent bound does nothing when invoked, so without a
            // handler the submit has no effect.
            await FinishedHochschulstatistik.InvokeAsync();
        }
    }
}
