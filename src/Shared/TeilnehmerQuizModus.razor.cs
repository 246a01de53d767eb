/*
 * Runs a practice quiz for an exam. On initialization it loads the exam's question libraries and
 * grading scheme, draws a random subset of questions from each library, and shows one question at
 * a time with checkboxes bound to the answers' IsChecked values. Each "Weiter" click scores the
 * current answers by BewertungsSchema, files the question as right or wrong, removes it from the
 * pool and draws the next one at random. The last question goes through QuizBeenden, which scores
 * it, computes percentage and grade, saves the quiz history and switches to a result overview,
 * where a question card opens a solution view. BuildRenderTree chooses between quiz, loading
 * skeleton, solution and overview from the state flags, while three media queries set breakpoint
 * flags that GetResolutionDependentSizesAndClasses turns into widths and CSS classes.
 */
using System.Linq.Expressions;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Common;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    /// <summary>
    /// Quiz component whose markup is built by hand in BuildRenderTree; CampusTeilnehmer,
    /// teilnehmerService and Dialogs come from its base class.
    /// </summary>
    public class TeilnehmerQuizModus : TeilnehmerComponentBaseClass
    {
        #region Parameter
        /// <summary>
        /// Exam being practised: Libraries supplies LibraryId and CountFragen per library,
        /// PruefungsId keys the service calls, and BewertungsSchema is overwritten with the value
        /// the service returns while loading.
        /// </summary>
        [Parameter, EditorRequired]
        public PruefungViewModel Quizkataloge { get; set; }

        /// <summary>
        /// Invoked when the close button of the ClosableHeader is clicked.
        /// </summary>
        [Parameter, EditorRequired]
        public EventCallback CloseErgebnisse { get; set; }

        #endregion

        #region Properties
        private LibraryViewModel fragenkatalogGesamt { get; set; }

        /// <summary>
        /// Pool of questions not yet answered: SetUpQuiz fills it and NaechsteFrage removes each
        /// question as it is answered.
        /// </summary>
        private LibraryViewModel fragenAktuellesSubset { get; set; }

        /// <summary>
        /// Answered questions in answer order; its count drives the "Weiter n/max" label, and it is
        /// sent as Fragen in the saved quiz history.
        /// </summary>
        private List<FragenViewModel> abgeschlosseneFragen { get; set; }

        /// <summary>
        /// Questions where every answer's tick matched Richtig; shown as cards in the result
        /// overview.
        /// </summary>
        private List<FragenViewModel> richtigBeantworteteFragen { get; set; }

        /// <summary>
        /// Questions with at least one mismatching answer, so partly correct questions land here
        /// too.
        /// </summary>
        private List<FragenViewModel> falschBeantworteteFragen { get; set; }

        /// <summary>
        /// Question on screen; its answers' IsChecked flags are written directly by the checkboxes,
        /// so the user's choices live on these view model objects and are what the scoring and the
        /// solution view read.
        /// </summary>
        private FragenViewModel aktuelleFrage { get; set; }

        /// <summary>
        /// Set by QuizBeenden; together with IsShowLoesung it enables the solution view.
        /// </summary>
        private bool IsQuizAbsolviert { get; set; }

        /// <summary>
        /// True while LoadAndSetUpQuizfragen runs, which makes the quiz branch show a skeleton
        /// instead of the question.
        /// </summary>
        private bool isLoading { get; set; }

        [Inject]
        private FontAwesomeIconClasses fontAwesome { get; set; }

        [Inject]
        private LibraryHttpClient libraryClient { get; set; }

        /// <summary>
        /// Libraries returned by the library service; only assigned when that request succeeds.
        /// </summary>
        private List<LibraryViewModel> BereichLibraries { get; set; }

        /// <summary>
        /// Grade text shown in the result overview, built in QuizBeenden.
        /// </summary>
        private string Note { get; set; }

        private bool IsShowLoesung { get; set; }

        private int? STUDID { get; set; }

        private string Kurskey { get; set; }

        /// <summary>
        /// Default of 20 is replaced in SetUpQuiz by the number of questions actually drawn.
        /// </summary>
        private int maxAnzahlFragen { get; set; } = 20;

        /// <summary>
        /// Maximum score; SetUpQuiz only computes it while it is still 0.
        /// </summary>
        private int? MaximalePunktzahl { get; set; } = 0;

        /// <summary>
        /// Score accumulated question by question; under scheme 3 it can go negative until
        /// QuizBeenden clamps it.
        /// </summary>
        private int? ErreichtePunktzahl { get; set; } = 0;

        private int? GesammeltePunkte = 0;

        /// <summary>
        /// Starts true so the first render shows the quiz (or the skeleton); QuizBeenden sets it to
        /// false.
        /// </summary>
        private bool IsQuizAktiv { get; set; } = true;

        /// <summary>
        /// Question whose solution is shown; RenderLoesung reads its Frage and Antworten, so it
        /// must be set before IsShowLoesung becomes true.
        /// </summary>
        private FragenViewModel LoesungGewaehlteFrage { get; set; }
        #endregion

        #region Equipment
        //Styling Properties
        //Boolean
        private bool isSmallDown { get; set; }
        private bool isMediumDown { get; set; }
        private bool isLargeUp { get; set; }

        //Integer
        private float? ErgebnisProzentzahl { get; set; }
        private int? Bewertungsschema { get; set; }

        //String
        private string NaechsteFrageButtonClass { get; set; }
        private string NaechsteFrageButtonWidth { get; set; }
        private string FrageLoesungAnzeigenButtonWidth { get; set; }
        private string FrageButtonTextWidth { get; set; }
        private string FragenUebersichtButtonClass { get; set; }
        private string FragenUebersichtButtonWidth { get; set; }
        private string ZurueckZurUebersichtButtonClass { get; set; }
        private string QuestionWidth { get; set; }
        private string ShowLoesungGridWidth { get; set; }
        private string ShowLoesungLastGridColumnWidth { get; set; }
        private string ErgebnisUebersichtDivCardButtonClass { get; set; }

        #endregion

        #region Rendering

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor can diff renders; helper methods open
        /// regions, which lets them restart their own numbering at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Media queries are emitted before the branch, so the breakpoint flags keep updating
            // whatever view is active.
            AddMediaQuery(builder, 0, WindowBreakPoints.SmallDown, matches => isSmallDown = matches);
            AddMediaQuery(builder, 1, WindowBreakPoints.MediumDown, matches => isMediumDown = matches);
            AddMediaQuery(builder, 2, WindowBreakPoints.LargeUp, matches => isLargeUp = matches);

            builder.OpenComponent<ClosableHeader>(3);
            builder.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, CloseErgebnisse));
            builder.AddComponentParameter(5, "Titel", Quizkataloge?.Titel);
            builder.CloseComponent();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "container");
            // Branch order: an active quiz shows the question or the skeleton; after the quiz, the
            // solution view needs both IsQuizAbsolviert and IsShowLoesung, otherwise the result
            // overview is shown.
            if (IsQuizAktiv)
            {
                if (!isLoading) RenderQuiz(builder, 8);
                else
                {
                    builder.OpenComponent<GridSkeleton>(9);
                    builder.AddComponentParameter(10, "ColumnsCount", 1);
                    builder.AddComponentParameter(11, "RowsCount", 5);
                    builder.CloseComponent();
                }
            }
            else if (IsQuizAbsolviert && IsShowLoesung) RenderLoesung(builder, 12);
            else RenderErgebnisUebersicht(builder, 13);
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps a TelerikMediaQuery in its own region. On each change it stores the match in the
        /// given flag and then recomputes sizes, so the three flags are re-evaluated together after
        /// every single query change.
        /// </summary>
        private void AddMediaQuery(RenderTreeBuilder builder, int sequence, string media, Action<bool> setMatches)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", media);
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches =>
            {
                setMatches(matches);
                GetResolutionDependentSizesAndClasses();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the current question with one checkbox and label per answer, followed by the
        /// navigation button.
        /// </summary>
        private void RenderQuiz(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);

            // The heading, question text and answer grid only appear when the current question has
            // answers; the button row below is rendered either way.
            if (aktuelleFrage?.Antworten != null)
            {
                builder.AddMarkupContent(0, "<h3 class=\"my-4\">Quiz zur Prüfungsvorbereitung</h3>");
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "mt-4 mb-2 fw-bold");
                builder.AddContent(3, aktuelleFrage.Frage);
                builder.CloseElement();

                // A narrow 10px column for the checkbox and a second column for the answer label.
                RenderFragment spalten = columns =>
                {
                    columns.OpenComponent<GridLayoutColumn>(0);
                    columns.AddComponentParameter(1, "Width", "10px");
                    columns.CloseComponent();
                    columns.OpenComponent<GridLayoutColumn>(2);
                    columns.CloseComponent();
                };

                RenderFragment zeilen = rows =>
                {
                    rows.OpenComponent<GridLayoutRow>(0);
                    rows.CloseComponent();
                };

                RenderFragment antworten = items =>
                {
                    foreach (var antwort in aktuelleFrage.Antworten)
                    {
                        // Each answer adds two items, the checkbox in column 1 and its label in
                        // column 2.
                        AddGridLayoutItem(items, 0, null, 1, null, auswahl =>
                        {
                            // The checkbox Id is the AntwortId so the label's for attribute points
                            // to it; the setter writes straight into antwort.IsChecked.
                            RenderFragment checkBox = stack => AddCheckBox(stack, 0, antwort.AntwortId.ToString(), true, antwort.IsChecked, value => antwort.IsChecked = value, () => antwort.IsChecked);

                            auswahl.OpenComponent<TelerikStackLayout>(0);
                            auswahl.AddComponentParameter(1, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
                            auswahl.AddComponentParameter(2, "ChildContent", checkBox);
                            auswahl.CloseComponent();
                        });

                        AddGridLayoutItem(items, 1, null, 2, null, beschriftung =>
                        {
                            beschriftung.OpenElement(0, "label");
                            beschriftung.AddAttribute(1, "for", antwort.AntwortId.ToString());
                            beschriftung.AddContent(2, antwort.Antwort);
                            beschriftung.CloseElement();
                        });
                    }
                };

                builder.OpenComponent<TelerikGridLayout>(4);
                builder.AddComponentParameter(5, "Width", QuestionWidth);
                builder.AddComponentParameter(6, "VerticalAlign", GridLayoutVerticalAlign.Stretch);
                builder.AddComponentParameter(7, "ColumnSpacing", "16px");
                builder.AddComponentParameter(8, "RowSpacing", "6px");
                builder.AddComponentParameter(9, "GridLayoutColumns", spalten);
                builder.AddComponentParameter(10, "GridLayoutRows", zeilen);
                builder.AddComponentParameter(11, "GridLayoutItems", antworten);
                builder.CloseComponent();
            }

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row my-3");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col");

            // The last question gets "Zum Ergebnis" instead of "Weiter", so it is scored by
            // QuizBeenden and not by NaechsteFrage. Example with 10 questions: 0 answered shows
            // "Weiter 1/10", and once 9 are answered the button switches.
            if ((abgeschlosseneFragen?.Count ?? 0) < maxAnzahlFragen - 1)
            {
                AddButton(builder, 16, fontawesome.Weiter, NaechsteFrage, null, $"Weiter {(abgeschlosseneFragen?.Count ?? 0) + 1}/{maxAnzahlFragen}");
            }
            else
            {
                AddButton(builder, 17, fontawesome.Ergebnisse, QuizBeenden, "Zum Ergebnis", "Zum Ergebnis");
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseRegion();
        }

        /// <summary>
        /// Shows one answered question with the user's ticks ("Ist") next to the correct ones
        /// ("Soll"); depends on LoesungGewaehlteFrage being set by LoesungAnsehen.
        /// </summary>
        private void RenderLoesung(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mt-4 me-2");
            builder.OpenElement(2, "strong");
            builder.AddContent(3, LoesungGewaehlteFrage.Frage);
            builder.CloseElement();
            builder.CloseElement();

            // Four columns: answer text, Ist checkbox, Soll checkbox, and a result icon whose
            // width depends on the breakpoint.
            RenderFragment spalten = columns =>
            {
                columns.OpenComponent<GridColumn>(0);
                columns.AddComponentParameter(1, "Width", "*");
                columns.CloseComponent();
                columns.OpenComponent<GridColumn>(2);
                columns.AddComponentParameter(3, "Width", "20px");
                columns.CloseComponent();
                columns.OpenComponent<GridColumn>(4);
                columns.AddComponentParameter(5, "Width", "20px");
                columns.CloseComponent();
                columns.OpenComponent<GridColumn>(6);
                columns.AddComponentParameter(7, "Width", ShowLoesungLastGridColumnWidth);
                columns.CloseComponent();
            };

            RenderFragment zeilen = rows =>
            {
                rows.OpenComponent<GridLayoutRow>(0);
                rows.AddComponentParameter(1, "Height", "30px");
                rows.CloseComponent();
            };

            RenderFragment eintraege = items =>
            {
                // Header labels sit in columns 2 and 3, above the Ist and Soll checkboxes.
                AddGridLayoutItem(items, 0, null, 2, "my-2", kopf => kopf.AddMarkupContent(0, "<div class=\"me-1\"><strong>Ist</strong></div>"));
                AddGridLayoutItem(items, 1, null, 3, "my-2", kopf => kopf.AddMarkupContent(0, "<div class=\"me-2\"><strong>Soll</strong></div>"));

                foreach (var antwort in LoesungGewaehlteFrage.Antworten)
                {
                    // An answer counts as right when the user's tick equals Richtig, which gives
                    // green text and a pass icon; otherwise red text and a cancel icon.
                    AddLoesungZeile(items, 2, antwort, antwort.IsChecked == antwort.Richtig);
                }
            };

            builder.OpenComponent<TelerikGridLayout>(4);
            builder.AddComponentParameter(5, "Width", ShowLoesungGridWidth);
            builder.AddComponentParameter(6, "VerticalAlign", GridLayoutVerticalAlign.Stretch);
            builder.AddComponentParameter(7, "GridLayoutColumns", spalten);
            builder.AddComponentParameter(8, "GridLayoutRows", zeilen);
            builder.AddComponentParameter(9, "GridLayoutItems", eintraege);
            builder.CloseComponent();

            AddButton(builder, 10, fontawesome.Zurueck, ZurueckZurErgebnisUebersicht, "Zurück", "Zurück");

            builder.CloseRegion();
        }

        /// <summary>
        /// Adds one solution row as four grid items in columns 1 to 4; both checkboxes are
        /// disabled, so they only display the two values.
        /// </summary>
        private void AddLoesungZeile(RenderTreeBuilder builder, int sequence, AntwortViewModel antwort, bool isRichtigBeantwortet)
        {
            builder.OpenRegion(sequence);

            AddGridLayoutItem(builder, 0, null, 1, "my-1", text =>
            {
                text.OpenElement(0, "div");
                text.AddAttribute(1, "class", isRichtigBeantwortet ? "flex-wrap k-text-success" : "flex-wrap k-text-error");
                text.AddContent(2, antwort.Antwort);
                text.CloseElement();
            });

            // Ist shows the user's tick from IsChecked.
            AddGridLayoutItem(builder, 1, null, 2, "my-1", ist => AddCheckBox(ist, 0, null, false, antwort.IsChecked, value => antwort.IsChecked = value, () => antwort.IsChecked));

            // Soll shows the correct value from Richtig.
            AddGridLayoutItem(builder, 2, null, 3, "my-1", soll => AddCheckBox(soll, 0, null, false, antwort.Richtig, value => antwort.Richtig = value, () => antwort.Richtig));

            AddGridLayoutItem(builder, 3, null, 4, "my-1", icon =>
            {
                icon.OpenComponent<FontAwesomeIcon>(0);
                icon.AddComponentParameter(1, "IconClass", isRichtigBeantwortet ? fontawesome.Bestanden : fontawesome.Abbrechen);
                icon.AddComponentParameter(2, "Size", FontAwesomeIcon.IconSize.Lg);
                icon.CloseComponent();
            });

            builder.CloseRegion();
        }

        /// <summary>
        /// Shows the score sentence and the right and wrong questions as clickable cards: side by
        /// side on large screens, stacked otherwise.
        /// </summary>
        private void RenderErgebnisUebersicht(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);

            builder.AddMarkupContent(0, "<h3 class=\"mt-2 mb-4\">Ergebnis Übersicht</h3>");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "mt-2");
            // Example: 7 of 9 points gives "77.8% ... (7/9)" followed by the grade text from
            // QuizBeenden.
            builder.AddContent(3, $"Du hast {ErgebnisProzentzahl}% der Antworten richtig beantwortet ({ErreichtePunktzahl}/{MaximalePunktzahl}). Dies entspräche in einer realen Prüfung der Note {Note}");
            builder.CloseElement();

            // The two-column grid is only used at the LargeUp breakpoint; only the stacked layout
            // shows a message for an empty list.
            if (isLargeUp)
            {
                RenderFragment spalten = columns =>
                {
                    columns.OpenComponent<GridLayoutColumn>(0);
                    columns.CloseComponent();
                    columns.OpenComponent<GridLayoutColumn>(1);
                    columns.CloseComponent();
                };

                RenderFragment zeilen = rows =>
                {
                    rows.OpenComponent<GridLayoutRow>(0);
                    rows.CloseComponent();
                    rows.OpenComponent<GridLayoutRow>(1);
                    rows.CloseComponent();
                };

                RenderFragment eintraege = items =>
                {
                    // Row 1 holds the two titles, row 2 the matching card lists below them.
                    AddGridLayoutItem(items, 0, 1, 1, null, titel => AddVerticalStack(titel, 0, null, stack =>
                    {
                        stack.AddMarkupContent(0, "<div class=\"mt-4\"><strong>Richtig beantwortete Fragen</strong></div>");
                        stack.AddMarkupContent(1, "<div><strong>(inklusive aller Teilantworten)</strong></div>");
                    }));

                    AddGridLayoutItem(items, 1, 1, 2, null, titel => AddVerticalStack(titel, 0, null, stack =>
                    {
                        stack.AddMarkupContent(0, "<div class=\"mt-4 ms-2\"><strong>Falsch beantwortete Fragen</strong></div>");
                        stack.AddMarkupContent(1, "<div class=\"ms-2\"><strong>(inklusive nur teilweise korrekt beantwortete Fragen)</strong></div>");
                    }));

                    AddGridLayoutItem(items, 2, 2, 1, null, karten => AddVerticalStack(karten, 0, null, stack => AddFragenKarten(stack, 0, richtigBeantworteteFragen, "75px")));

                    AddGridLayoutItem(items, 3, 2, 2, null, karten => AddVerticalStack(karten, 0, null, stack => AddFragenKarten(stack, 0, falschBeantworteteFragen, "75px")));
                };

                builder.OpenComponent<TelerikGridLayout>(4);
                builder.AddComponentParameter(5, "Width", "900px;");
                builder.AddComponentParameter(6, "class", "mb-4");
                builder.AddComponentParameter(7, "GridLayoutColumns", spalten);
                builder.AddComponentParameter(8, "GridLayoutRows", zeilen);
                builder.AddComponentParameter(9, "GridLayoutItems", eintraege);
                builder.CloseComponent();
            }
            else
            {
                // Stacked layout: the right-answers block first, then the wrong-answers block with
                // bottom margin.
                AddVerticalStack(builder, 10, null, aussen =>
                {
                    AddVerticalStack(aussen, 0, null, richtig =>
                    {
                        AddVerticalStack(richtig, 0, null, titel =>
                        {
                            titel.AddMarkupContent(0, "<div class=\"mt-4\"><strong>Richtig beantwortete Fragen</strong></div>");
                            titel.AddMarkupContent(1, "<div><strong>(inklusive aller Teilantworten)</strong></div>");
                        });

                        AddFragenKarten(richtig, 1, richtigBeantworteteFragen, null);

                        // Both lists are non-null here because QuizBeenden creates them before
                        // IsQuizAktiv becomes false.
                        if (richtigBeantworteteFragen.Count == 0)
                        {
                            richtig.AddMarkupContent(2, "<div>Leider keine richtig beantworteten Fragen</div>");
                        }
                    });

                    AddVerticalStack(aussen, 1, "mb-4", falsch =>
                    {
                        AddVerticalStack(falsch, 0, null, titel =>
                        {
                            titel.AddMarkupContent(0, "<div class=\"mt-4\"><strong>Falsch beantwortete Fragen</strong></div>");
                            titel.AddMarkupContent(1, "<div><strong>(inklusive nur teilweise korrekt beantworteter Fragen)</strong></div>");
                        });

                        AddFragenKarten(falsch, 1, falschBeantworteteFragen, null);

                        if (falschBeantworteteFragen.Count == 0)
                        {
                            falsch.AddMarkupContent(2, "<div>Keine falsch beantworteten Fragen</div>");
                        }
                    });
                });
            }

            builder.CloseRegion();
        }

        /// <summary>
        /// Renders one QuizKatalogCard per question; clicking a card opens that question's
        /// solution. Height is only passed when given.
        /// </summary>
        private void AddFragenKarten(RenderTreeBuilder builder, int sequence, List<FragenViewModel> fragen, string height)
        {
            builder.OpenRegion(sequence);

            foreach (var frage in fragen)
            {
                builder.OpenComponent<QuizKatalogCard>(0);
                builder.AddComponentParameter(1, "IconCssClass", fontawesome.Ergebnisse);
                if (height != null) builder.AddComponentParameter(2, "Height", height);
                // The foreach variable is a fresh variable per iteration in C#, so each card's
                // lambda opens its own question.
                builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<object>(this, () => LoesungAnsehen(frage)));
                builder.AddComponentParameter(4, "Titel", frage.Frage);
                builder.CloseComponent();
            }

            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a large outlined primary TelerikButton with icon and text; Title is only set
        /// when not null.
        /// </summary>
        private void AddButton(RenderTreeBuilder builder, int sequence, object icon, Func<Task> onClick, string title, string text)
        {
            RenderFragment inhalt = content => content.AddContent(0, text);

            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikButton>(0);
            builder.AddComponentParameter(1, "FillMode", "outline");
            builder.AddComponentParameter(2, "ThemeColor", "primary");
            builder.AddComponentParameter(3, "Size", "lg");
            builder.AddComponentParameter(4, "Icon", icon);
            // Created with this component as receiver, so the component re-renders after the
            // handler finishes.
            builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            if (title != null) builder.AddComponentParameter(6, "Title", title);
            builder.AddComponentParameter(7, "ChildContent", inhalt);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void AddCheckBox<TValue>(RenderTreeBuilder builder, int sequence, string id, bool enabled, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikCheckBox<TValue>>(0);
            if (id != null) builder.AddComponentParameter(1, "Id", id);
            if (!enabled) builder.AddComponentParameter(2, "Enabled", false);
            builder.AddComponentParameter(3, "Value", value);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            builder.AddComponentParameter(5, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps content in a GridLayoutItem; Row is omitted when null, Column is always passed.
        /// </summary>
        private static void AddGridLayoutItem(RenderTreeBuilder builder, int sequence, int? row, int? column, string cssClass, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<GridLayoutItem>(0);
            if (row.HasValue) builder.AddComponentParameter(1, "Row", row);
            builder.AddComponentParameter(2, "Column", column);
            if (cssClass != null) builder.AddComponentParameter(3, "Class", cssClass);
            builder.AddComponentParameter(4, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps content in a vertical TelerikStackLayout, adding the class only when given.
        /// </summary>
        private static void AddVerticalStack(RenderTreeBuilder builder, int sequence, string cssClass, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikStackLayout>(0);
            builder.AddComponentParameter(1, "Orientation", StackLayoutOrientation.Vertical);
            if (cssClass != null) builder.AddComponentParameter(2, "class", cssClass);
            builder.AddComponentParameter(3, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the participant's Studid and KursKey before loading; QuizBeenden later needs
        /// STUDID to have a value.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            STUDID = CampusTeilnehmer.Studid;
            Kurskey = CampusTeilnehmer.KursKey;
            await LoadAndSetUpQuizfragen();
        }

        #region GetSizeClasses
        /// <summary>
        /// Maps the breakpoint flags to widths and classes. LargeUp takes precedence over
        /// SmallDown, and anything else gets the medium sizes. The large branch does not set
        /// ErgebnisUebersichtDivCardButtonClass, so it keeps its earlier value. All values stay
        /// null until a media query first reports.
        /// </summary>
        public void GetResolutionDependentSizesAndClasses()
        {
            if (isLargeUp)
            {
                QuestionWidth = "900px";
                NaechsteFrageButtonClass = "k-text-primary mt-4 p-3 shadow rounded w-25";
                NaechsteFrageButtonWidth = "300px";
                FrageLoesungAnzeigenButtonWidth = "400px";
                FrageButtonTextWidth = "390px";
                ShowLoesungGridWidth = "900px";
                ShowLoesungLastGridColumnWidth = "50px";
                ZurueckZurUebersichtButtonClass = "k-text-primary mt-4 p-3 shadow rounded w-25";
            }
            else if (isSmallDown)
            {
                QuestionWidth = "325px";
                NaechsteFrageButtonClass = "k-text-primary my-4 p-3 shadow rounded w-100";
                NaechsteFrageButtonWidth = "200px";
                FrageLoesungAnzeigenButtonWidth = "230px";
                FrageButtonTextWidth = "190px";
                ShowLoesungGridWidth = "325px";
                ShowLoesungLastGridColumnWidth = "40px";
                ZurueckZurUebersichtButtonClass = "k-text-primary my-4 p-3 shadow rounded w-75";
                ErgebnisUebersichtDivCardButtonClass = "k-text-primary mt-2 p-3 shadow rounded w-100";
            }
            else
            {
                QuestionWidth = "550px";
                NaechsteFrageButtonClass = "k-text-primary mt-4 p-3 shadow rounded w-50";
                NaechsteFrageButtonWidth = "300px";
                FrageLoesungAnzeigenButtonWidth = "300px";
                FrageButtonTextWidth = "500px";
                ShowLoesungGridWidth = "600px";
                ShowLoesungLastGridColumnWidth = "40px";
                ZurueckZurUebersichtButtonClass = "k-text-primary mt-4 p-3 shadow rounded w-50";
                ErgebnisUebersichtDivCardButtonClass = "k-text-primary mt-2 p-3 shadow rounded";
            }
        }

        #endregion

        /// <summary>
        /// Shows the skeleton, loads libraries and grading scheme, builds the quiz, then hides the
        /// skeleton. Failed requests only raise an alert, and SetUpQuiz still runs, possibly with
        /// no questions.
        /// </summary>
        public async Task LoadAndSetUpQuizfragen()
        {
            isLoading = true; await InvokeAsync(StateHasChanged);

            // With a null exam or library list the conditional chain yields null, the comparison
            // is false and both requests are skipped; the HashSet removes duplicate library ids.
            if (Quizkataloge?.Libraries?.Select(x => x.LibraryId).ToHashSet()?.Count > 0)
            {
                var (responseMessage, bereichLibraries) = await libraryClient.GetLibraries(Quizkataloge.Libraries.Select(x => x.LibraryId).ToHashSet());

                if (responseMessage.IsSuccessStatusCode) BereichLibraries = bereichLibraries;
                else await Dialogs.AlertAsync("Fehler bei der Ermittlung der Pruefungskataloge.", "Fehler");

                // The grading scheme is only fetched when there are libraries; otherwise
                // BewertungsSchema keeps the value from the parameter.
                var (response, bewsch) = await teilnehmerService.GetBewertungsschema(Quizkataloge.PruefungsId);

                if (response.IsSuccessStatusCode) Quizkataloge.BewertungsSchema = bewsch;
                else await Dialogs.AlertAsync("Fehler bei der Ermittlung des Bewertungsschemas.", "Fehler");
            }

            await SetUpQuiz();
            isLoading = false; await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Fills the question pool, sets the maximum score and picks the first question; it does
        /// not await anything.
        /// </summary>
        public async Task SetUpQuiz()
        {
            #region setup quiz

            fragenAktuellesSubset ??= new();

            // BereichLibraries is only assigned after a successful GetLibraries call. When the
            // exam has no libraries, or the request fails, it stays null and no questions are added.
            foreach (var lib in BereichLibraries ?? new())
            {
                // Number of questions to draw from this library, taken from the exam's library
                // entry with the same LibraryId.
                var maxFrangAnzahl = Quizkataloge.Libraries.FirstOrDefault(s => s.LibraryId == lib.LibraryId).CountFragen;

                //Add random questions to quiz
                var newFragenReihenfolge = lib.Fragen.OrderBy(x => Guid.NewGuid()).ToList().Take(maxFrangAnzahl.GetValueOrDefault()).ToList();
                fragenAktuellesSubset.Fragen.AddRange(newFragenReihenfolge);
            }

            // Schemes 1 and 3 give one point per answer, any other scheme one per question.
            // Example: 3 questions with 4 answers each give 12 under schemes 1 and 3, and 3
            // otherwise.
            if (MaximalePunktzahl == 0)
            {
                if (Quizkataloge.BewertungsSchema == 1 || Quizkataloge.BewertungsSchema == 3)
                {
                    foreach (var frage in fragenAktuellesSubset.Fragen)
                    {
                        foreach (var antwort in frage.Antworten)
                        {
                            MaximalePunktzahl += 1;
                        }
                    }
                }
                else MaximalePunktzahl = fragenAktuellesSubset.Fragen.Count();
            }

            // The quiz length becomes the pool size, and the first question is picked at random
            // from the pool.
            maxAnzahlFragen = fragenAktuellesSubset.Fragen.Count();
            aktuelleFrage = fragenAktuellesSubset.Fragen.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
            #endregion
        }
        /// <summary>
        /// Scores the current question, sorts it into right or wrong, removes it from the pool and
        /// draws the next one at random.
        /// </summary>
        public async Task NaechsteFrage()
        {
            falschBeantworteteFragen ??= new();
            richtigBeantworteteFragen ??= new();
            abgeschlosseneFragen ??= new();
            fragenAktuellesSubset ??= new();

            if (aktuelleFrage?.Antworten != null)
            {
                // Scheme 1 gives +1 for each answer whose tick matches Richtig. Scheme 3 also
                // gives -1 for each mismatch. Scheme 2 gives +1 only when nothing mismatches, and
                // other values add nothing. Example with 4 answers, 3 matching: scheme 1 gives +3,
                // scheme 3 gives +2, scheme 2 gives 0.
                if (Quizkataloge?.BewertungsSchema != 2)
                {
                    if (Quizkataloge?.BewertungsSchema == 1)
                    {
                        foreach (var antwort in aktuelleFrage.Antworten)
                        {
                            if (
                                (antwort.Richtig == true && antwort.IsChecked) ||
                                (antwort.Richtig == false && !antwort.IsChecked)
                                )
                            {
                                ErreichtePunktzahl += 1;
                            }
                        }
                    }
                    else if (Quizkataloge?.BewertungsSchema == 3)
                    {
                        foreach (var antwort in aktuelleFrage.Antworten)
                        {
                            if (
                                (antwort.Richtig == true && antwort.IsChecked) ||
                                (antwort.Richtig == false && !antwort.IsChecked)
                                )
                            {
                                ErreichtePunktzahl += 1;
                            }
                            else ErreichtePunktzahl -= 1;
                        }
                    }
                }
                else
                {
                    // Counts mismatches: a correct answer left unticked or a wrong one ticked.
                    int tempCount = 0;

                    foreach (var antwort in aktuelleFrage.Antworten)
                    {
                        if ((antwort.Richtig == true && !antwort.IsChecked) || (antwort.Richtig == false && antwort.IsChecked))
                        {
                            tempCount++;
                        }
                    }

                    if (tempCount == 0)
                    {
                        ErreichtePunktzahl += 1;
                    }
                }
            }

            // Right or wrong is decided independently of the scheme: one mismatching answer makes
            // the whole question wrong.
            abgeschlosseneFragen?.Add(aktuelleFrage);
            int fehlerAnzahl = 0;

            foreach (var antwort in aktuelleFrage.Antworten)
            {
                if (!antwort.IsChecked && antwort.Richtig == true) { fehlerAnzahl++; continue; }
                if (antwort.IsChecked && antwort.Richtig == false) { fehlerAnzahl++; continue; }
            }

            if (fehlerAnzahl > 0) falschBeantworteteFragen.Add(aktuelleFrage);
            else richtigBeantworteteFragen.Add(aktuelleFrage);

            // The answered question is removed by matching both LibraryId and FrageId.
            fragenAktuellesSubset.Fragen.Remove(fragenAktuellesSubset.Fragen.Where(s => s.LibraryId == aktuelleFrage.LibraryId && s.FrageId == aktuelleFrage.FrageId).FirstOrDefault());

            // Random pick of the next question; it is null once the pool is empty.
            var erg = fragenAktuellesSubset.Fragen.OrderBy(x => Guid.NewGuid()).FirstOrDefault();

            // If the drawn question is already in the answered list, aktuelleFrage is left
            // unchanged.
            if (!abgeschlosseneFragen.Contains(erg))
            {
                aktuelleFrage = erg; await InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// Scores the last question with the same scheme rules, sorts it, turns the total into
        /// percentage and grade, ends the quiz, and saves the history.
        /// </summary>
        public async Task QuizBeenden()
        {
            abgeschlosseneFragen ??= new();
            falschBeantworteteFragen ??= new();
            richtigBeantworteteFragen ??= new();

            if (aktuelleFrage != null) abgeschlosseneFragen.Add(aktuelleFrage);
            int fehlerAnzahl = 0;

            // Unlike NaechsteFrage, this loop counts mismatches in the same pass for the right or
            // wrong classification.
            if (Quizkataloge.BewertungsSchema != 2)
            {
                foreach (var antwort in aktuelleFrage?.Antworten ?? Enumerable.Empty<AntwortViewModel>())
                {
                    if (Quizkataloge.BewertungsSchema == 1)
                    {
                        if ((antwort.Richtig == true && antwort.IsChecked) || (antwort.Richtig == false && !antwort.IsChecked))
                        {
                            ErreichtePunktzahl += 1;
                        }
                        else fehlerAnzahl++;
                    }

                    if (Quizkataloge.BewertungsSchema == 3)
                    {
                        if ((antwort.Richtig == true && antwort.IsChecked) || (antwort.Richtig == false && !antwort.IsChecked))
                        {
                            ErreichtePunktzahl += 1;
                            // The continue skips nothing further; mismatches fall through to the
                            // -1 and the error count.
                            continue;
                        }
                        else
                        {
                            ErreichtePunktzahl -= 1;
                            fehlerAnzahl++;
                        }
                    }
                }
            }
            else
            {
                int countLocal = 0;

                foreach (var antwort in aktuelleFrage?.Antworten ?? Enumerable.Empty<AntwortViewModel>())
                {
                    if ((antwort.Richtig == true && !antwort.IsChecked) || (antwort.Richtig == false && antwort.IsChecked))
                    {
                        countLocal++;
                        fehlerAnzahl++;
                    }
                }
                // Under scheme 2 the point is only given when there is a current question and none
                // of its answers mismatched.
                if (countLocal == 0 && aktuelleFrage != null) ErreichtePunktzahl += 1;
            }

            // With no current question and no errors, neither list gets an entry.
            if (fehlerAnzahl > 0) falschBeantworteteFragen.Add(aktuelleFrage);
            else if (aktuelleFrage != null) richtigBeantworteteFragen.Add(aktuelleFrage);

            // Clamps a negative scheme 3 total to 0, so -2 becomes 0.
            if (ErreichtePunktzahl < 0) ErreichtePunktzahl = 0;

            // Integer points are cast to decimal before dividing, so the percentage keeps its
            // fraction; for example 7 of 9 points gives 77.777…, which is rounded to 77.8. A null
            // or zero maximum is replaced by 1.
            decimal ergebnisProzent = 100m * ((decimal)(ErreichtePunktzahl ?? 0) / ((MaximalePunktzahl ?? 0) == 0 ? 1 : MaximalePunktzahl.Value));

            // Stored as float rounded to one decimal, which is the value shown and handed to the
            // grade calculation.
            this.ErgebnisProzentzahl = (float)Math.Round(ergebnisProzent, 1);

            // The percentage is mapped to a grade value, and that value to grade text and
            // description. Note ends up as the text followed by (Leistung: "description").
            var schulNote = Notenberechnung.GetErgebnisFromPunkte(ErgebnisProzentzahl.Value);
            var schulNoteText = Notenberechnung.GetSchulNoteFromErgebnis(schulNote);
            var schulNoteDescription = Notenberechnung.GetSchulNoteTextFromErgebnis(schulNote);

            Note = schulNoteText + " (Leistung: \"" + schulNoteDescription + "\")";

            // The flags change before the save request, so the result overview does not depend on
            // the save; a failed save only shows an alert.
            IsQuizAbsolviert = true;
            IsQuizAktiv = false;

            // STUDID.Value requires the participant's Studid to be set. Fragen holds every
            // answered question with the user's IsChecked values.
            TeilnehmerQuizFragenViewModel fragenViewModel = new TeilnehmerQuizFragenViewModel()
            {
                STUDID = STUDID.Value,
                KURSKEY = Kurskey,
                PruefungId = Quizkataloge.PruefungsId,
                QuizErgebnis = schulNote,
                Fragen = abgeschlosseneFragen
            };

            var (response, _) = await teilnehmerService.UpdateQuizHistory(fragenViewModel);

            if (!response.IsSuccessStatusCode) await Dialogs.AlertAsync("Quizergebnis konnte nicht abgespeichert werden.", "Fehler");

            await InvokeAsync(StateHasChanged);
        }

        #region QuizEvaluationMethods
        /// <summary>
        /// Opens the solution view for a card's question; the view reads the same answer objects
        /// the quiz wrote to.
        /// </summary>
        public async Task LoesungAnsehen(FragenViewModel frage)
        {
            LoesungGewaehlteFrage = frage;
            IsShowLoesung = true;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Returns to the result overview and replaces the selected question with an empty model
        /// instead of null.
        /// </summary>
        public async Task ZurueckZurErgebnisUebersicht()
        {
            LoesungGewaehlteFrage = new FragenViewModel();
            IsShowLoesung = false;
            await InvokeAsync(StateHasChanged);
        }
        #endregion

        #endregion
    }
}
