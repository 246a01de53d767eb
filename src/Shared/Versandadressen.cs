/*
 * Shows a participant's contact addresses other than the main one in a sortable grid, opens a
 * maximized modal window to add or edit an address, and embeds a study-progress component that
 * saves its plan through the participant service. On initialization it loads addresses and
 * countries in parallel into fields that the render tree reads, so the grid, the address editor
 * and the study-progress component share the same lists. Editing state lives in SelectedAdresse
 * and ShowWindow: the toolbar and row buttons set them, and the abort callback or the window's
 * close action hides the window again. An unsuccessful HTTP status from any service call is
 * reported through an alert dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienverlauf;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;

namespace A1TeilnehmerLibrary.Shared
{
    public class Versandadressen : A1TeilnehmerLibrary.Classes.TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Holds only non-main addresses and stays null until the first successful load, so the
        /// grid and Studienverlauf receive null while loading or after a failed request.
        /// </summary>
        private List<KontaktAdresseViewModel> kontaktAdressen { get; set; }
        private List<StudienplanViewModel> studienplanItems { get; set; }
        private List<LandViewModel> laender { get; set; }
        /// <summary>
        /// The address handed to the Adresse editor: a fresh instance when adding, or the grid's
        /// own row object (not a copy) when editing.
        /// </summary>
        private KontaktAdresseViewModel SelectedAdresse { get; set; } = null;
        private bool ShowWindow { get; set; } = false;
        private bool IsSmallDown { get; set; } = false;
        private bool isLoading { get; set; } = false;

        /// <summary>
        /// Sequence numbers are literal constants that increase through the method, including
        /// inside the nested fragments, so Blazor's diff can match frames between renders; keep
        /// them unique when inserting markup.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddAttribute(1, "Media", lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.SmallDown);
            // Fires when the SmallDown breakpoint starts or stops matching; the callback targets
            // this component, so the change triggers a re-render.
            builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => { IsSmallDown = matches; }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikWindow>(3);
            builder.AddAttribute(4, "Modal", true);
            builder.AddAttribute(5, "State", WindowState.Maximized);
            builder.AddAttribute(6, "MaxHeight", "100%");
            // Visible and VisibleChanged together keep ShowWindow in sync when the user closes the
            // window with the built-in Close action instead of the editor's abort button.
            builder.AddAttribute(7, "Visible", ShowWindow);
            builder.AddAttribute(8, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { ShowWindow = value; }));
            builder.AddAttribute(9, "WindowTitle", (RenderFragment)(title =>
            {
                title.AddContent(10, "Adresse ändern");
            }));
            builder.AddAttribute(11, "WindowContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Adresse>(12);
                content.AddAttribute(13, "OnAbortClicked", EventCallback.Factory.Create(this, OnAbort));
                content.AddAttribute(14, "Laender", laender);
                content.AddAttribute(15, "KontaktAdresse", SelectedAdresse);
                content.CloseComponent();
            }));
            builder.AddAttribute(16, "WindowActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<WindowAction>(17);
                actions.AddAttribute(18, "Name", "Close");
                actions.AddAttribute(19, "Title", "Schliessen");
                actions.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "container");

            builder.OpenComponent<A1InfoText>(22);
            builder.AddAttribute(23, "TextKey", "TeilnehmerCampus_Profil_Hinweis_Versandadresse");
            builder.AddAttribute(24, "TextType", (A1TexteType?)A1TexteType.Studium);
            builder.AddAttribute(25, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
            builder.CloseComponent();

            builder.OpenComponent<TelerikGrid<KontaktAdresseViewModel>>(26);
            // May still be null on the first render because OnInitializedAsync has not finished
            // loading yet.
            builder.AddAttribute(27, "Data", kontaktAdressen);
            builder.AddAttribute(28, "Width", "100%");
            builder.AddAttribute(29, "Responsive", true);
            builder.AddAttribute(30, "Pageable", false);
            builder.AddAttribute(31, "Sortable", true);
            builder.AddAttribute(32, "SortMode", SortMode.Multiple);
            builder.AddAttribute(33, "GridToolBarTemplate", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<GridCommandButton>(34);
                toolbar.AddAttribute(35, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, AddAdresse));
                toolbar.AddAttribute(36, "Icon", (object)SvgIcon.Plus);
                toolbar.CloseComponent();
            }));
            builder.AddAttribute(37, "GridColumns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<GridCommandColumn>(38);
                columns.AddAttribute(39, "Width", "60px");
                columns.AddAttribute(40, "ChildContent", (RenderFragment<object>)(context => commands =>
                {
                    commands.OpenComponent<GridCommandButton>(41);
                    // The button reads the row from args.Item; the as-cast yields null for any
                    // other type, and EditAdresse then clears the selection without opening the
                    // window.
                    commands.AddAttribute(42, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, args => EditAdresse(args.Item as KontaktAdresseViewModel)));
                    commands.AddAttribute(43, "Icon", (object)SvgIcon.Pencil);
                    commands.CloseComponent();
                }));
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(44);
                // Sorting uses the AID field, while the template below displays VolleAnschrift, so
                // the sort order need not match the visible text.
                columns.AddAttribute(45, "Field", "AID");
                columns.AddAttribute(46, "Title", "Adresse");
                columns.AddAttribute(47, "Template", (RenderFragment<object>)(context => template =>
                {
                    // Nothing is rendered in the cell if the row is not a KontaktAdresseViewModel.
                    var de = context as KontaktAdresseViewModel;
                    if (de != null)
                    {
                        template.OpenElement(48, "span");
                        template.AddAttribute(49, "class", "text-wrap");
                        template.AddContent(50, de.VolleAnschrift);
                        template.CloseElement();
                    }
                }));
                columns.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "mt-4");

            builder.OpenComponent<A1InfoText>(53);
            builder.AddAttribute(54, "TextKey", "TeilnehmerCampus_Profil_Hinweis_Versandadresse_Studienverlauf");
            builder.AddAttribute(55, "TextType", (A1TexteType?)A1TexteType.Studienverlauf);
            builder.AddAttribute(56, "Variante", CampusTeilnehmer?.CurrentKurs?.TexteVarianteId);
            builder.CloseComponent();

            builder.OpenComponent<Studienverlauf>(57);
            builder.AddAttribute(58, "CanEditVersandAdresse", true);
            // The study-progress component hands back its edited plan, which
            // OnSaveStudienverlaufsplan sends to the service.
            builder.AddAttribute(59, "OnSaveStudienverlaufplan", EventCallback.Factory.Create<List<StudienplanViewModel>>(this, OnSaveStudienverlaufsplan));
            builder.AddAttribute(60, "KontaktAdressen", kontaktAdressen);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await LadeDaten();
        }

        private async Task LadeDaten()
        {
            isLoading = true;

            // Aufrufe an die Services starten
            var adressenTask = teilnehmerService.GetTeilnehmerAdressen(baseTeilnehmer);
            // Both requests start before either is awaited, so the two calls overlap instead of
            // running one after the other.
            var laenderTask = teilnehmerService.GetLaender();

            // Asynchron warten auf das Ergebnis
            await Task.WhenAll(adressenTask, laenderTask);

            // Adressen verarbeiten
            (HttpResponseMessage response, List<KontaktAdresseViewModel> t) = adressenTask.Result;
            // On failure kontaktAdressen keeps its previous value, which is null on the first
            // load.
            if (response.IsSuccessStatusCode)
            {
                // Removes the main address: with three addresses of which one has Hauptadresse
                // set, the grid shows two rows.
                kontaktAdressen = t.Where(s => !s.Hauptadresse).ToList();
            }
            else
            {
                // Countries are still processed after this alert, so one failed request does not
                // block the other result.
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }

            // Länder verarbeiten
            (HttpResponseMessage Response, List<LandViewModel> Laender) = laenderTask.Result;
            if (Response.IsSuccessStatusCode)
            {
                laender = Laender;
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }

            // Reached only if nothing above threw; an exception leaves isLoading set to true.
            isLoading = false;
        }

        /// <summary>
        /// A null item clears the selection but leaves ShowWindow unchanged.
        /// </summary>
        private void EditAdresse(KontaktAdresseViewModel item)
        {
            if (item != null)
            {
                SelectedAdresse = item;
                ShowWindow = true;
            }
            else
            {
                SelectedAdresse = null;
            }
            // Requests a re-render so the window's Visible parameter and the editor's
            // KontaktAdresse pick up the new values.
            StateHasChanged();
        }

        private void AddAdresse()
        {
            SelectedAdresse = new KontaktAdresseViewModel();
            // New addresses start with the country preset, which the editor receives together with
            // the loaded country list.
            SelectedAdresse.Land = "Deutschland";
            ShowWindow = true;
            StateHasChanged();
        }

        private async Task OnAbort()
        {
            ShowWindow = false;
            // InvokeAsync runs the re-render on the renderer's synchronization context, whichever
            // thread the editor's callback arrives on.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The parameter shadows the studienplanItems field, so the field is not assigned here;
        /// only the HTTP status decides whether an alert appears, and no reload of data follows the
        /// save.
        /// </summary>
        private async Task OnSaveStudienverlaufsplan(List<StudienplanViewModel> studienplanItems)
        {
            (System.Net.Http.HttpResponseMessage response, var success) = await teilnehmerService.SaveStudienverlauf(studienplanItems);
            if (!response.IsSuccessStatusCode)
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
        }
    }
}
