/*
 * Shows a participant's earlier attempts at one practice quiz as a list of dated grade sentences
 * and lets the participant reset that history. Whenever parameters arrive with a quiz, the history
 * is fetched from the participant service into ResultsData and turned into display strings in
 * Ergebnisse. The reset button clears the history on the server and then runs the same two steps
 * again. Three media queries keep viewport flags current, and each change recomputes the container
 * class, stack orientation and button classes that the markup uses. While isLoading is set, a grid
 * skeleton replaces the list and the button.
 */
using lorvirex.AcademyOne.DomainLayer.Core.Common;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerQuizErgebnisse : A1TeilnehmerLibrary.Classes.TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Supplies the icon class for the reset button through its Zuruecksetzen member.
        /// </summary>
        [Inject]
        lorvirex.AcademyOne.DomainLayer.Core.Constants.FontAwesomeIconClasses fontAwesome { get; set; }

        // Kommunikation mit der Teilnehmer.(Public-)Library.
        [Inject]
        lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi.LibraryHttpClient libraryClient { get; set; }

        /// <summary>
        /// Its PruefungsId and IsModulpruefung select which history is fetched. Its PruefungsId
        /// also selects what is reset.
        /// </summary>
        [Parameter, EditorRequired]
        public PruefungViewModel Quizkatalog { get; set; } = default!;

        /// <summary>
        /// This is handed to the header's close action. The component does nothing else when
        /// closing.
        /// </summary>
        [Parameter, EditorRequired]
        public EventCallback CloseErgebnisse { get; set; } = default!;
        /// <summary>
        /// Raw history entries. They are replaced only by a successful load, so after a failed load
        /// the previous entries stay and are written out again.
        /// </summary>
        public List<TeilnehmerUebungsQuizErgebnisseViewModel> ResultsData { get; set; } = new List<TeilnehmerUebungsQuizErgebnisseViewModel>();

        /// <summary>
        /// Display text built from ResultsData, one string per entry in the same order. It is
        /// assigned only by WriteResults.
        /// </summary>
        private List<string> Ergebnisse { get; set; } = default!;

        /// <summary>
        /// While this is true, the markup shows the skeleton instead of the list and the reset
        /// button.
        /// </summary>
        private bool isLoading { get; set; } = false;

        // Die folgenden Member informieren darüber, in welcher Viewport-Variante das Teilnehmerportal gerade dargestellt wird.
        // Damit können abhhängig vom aktuellen Betriebssystem des Teilnehmers (Windows, iOS, Android) 
        // auch Besonderheiten hinsichtlich der dargestellten Bildschirmauflösung behandelt werden.
        public bool isSmallDown { get; set; } = false;
        public bool isMediumDown { get; set; } = false;
        public bool isLargeUp { get; set; } = false;

        // Die folgenden Member sind dazu vorhanden, dass die Buttons immer gut positioniert dargestellt werden, selbst wenn
        // der Teilnehmer gerade von der Großbildschirmverion auf die Smartphone-Version des Kurses wechselt.

        // Buttons dazu, um das Ergebnis des Quiz' anzuzeigen, bzw. Buttons dazu, um das Quiz zurückzusetzen.
        public string ZurueckButtonClass { get; set; } = "";
        public string ZurueckSetzenButtonClass { get; set; } = "";

        // Anleitung positionieren.
        public string ContainerYesNo { get; set; } = "";
        public StackLayoutOrientation StackLayoutAusrichtung { get; set; } = StackLayoutOrientation.Horizontal;


        /// <summary>
        /// This runs on every parameter update, not only the first one, so each new Quizkatalog
        /// triggers a fresh load. The first await leaves the task pending, so Blazor renders once
        /// in between, which shows the skeleton. The render after the method completes shows the
        /// results with isLoading false.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (Quizkatalog is not null)
            {
                isLoading = true;
                await LoadErgebnisse();
                await WriteResults();
                isLoading = false;
            }
        }

        // TelerikMedia-Rendering-Ergebnisse, die für Smartphones (zugehörige Media-Members) auf true gesetzt sind, 
        // bestimmen u. A., wie die angezeigten Stack-Layouts und Buttons sich in ihrem Verhalten unterscheiden sollen. 
        // (siehe TelerikMedia-Implementierung weiter unten.)
        // Hier findet im Endeffekt Device-Abhängiges Layout statt.
        public void GetResolutionDependentSizesAndClasses()
        {
            // The three checks run in order, and later ones overwrite earlier ones. Example: with
            // isLargeUp false, isMediumDown true and isSmallDown false, only the third block
            // applies, giving w-50 buttons inside a container. With isSmallDown and isMediumDown
            // both true, the second block sets the vertical full-width layout, and its
            // !isSmallDown test skips the third block. With all three false, the values from the
            // previous call stay; on a first call these are the empty classes and horizontal
            // orientation.
            if (isLargeUp)
            {
                // Viewport: Großbildschirm.
                // Container ja, Stack-Layout Orientation Horizontal (=Layout soll von links nach rechts aufgebaut werden.)

                ContainerYesNo = "container";
                StackLayoutAusrichtung = StackLayoutOrientation.Horizontal;
                ZurueckButtonClass = "k-text-primary mt-4 me-2 p-3 shadow rounded w-25";
                ZurueckSetzenButtonClass = "k-text-primary mt-4 ms-2 p-3 shadow rounded w-25";
            }

            if (isSmallDown)
            {
                // Viewport: Smartphone.
                // Container nein, Stack-Layout Orientation Vertikal (=Layout soll von oben nach unten aufgebaut werden.)

                ContainerYesNo = "";
                StackLayoutAusrichtung = StackLayoutOrientation.Vertical;
                ZurueckButtonClass = "k-text-primary mt-4 p-3 shadow rounded w-100";
                ZurueckSetzenButtonClass = "k-text-primary my-4 p-3 mb-2 shadow rounded w-100";
            }

            // Bei etwas niedrigerer Auflösung als Großbildschirm, jedoch noch nicht bei Smartphones:
            if (isMediumDown && !isSmallDown)
            {
                // Viewport: Tablets und ähnliches.
                // Container ja, Stack-Layout Orientation horizontal (=Layout soll von links nach rechts aufgebaut werden.)

                ContainerYesNo = "container";
                StackLayoutAusrichtung = StackLayoutOrientation.Horizontal;
                ZurueckButtonClass = "k-text-primary my-4 me-2 p-3 shadow rounded w-50";
                ZurueckSetzenButtonClass = "k-text-primary my-4 ms-2 p-3 shadow rounded w-50";
            }
        }

        /// <summary>
        /// Without a Studid or a quiz this does nothing, so ResultsData keeps its current list. The
        /// nullable Studid is cast to int only after the null check. The participant's KursKey and
        /// the quiz's PruefungsId and IsModulpruefung are sent along to select the history.
        /// </summary>
        public async Task LoadErgebnisse()
        {
            if (CampusTeilnehmer?.Studid != null && Quizkatalog != null)
            {
                (var response, var results) = await teilnehmerService.GetQuizHistory((int)CampusTeilnehmer.Studid, CampusTeilnehmer.KursKey, Quizkatalog.PruefungsId, Quizkatalog.IsModulpruefung);

                if (response.IsSuccessStatusCode)
                {
                    ResultsData = results;
                }
                else
                {
                    await Dialogs.AlertAsync("Quizergebnis konnte nicht abgespeichert werden.", "Fehler");
                }

            }
        }

        /// <summary>
        /// This starts from a new list each time, so repeated calls do not pile up entries. It
        /// contains no await and therefore completes synchronously.
        /// </summary>
        public async Task WriteResults()
        {
            Ergebnisse = new List<string>();

            foreach (var item in ResultsData)
            {
                // The same QuizPunkte value goes through two conversions. Cast to float, it gives
                // the performance text shown in quotes. Cast to int, it gives the school grade
                // named first in the sentence.
                string noteReal = Notenberechnung.GetSchulNoteTextFromErgebnis((float)item.QuizPunkte);
                string noteSchule = Notenberechnung.GetSchulNoteFromErgebnis((int)item.QuizPunkte);

                // Writing Result date and time.
                Ergebnisse.Add($"{item.QuizDateTime.ToLongDateString()} {item.QuizDateTime.ToLongTimeString()}: Ihre Leistung entspräche in einer realen Prüfung der Note {noteSchule} (Leistung: \"{noteReal}\")");
            }
        }

        /// <summary>
        /// This raises isLoading and renders before calling the service, so the skeleton replaces
        /// the button during the request. On success the history is reloaded and rewritten, just as
        /// in OnParametersSetAsync. On failure only an alert appears and the list shown is left as
        /// it was. The final render removes the skeleton in both cases.
        /// </summary>
        public async Task ErgebnisseZuruecksetzen()
        {
            isLoading = true;
            await InvokeAsync(StateHasChanged);

            (var response, var result) = await teilnehmerService.ResetQuizErgebnisse(CampusTeilnehmer.Studid, CampusTeilnehmer.KursKey, Quizkatalog.PruefungsId);

            if(response.IsSuccessStatusCode)
            {
                await LoadErgebnisse();
                await WriteResults();
            }
            else
            {
                await Dialogs.AlertAsync("Quizergebnisse konnten nicht zurückgesetzt werden.", "Fehler");
            }


            isLoading = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The three media queries come first. Each OnChange handler stores its match flag and
        /// recomputes the layout values. Because the callback's receiver is this component, a
        /// re-render follows that applies the new classes and orientation.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Viewport: Smartphone.
            __builder.OpenComponent<TelerikMediaQuery>(0);
            __builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            __builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches =>
            {
                isSmallDown = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            __builder.CloseComponent();

            // Viewport: Tablets und ähnliches.
            __builder.OpenComponent<TelerikMediaQuery>(4);
            __builder.AddComponentParameter(5, "Media", WindowBreakPoints.MediumDown);
            __builder.AddComponentParameter(6, "OnChange", EventCallback.Factory.Create<bool>(this, matches =>
            {
                isMediumDown = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            __builder.CloseComponent();

            // Viewport: Großbildschirm.
            __builder.OpenComponent<TelerikMediaQuery>(8);
            __builder.AddComponentParameter(9, "Media", WindowBreakPoints.LargeUp);
            __builder.AddComponentParameter(10, "OnChange", EventCallback.Factory.Create<bool>(this, matches =>
            {
                isLargeUp = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            __builder.CloseComponent();

            __builder.OpenComponent<ClosableHeader>(12);
            // Closing is passed straight through to the parent's CloseErgebnisse. The header title
            // is fixed.
            __builder.AddComponentParameter(13, "OnClose", EventCallback.Factory.Create(this, CloseErgebnisse));
            __builder.AddComponentParameter(14, "Titel", "Ergebnisübersicht");
            __builder.CloseComponent();

            __builder.OpenElement(16, "div");
            // ContainerYesNo is either container or empty, so on small viewports the content is
            // rendered without the container class.
            __builder.AddAttribute(17, "class", ContainerYesNo);

            if (!isLoading)
            {
                // With no entries, for example before a first attempt or right after a successful
                // reset, only the info box appears and no reset button is rendered.
                if (Ergebnisse.Count < 1)
                {
                    __builder.OpenComponent<InfoBox>(18);
                    __builder.AddComponentParameter(19, "TexteType", A1TexteType.Info);
                    __builder.AddAttribute(20, "Content", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.AddMarkupContent(21, "Du hast diesen Quiz noch nicht absolviert. Sobald Du das Quiz in diesem Fachbereich absolviert hast, werden Deine Ergebnisse hier angezeigt.");
                    }));
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenComponent<TelerikStackLayout>(22);
                    __builder.AddComponentParameter(23, "Orientation", StackLayoutOrientation.Vertical);
                    __builder.AddAttribute(24, "ChildContent", (RenderFragment)(listBuilder =>
                    {
                        // One div is written per string, in the order WriteResults produced them
                        // from ResultsData.
                        foreach (var ergebnis in Ergebnisse)
                        {
                            listBuilder.OpenElement(25, "div");
                            listBuilder.AddAttribute(26, "class", "my-2 me-4");
                            listBuilder.AddContent(27, ergebnis);
                            listBuilder.CloseElement();
                        }
                    }));
                    __builder.CloseComponent();
                }

                // The reset button is offered only when there is at least one result, so an empty
                // history cannot be reset again from here.
                if (Ergebnisse.Count >= 1)
                {
                    __builder.OpenComponent<TelerikStackLayout>(28);
                    // The orientation follows the viewport: vertical when isSmallDown is set,
                    // otherwise as last computed by GetResolutionDependentSizesAndClasses.
                    __builder.AddComponentParameter(29, "Orientation", StackLayoutAusrichtung);
                    __builder.AddComponentParameter(30, "HorizontalAlign", StackLayoutHorizontalAlign.Center);
                    __builder.AddAttribute(31, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        // Button zum Zurücksetzen der Ergebnisse.
                        buttonBuilder.OpenElement(32, "div");
                        buttonBuilder.AddAttribute(33, "role", "button");
                        buttonBuilder.AddAttribute(34, "class", ZurueckSetzenButtonClass);
                        // The whole div acts as the button. Its role marks it as one for assistive
                        // technology, and its onclick runs ErgebnisseZuruecksetzen, after which
                        // this component re-renders.
                        buttonBuilder.AddAttribute(35, "onclick", EventCallback.Factory.Create(this, ErgebnisseZuruecksetzen));

                        buttonBuilder.OpenComponent<TelerikStackLayout>(36);
                        buttonBuilder.AddComponentParameter(37, "Width", "300px");
                        buttonBuilder.AddComponentParameter(38, "Height", "40px");
                        buttonBuilder.AddComponentParameter(39, "Orientation", StackLayoutOrientation.Horizontal);
                        buttonBuilder.AddComponentParameter(40, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
                        buttonBuilder.AddComponentParameter(41, "HorizontalAlign", StackLayoutHorizontalAlign.Left);
                        buttonBuilder.AddComponentParameter(42, "Spacing", "5px");
                        buttonBuilder.AddAttribute(43, "ChildContent", (RenderFragment)(iconBuilder =>
                        {
                            iconBuilder.OpenElement(44, "div");
                            iconBuilder.AddAttribute(45, "class", "ms-2 k-text-warning");
                            iconBuilder.AddAttribute(46, "style", "text-align: left;");
                            iconBuilder.OpenComponent<FontAwesomeIcon>(47);
                            iconBuilder.AddComponentParameter(48, "IconClass", fontAwesome.Zuruecksetzen);
                            // The icon is drawn at X2 size to the left of the label, inside a
                            // stack that is 300 by 40 pixels.
                            iconBuilder.AddComponentParameter(49, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.X2);
                            iconBuilder.CloseComponent();
                            iconBuilder.CloseElement();

                            iconBuilder.OpenElement(51, "div");
                            iconBuilder.OpenComponent<TelerikStackLayout>(52);
                            iconBuilder.AddComponentParameter(53, "Orientation", StackLayoutOrientation.Horizontal);
                            iconBuilder.AddComponentParameter(54, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
                            iconBuilder.AddComponentParameter(55, "HorizontalAlign", StackLayoutHorizontalAlign.Center);
                            iconBuilder.AddComponentParameter(56, "Spacing", "8px");
                            iconBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(textBuilder =>
                            {
                                textBuilder.AddMarkupContent(58, "<div class=\"text-wrap k-text-warning\" style=\"width: 260px; line-height: normal;\" title=\"Ueben\">Ergebnisse zurücksetzen</div>");
                            }));
                            iconBuilder.CloseComponent();
                            iconBuilder.CloseElement();
                        }));
                        buttonBuilder.CloseComponent();

                        buttonBuilder.CloseElement();
                    }));
                    __builder.CloseComponent();
                }
            }
            else
            {
                // While loading, a one-column, five-row skeleton stands in for the list, whatever
                // number of results will follow.
                __builder.OpenComponent<GridSkeleton>(59);
                __builder.AddComponentParameter(60, "ColumnsCount", 1);
                __builder.AddComponentParameter(61, "RowsCount", 5);
                __builder.CloseComponent();
            }

            __builder.CloseElement();
        }
    }
}
