/*
 * Serves the /hochschulstatistik page: it loads one participant's university-statistics record and
 * eleven lookup lists in parallel, then renders a TeilnehmerHochschulstatistik form fed with them.
 * While loading, a loader and a grid skeleton replace the form. The form calls back into the page
 * to show a one-time "Zweitstudium" notice or to submit the record. Submitting either thanks the
 * user and navigates to the root page, or reports the failure and stays. IsLoading is shared by
 * the initial load and the submit, so both hide the form the same way.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Pages
{
    [Route("/hochschulstatistik")]
    public class Hochschulstatistik : TeilnehmerBasePage
    {

        #region Properties

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private ITeilnehmerHttpClient teilnehmerHttpClient { get; set; }

        /// <summary>
        /// Placeholder until LoadHochschulstatistikListen replaces it with the server record, or
        /// with a new record keyed to the current participant when the server returns none.
        /// </summary>
        public HochschulstatistikTeilnehmerViewModel HochschulstatistikTeilnehmer { get; set; } = new HochschulstatistikTeilnehmerViewModel();

        /// <summary>
        /// The list properties start empty and are each replaced wholesale by the loaded result,
        /// not filled in place.
        /// </summary>
        public List<HochschulstatistikListBaseViewModel> Einschreibungsarten { get; set; } = new List<HochschulstatistikListBaseViewModel>();

        public List<HochschulstatistikListZugangsberechtigungViewModel> Schularten { get; set; } = new List<HochschulstatistikListZugangsberechtigungViewModel>();

        public List<HochschulstatistikListStadtViewModel> Schulorte { get; set; } = new List<HochschulstatistikListStadtViewModel>();

        public List<HochschulstatistikListLandViewModel> Laender { get; set; } = new List<HochschulstatistikListLandViewModel>();

        public List<HochschulstatistikListHochschuleViewModel> Hochschulen { get; set; } = new List<HochschulstatistikListHochschuleViewModel>();

        public List<HochschulstatistikListAbschlussViewModel> Abschluesse { get; set; } = new List<HochschulstatistikListAbschlussViewModel>();

        public List<HochschulstatistikListBaseViewModel> Semester { get; set; } = new List<HochschulstatistikListBaseViewModel>();

        public List<HochschulstatistikListBaseViewModel> Unterbrechungsarten { get; set; } = new List<HochschulstatistikListBaseViewModel>();

        public List<HochschulstatistikListBaseViewModel> Notenliste { get; set; } = new List<HochschulstatistikListBaseViewModel>();
        public List<HochschulstatistikListBaseViewModel> Ergebnisliste { get; set; } = new List<HochschulstatistikListBaseViewModel>();
        public List<HochschulstatistikListStudienfachViewModel> Studienfachliste { get; set; } = new List<HochschulstatistikListStudienfachViewModel>();

        private bool IsLoading { get; set; }

        /// <summary>
        /// Set by the form's callback; the notice dialog shows only while this is true and
        /// ShowHinweisFirst is false.
        /// </summary>
        private bool ShowHinweis { get; set; }

        /// <summary>
        /// Set once the user presses Ok and never reset, so the notice appears at most once per
        /// page instance. Trace: callback gives true/false (shown), Ok gives false/true (hidden), a
        /// second callback gives true/true (still hidden).
        /// </summary>
        private bool ShowHinweisFirst { get; set; }

        #endregion

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor's diffing can match elements
        /// between renders; keep each one constant and unique when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Hochschulstatistik</h3>\r\n\r\n");

            builder.OpenComponent<TelerikDialog>(1);
            builder.AddComponentParameter(2, "Visible", ShowHinweis && !ShowHinweisFirst);
            builder.AddComponentParameter(3, "Title", "Hochschulstatistik");
            // Content and buttons are passed as RenderFragment attributes, which TelerikDialog
            // renders inside its own layout.
            builder.AddAttribute(4, "DialogContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(5, "\r\n        Sie haben als aktuelle Einschreibungsart \"Zweitstudium\" gewählt.\r\n        <br>\r\n        Das bedeutet Sie haben bereits ein Studium in einem anderen Studiengang erfolgreich abgeschlossen!\r\n    ");
            }));
            builder.AddAttribute(6, "DialogButtons", (RenderFragment)(buttons =>
            {
                buttons.OpenComponent<TelerikButton>(7);
                // Clearing ShowHinweis and setting ShowHinweisFirst together closes the dialog and
                // suppresses any later reopening.
                buttons.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    ShowHinweis = false;
                    ShowHinweisFirst = true;
                }));
                buttons.AddAttribute(9, "ChildContent", (RenderFragment)(buttonContent =>
                {
                    buttonContent.AddContent(10, "Ok");
                }));
                buttons.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(11, "\r\n\r\n");

            builder.OpenComponent<TelerikLoaderContainer>(12);
            builder.AddComponentParameter(13, "Visible", IsLoading);
            builder.AddComponentParameter(14, "Text", "Lade Hochschulstatistik...");
            builder.CloseComponent();

            // The form is left out of the tree whenever IsLoading is true, including during
            // submission. It is added again afterwards with the page's current properties.
            if (!IsLoading)
            {
                builder.OpenComponent<A1InfoText>(15);
                builder.AddComponentParameter(16, "TextKey", "TeilnehmerCampus_Hochschulstatistik_Text");
                builder.AddComponentParameter(17, "TextType", (A1TexteType?)A1TexteType.TeilnehmerCampus);
                builder.CloseComponent();

                builder.OpenComponent<TeilnehmerHochschulstatistik>(18);
                builder.AddComponentParameter(19, "Hochschulstatistik", HochschulstatistikTeilnehmer);
                builder.AddComponentParameter(20, "Einschreibungsarten", Einschreibungsarten);
                builder.AddComponentParameter(21, "Schularten", Schularten);
                builder.AddComponentParameter(22, "Laender", Laender);
                builder.AddComponentParameter(23, "Schulorte", Schulorte);
                builder.AddComponentParameter(24, "Abschluesse", Abschluesse);
                builder.AddComponentParameter(25, "Hochschulen", Hochschulen);
                builder.AddComponentParameter(26, "Semester", Semester);
                builder.AddComponentParameter(27, "Notenliste", Notenliste);
                builder.AddComponentParameter(28, "Ergebnisliste", Ergebnisliste);
                builder.AddComponentParameter(29, "Unterbrechungsarten", Unterbrechungsarten);
                builder.AddComponentParameter(30, "Studienfachliste", Studienfachliste);
                // The parameter name is the one the child component declares, so it must match
                // that spelling exactly.
                builder.AddComponentParameter(31, "ShowHinweisZeitstudium", EventCallback.Factory.Create(this, ShowHinweisZweitstudium));
                builder.AddComponentParameter(32, "FinishedHochschulstatistik", EventCallback.Factory.Create(this, FinishHochschulstatistik));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<GridSkeleton>(33);
                builder.CloseComponent();
            }
        }

        protected async override Task OnInitializedAsync()
        {
            // Rendering immediately makes the loader and skeleton visible before the slow HTTP
            // calls start.
            IsLoading = true;
            await InvokeAsync(StateHasChanged);

            // The lists are loaded before the base initialization runs, and IsLoading is cleared
            // only after both have finished.
            await LoadHochschulstatistikListen();
            await base.OnInitializedAsync();

            IsLoading = false;
            await InvokeAsync(StateHasChanged);
        }

        private async Task LoadHochschulstatistikListen()
        {
            // None of the calls is awaited yet, so all twelve requests run concurrently instead of
            // one after another.
            var hochschulstatistikTask = teilnehmerHttpClient.GetHochschulstatistik(CampusTeilnehmer);

            var einschreibungsartenTask = teilnehmerHttpClient.GetHochschulstatistikEinschreibung();
            var hochschulBerechtigungTask = teilnehmerHttpClient.GetHochschulstatistikHochschulberechtigung();
            var staedteTask = teilnehmerHttpClient.GetHochschulstatistikStaedte();
            var laenderTask = teilnehmerHttpClient.GetHochschulstatistikLaender();
            var hochschulenTask = teilnehmerHttpClient.GetHochschulstatistikHochschulen();
            var abschluesseTask = teilnehmerHttpClient.GetHochschulstatistikAngestrebterAbschluss();
            var semesterTask = teilnehmerHttpClient.GetHochschulstatistikSemester();
            var unterbrechungenTask = teilnehmerHttpClient.GetHochschulstatistikUnterbrechungsarten();
            var notenTask = teilnehmerHttpClient.GetHochschulstatistikNoten();
            var ergebnisTask = teilnehmerHttpClient.GetHochschulstatistikErgebnis();
            var studienfaecherTask = teilnehmerHttpClient.GetHochschulstatistikStudienfaecher();

            // WhenAll completes only when every task has finished. If any task faults, it throws
            // here, and no property below is assigned. Reading .Result afterwards therefore cannot
            // block.
            await Task.WhenAll(einschreibungsartenTask, hochschulBerechtigungTask, staedteTask, laenderTask, hochschulenTask, abschluesseTask, semesterTask, unterbrechungenTask, hochschulstatistikTask, notenTask, ergebnisTask, studienfaecherTask);

            // Item2 of each returned tuple carries the payload; Item1 is not used on this page.
            Einschreibungsarten = einschreibungsartenTask.Result.Item2;
            Schularten = hochschulBerechtigungTask.Result.Item2;
            Schulorte = staedteTask.Result.Item2;
            Laender = laenderTask.Result.Item2;
            Hochschulen = hochschulenTask.Result.Item2;
            Abschluesse = abschluesseTask.Result.Item2;
            Semester = semesterTask.Result.Item2;
            Unterbrechungsarten = unterbrechungenTask.Result.Item2;
            Notenliste = notenTask.Result.Item2;
            Ergebnisliste = ergebnisTask.Result.Item2;
            Studienfachliste = studienfaecherTask.Result.Item2;

            // A null record from the server falls back to an empty record holding only the
            // participant's STUDID and KURSKEY, so the form always has an object to bind to.
            HochschulstatistikTeilnehmer = hochschulstatistikTask.Result.Item2 ?? new HochschulstatistikTeilnehmerViewModel()
            {
                STUDID = CampusTeilnehmer.Studid,
                KURSKEY = CampusTeilnehmer.KursKey
            };

            // For a locked statistic, the user is alerted and sent to the root page. The method
            // still returns normally, so OnInitializedAsync goes on to clear IsLoading.
            if (!HochschulstatistikTeilnehmer.HochschulstatistikFreigeschaltet)
            {
                await Dialogs.AlertAsync("Die Hochschulstatistik ist nicht freigeschaltet für diese Weiterbildung", "Hochschulstatistik");
                NavigationManager.NavigateTo("/", false);
            }
        }

        /// <summary>
        /// Invoked by the form; it only raises the flag and re-renders, and the visibility rule in
        /// BuildRenderTree decides whether the dialog actually appears.
        /// </summary>
        private async Task ShowHinweisZweitstudium()
        {
            ShowHinweis = true;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Posts the record the form has been editing, since the same HochschulstatistikTeilnehmer
        /// object was passed to it as a parameter.
        /// </summary>
        private async Task FinishHochschulstatistik()
        {
            IsLoading = true;
            await InvokeAsync(StateHasChanged);

            var response = await teilnehmerHttpClient.HochschulstatistikAbschliessen(HochschulstatistikTeilnehmer);

            // The loader is cleared before the result dialog, so the alert is not shown on top of
            // the skeleton.
            IsLoading = false;
            await InvokeAsync(StateHasChanged);

            // Item2 of the response is the success flag. On success the user is sent home; on
            // failure the page stays with the entered data still bound, so the user can submit
            // again.
            if (response.Item2)
            {
                await Dialogs.AlertAsync("Deine Daten wurden erfolgreich übermittelt. Für Deine Mitarbeit bedanken wir uns im Voraus.", "Hochschulstatistik");
                NavigationManager.NavigateTo("/", false);
            }
            else
            {
                await Dialogs.AlertAsync("Die Daten konnten nicht gespeichert werden.", "Hochschulstatistik");
            }
        }
    }
}
