/*
 * Runs a practice quiz over a catalogue of questions: one question is drawn at random, the learner
 * ticks answers, and on request the solution is shown with each answer's tick beside its correct
 * value. LoesungAnzeigen records the drawn question, sends it with the learner's ids to the
 * practice history service, and removes it from the catalogue list, so Weiter only draws among
 * questions not yet answered. Two flags, IsShowQuestion and IsShowLoesung, pick which view
 * BuildRenderTree renders. Three media-query callbacks set breakpoint flags that
 * GetResolutionDependentSizesAndClasses turns into widths and CSS classes. The first question is
 * drawn once in OnParametersSetAsync, so the cycle runs: parameters set, question view, solution
 * view, next question, until the catalogue is empty.
 */
using System.Linq.Expressions;
using A1TeilnehmerLibrary.Classes;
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
    /// Builds its markup by hand in BuildRenderTree. The literal numbers passed to each builder
    /// call are sequence numbers the renderer uses to match frames between renders, so they must
    /// stay fixed constants at their source positions rather than be computed.
    /// </summary>
    public class TeilnehmerUebungsQuiz : TeilnehmerComponentBaseClass
    {
        #region Injections
        [Inject]
        private LibraryHttpClient libraryClient { get; set; } = default!;
        #endregion
        #region Parameters
        /// <summary>
        /// The list is changed in place, because LoesungAnzeigen removes each answered question
        /// from it. Since a List is a reference type, the parent's list shrinks as the quiz goes
        /// on.
        /// </summary>
        [Parameter, EditorRequired]
        public List<FragenViewModel>? FragenKatalog { get; set; }

        [Parameter, EditorRequired]
        public int? LibraryId { get; set; }

        [Parameter, EditorRequired]
        public LernModus Lernmodus { get; set; }

        [Parameter, EditorRequired]
        public string? FragenkatalogTitel { get; set; } 

        [Parameter, EditorRequired]
        public PruefungViewModel? Pruefungskatalog { get; set; }

        /// <summary>
        /// The question currently shown. The question view's checkboxes write its answers'
        /// IsChecked values, and the solution view reads them. It stays null when no catalogue was
        /// given or the catalogue was empty at the first draw.
        /// </summary>
        private FragenViewModel? aktuelleFrage { get; set; }

        [Parameter, EditorRequired]
        public EventCallback CloseUebungsQuiz { get; set; }
        #endregion
        #region Properties

        /// <summary>
        /// Together with IsShowQuestion this selects the view. The question view shows when
        /// IsShowLoesung is false and IsShowQuestion is true. The solution view shows when
        /// IsShowLoesung is true. Nothing below the header shows when both are false, as after
        /// Zurueck or after Weiter finds the catalogue empty.
        /// </summary>
        public bool IsShowLoesung {get;set;} = false;
        public bool IsShowQuestion { get; set; } = true;
        /// <summary>
        /// Collects each question whose solution was requested, in the order the learner reached
        /// them.
        /// </summary>
        public List<FragenViewModel> AbgeschlosseneFragen { get; set; } = new List<FragenViewModel>();

        /// <summary>
        /// Set by Weiter when the catalogue has no questions left, and by Zurueck.
        /// </summary>
        public bool IsNoQuestionsLeft { get; set; } = false;
        /// <summary>
        /// Breakpoint flags written by the media-query callbacks in BuildRenderTree. Only isLargeUp
        /// and isSmallDown are branched on when sizes are computed.
        /// </summary>
        public bool isSmallDown { get; set; }
        public bool isMediumDown { get; set; }
        public bool isLargeUp { get; set; }

        /// <summary>
        /// Guards the first draw in OnParametersSetAsync. It turns true only once a non-null
        /// catalogue arrives, so a null first parameter set leaves the draw to a later one.
        /// </summary>
        public bool HasBeenLoaded { get; set; }

        /// <summary>
        /// These width and class strings stay null until GetResolutionDependentSizesAndClasses
        /// runs, so the very first render passes null widths to the grid layouts.
        /// </summary>
        public string LoesungAnzeigenButtonClass { get; set; }
        public string LoesungAnzeigenButtonWidth { get; set; }

        public string WeiterAnzeigenButtonClass { get; set; }
        public string WeiterAnzeigenButtonWidth { get; set; }

        public string QuestionWidth { get; set; }
        public string LoesungWidth { get; set; }

        public bool IsLoading { get; set; } = false;
        #endregion
        #region Rendering
        /// <summary>
        /// On every pass this renders the three media queries and the header, then either the
        /// question view or the solution view, depending on the two view flags.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each TelerikMediaQuery reports through OnChange whether its breakpoint matches. The
            // handler stores that result and recomputes widths and classes at once. The callback
            // is bound to this component as its receiver.
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches =>
            {
                isSmallDown = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            builder.CloseComponent();

            // The medium-down result is only stored. Medium screens get the fallback values
            // whenever neither large-up nor small-down matches.
            builder.OpenComponent<TelerikMediaQuery>(4);
            builder.AddComponentParameter(5, "Media", WindowBreakPoints.MediumDown);
            builder.AddComponentParameter(6, "OnChange", EventCallback.Factory.Create<bool>(this, matches =>
            {
                isMediumDown = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikMediaQuery>(8);
            builder.AddComponentParameter(9, "Media", WindowBreakPoints.LargeUp);
            builder.AddComponentParameter(10, "OnChange", EventCallback.Factory.Create<bool>(this, matches =>
            {
                isLargeUp = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            builder.CloseComponent();

            // The header's OnClose is a new EventCallback wrapping the parent's CloseUebungsQuiz,
            // so closing the header leaves it to the parent to remove this quiz.
            builder.OpenComponent<ClosableHeader>(12);
            builder.AddComponentParameter(13, "Titel", FragenkatalogTitel);
            builder.AddComponentParameter(14, "OnClose", EventCallback.Factory.Create(this, CloseUebungsQuiz));
            builder.CloseComponent();

            // The question view needs both flags. After LoesungAnzeigen sets IsShowQuestion to
            // false, this view stays hidden until Weiter draws a new question.
            if (!IsShowLoesung && IsShowQuestion)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "container");
                // The notice is shown whenever no question is drawn, e.g. for an empty or a null
                // catalogue.
                if (aktuelleFrage is null)
                {
                    builder.AddMarkupContent(17, "<div class=\"row\">Es existieren keine Fragen in diesem Katalog</div>");
                }
                else
                {
                    builder.OpenElement(18, "div");
                    builder.AddAttribute(19, "class", "row mt-4 mb-2 fw-bold");
                    builder.AddContent(20, aktuelleFrage.Frage);
                    builder.CloseElement();

                    // Two-column grid: a 10px column for the checkbox and a second column with no
                    // width set for the answer text. One GridLayoutRow is declared, and each
                    // answer adds two items.
                    builder.OpenComponent<TelerikGridLayout>(22);
                    builder.AddComponentParameter(23, "Width", QuestionWidth);
                    builder.AddComponentParameter(24, "VerticalAlign", GridLayoutVerticalAlign.Stretch);
                    builder.AddComponentParameter(25, "ColumnSpacing", "16px");
                    builder.AddComponentParameter(26, "RowSpacing", "6px");
                    builder.AddAttribute(27, "GridLayoutColumns", (RenderFragment)(columns =>
                    {
                        columns.OpenComponent<GridLayoutColumn>(28);
                        columns.AddComponentParameter(29, "Width", "10px");
                        columns.CloseComponent();
                        columns.OpenComponent<GridLayoutColumn>(31);
                        columns.CloseComponent();
                    }));
                    builder.AddAttribute(32, "GridLayoutRows", (RenderFragment)(rows =>
                    {
                        rows.OpenComponent<GridLayoutRow>(33);
                        rows.CloseComponent();
                    }));
                    builder.AddAttribute(34, "GridLayoutItems", (RenderFragment)(items =>
                    {
                        // Adds one pair of items per answer, in the order of Antworten. The same
                        // sequence numbers repeat on each pass of the loop.
                        foreach (var antwort in aktuelleFrage.Antworten)
                        {
                            items.OpenComponent<GridLayoutItem>(35);
                            items.AddComponentParameter(36, "Column", (int?)1);
                            items.AddAttribute(37, "ChildContent", (RenderFragment)(item =>
                            {
                                // Two-way binding: Value shows the answer's IsChecked, and
                                // ValueChanged writes the learner's tick back into the same answer
                                // object. ValueExpression names that property for the component.
                                // The solution view later compares this stored value with Richtig.
                                item.OpenComponent<TelerikCheckBox<bool>>(38);
                                item.AddComponentParameter(39, "Id", antwort.AntwortId.ToString());
                                item.AddComponentParameter(40, "Value", antwort.IsChecked);
                                item.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => antwort.IsChecked = value));
                                item.AddComponentParameter(42, "ValueExpression", (Expression<Func<bool>>)(() => antwort.IsChecked));
                                item.CloseComponent();
                            }));
                            items.CloseComponent();

                            items.OpenComponent<GridLayoutItem>(44);
                            items.AddComponentParameter(45, "Column", (int?)2);
                            items.AddAttribute(46, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenElement(47, "label");
                                // The label's for attribute carries the same AntwortId string as
                                // the checkbox Id, which links the text to its box.
                                item.AddAttribute(48, "for", antwort.AntwortId.ToString());
                                item.AddContent(49, antwort.Antwort);
                                item.CloseElement();
                            }));
                            items.CloseComponent();
                        }
                    }));
                    builder.CloseComponent();

                    if (!IsShowLoesung)
                    {
                        builder.OpenElement(50, "div");
                        builder.AddAttribute(51, "class", "row mt-3");
                        builder.OpenElement(52, "div");
                        builder.AddAttribute(53, "class", "col");
                        // The button runs LoesungAnzeigen, which submits the current ticks and
                        // switches to the solution view.
                        builder.OpenComponent<TelerikButton>(54);
                        builder.AddComponentParameter(55, "FillMode", "outline");
                        builder.AddComponentParameter(56, "ThemeColor", "primary");
                        builder.AddComponentParameter(57, "Size", "lg");
                        builder.AddComponentParameter(58, "Icon", (object)fontawesome.Quiz);
                        builder.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoesungAnzeigen));
                        builder.AddComponentParameter(60, "Title", "Lösung anzeigen");
                        builder.AddAttribute(61, "ChildContent", (RenderFragment)(content =>
                        {
                            content.AddMarkupContent(62, "Lösung anzeigen");
                        }));
                        builder.CloseComponent();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
            }

            // Solution view for aktuelleFrage. LoesungAnzeigen keeps that field set even after it
            // removes the question from the catalogue.
            if (IsShowLoesung)
            {
                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "container");
                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "mt-4");
                builder.OpenElement(67, "strong");
                builder.AddContent(68, aktuelleFrage?.Frage);
                builder.CloseElement();
                builder.CloseElement();

                // Four columns: answer text filling the '*' width, the learner's ticks (Ist), the
                // correct values (Soll), and a 40px result icon. The header row fills only the Ist
                // and Soll columns, 2 and 3.
                builder.OpenComponent<TelerikGridLayout>(70);
                builder.AddComponentParameter(71, "Width", LoesungWidth);
                builder.AddComponentParameter(72, "VerticalAlign", GridLayoutVerticalAlign.Stretch);
                builder.AddAttribute(73, "GridLayoutColumns", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridLayoutColumn>(74);
                    columns.AddComponentParameter(75, "Width", "*");
                    columns.CloseComponent();
                    columns.OpenComponent<GridLayoutColumn>(77);
                    columns.AddComponentParameter(78, "Width", "20px");
                    columns.CloseComponent();
                    columns.OpenComponent<GridLayoutColumn>(80);
                    columns.AddComponentParameter(81, "Width", "20px");
                    columns.CloseComponent();
                    columns.OpenComponent<GridLayoutColumn>(83);
                    columns.AddComponentParameter(84, "Width", "40px");
                    columns.CloseComponent();
                }));
                builder.AddAttribute(85, "GridLayoutRows", (RenderFragment)(rows =>
                {
                    rows.OpenComponent<GridLayoutRow>(86);
                    rows.AddComponentParameter(87, "Height", "30px");
                    rows.CloseComponent();
                }));
                builder.AddAttribute(88, "GridLayoutItems", (RenderFragment)(items =>
                {
                    items.OpenComponent<GridLayoutItem>(89);
                    items.AddComponentParameter(90, "Column", (int?)2);
                    items.AddComponentParameter(91, "Class", "my-2 me-1");
                    items.AddAttribute(92, "ChildContent", (RenderFragment)(item =>
                    {
                        item.AddMarkupContent(93, "<div><strong>Ist</strong></div>");
                    }));
                    items.CloseComponent();

                    items.OpenComponent<GridLayoutItem>(95);
                    items.AddComponentParameter(96, "Column", (int?)3);
                    items.AddComponentParameter(97, "Class", "my-2 me-1");
                    items.AddAttribute(98, "ChildContent", (RenderFragment)(item =>
                    {
                        item.AddMarkupContent(99, "<div><strong>Soll</strong></div>");
                    }));
                    items.CloseComponent();

                    // Answers are listed in the same order as in the question view, each as four
                    // items in columns 1 to 4.
                    foreach (var antwort in aktuelleFrage.Antworten)
                    {
                        // An answer counts as right when its tick matches Richtig. Richtig is a
                        // nullable bool, so both comparisons are lifted. IsChecked true with
                        // Richtig true, or false with false, takes the green branch, and true with
                        // false takes the red one. With Richtig null, neither comparison yields
                        // true, so that answer is shown red whether it is ticked or not.
                        if (antwort.IsChecked == antwort.Richtig || !antwort.IsChecked == !antwort.Richtig)
                        {
                            // Green branch: text in success colour, both value checkboxes, and a
                            // success icon in the fourth column.
                            items.OpenComponent<GridLayoutItem>(100);
                            items.AddComponentParameter(101, "Column", (int?)1);
                            items.AddComponentParameter(102, "Class", "my-1 me-2");
                            items.AddAttribute(103, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenElement(104, "div");
                                item.AddAttribute(105, "class", "k-text-success");
                                item.AddContent(106, antwort.Antwort);
                                item.CloseElement();
                            }));
                            items.CloseComponent();

                            items.OpenComponent<GridLayoutItem>(108);
                            items.AddComponentParameter(109, "Column", (int?)2);
                            items.AddComponentParameter(110, "Class", "my-1");
                            items.AddAttribute(111, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<TelerikCheckBox<bool>>(112);
                                // Enabled is false, so the Ist box only displays the stored tick
                                // and the learner cannot change it here.
                                item.AddComponentParameter(113, "Enabled", false);
                                item.AddComponentParameter(114, "Value", antwort.IsChecked);
                                item.AddComponentParameter(115, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => antwort.IsChecked = value));
                                item.AddComponentParameter(116, "ValueExpression", (Expression<Func<bool>>)(() => antwort.IsChecked));
                                item.CloseComponent();
                            }));
                            items.CloseComponent();

                            items.OpenComponent<GridLayoutItem>(118);
                            items.AddComponentParameter(119, "Column", (int?)3);
                            items.AddComponentParameter(120, "Class", "my-1");
                            items.AddAttribute(121, "ChildContent", (RenderFragment)(item =>
                            {
                                // Soll uses a bool? checkbox to match the nullable Richtig. It is
                                // disabled like the Ist box.
                                item.OpenComponent<TelerikCheckBox<bool?>>(122);
                                item.AddComponentParameter(123, "Enabled", false);
                                item.AddComponentParameter(124, "Value", antwort.Richtig);
                                item.AddComponentParameter(125, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => antwort.Richtig = value));
                                item.AddComponentParameter(126, "ValueExpression", (Expression<Func<bool?>>)(() => antwort.Richtig));
                                item.CloseComponent();
                            }));
                            items.CloseComponent();

                            items.OpenComponent<GridLayoutItem>(128);
                            items.AddComponentParameter(129, "Column", (int?)4);
                            items.AddComponentParameter(130, "Class", "my-1");
                            items.AddAttribute(131, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<FontAwesomeIcon>(132);
                                item.AddComponentParameter(133, "Class", "k-text-success");
                                item.AddComponentParameter(134, "IconClass", fontawesome.Bestanden);
                                item.AddComponentParameter(135, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.ExtraLarge);
                                item.CloseComponent();
                            }));
                            items.CloseComponent();
                        }
                        else
                        {
                            // Red branch, with the same four columns as the green one: danger
                            // styling and an X icon instead of the success icon.
                            items.OpenComponent<GridLayoutItem>(136);
                            items.AddComponentParameter(137, "Column", (int?)1);
                            items.AddComponentParameter(138, "Class", "my-1 me-2");
                            items.AddAttribute(139, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenElement(140, "div");
                                item.AddAttribute(141, "class", "text-danger");
                                item.AddContent(142, antwort.Antwort);
                                item.CloseElement();
                            }));
                            items.CloseComponent();

                            items.OpenComponent<GridLayoutItem>(144);
                            items.AddComponentParameter(145, "Column", (int?)2);
                            items.AddComponentParameter(146, "Class", "my-1");
                            items.AddAttribute(147, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<TelerikCheckBox<bool>>(148);
                                item.AddComponentParameter(149, "Class", "text-danger");
                                item.AddComponentParameter(150, "Enabled", false);
                                item.AddComponentParameter(151, "Value", antwort.IsChecked);
                                item.AddComponentParameter(152, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => antwort.IsChecked = value));
                                item.AddComponentParameter(153, "ValueExpression", (Expression<Func<bool>>)(() => antwort.IsChecked));
                                item.CloseComponent();
                            }));
                            items.CloseComponent();

                            items.OpenComponent<GridLayoutItem>(155);
                            items.AddComponentParameter(156, "Column", (int?)3);
                            items.AddComponentParameter(157, "Class", "my-1");
                            items.AddAttribute(158, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<TelerikCheckBox<bool?>>(159);
                                item.AddComponentParameter(160, "Enabled", false);
                                item.AddComponentParameter(161, "Value", antwort.Richtig);
                                item.AddComponentParameter(162, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => antwort.Richtig = value));
                                item.AddComponentParameter(163, "ValueExpression", (Expression<Func<bool?>>)(() => antwort.Richtig));
                                item.CloseComponent();
                            }));
                            items.CloseComponent();

                            items.OpenComponent<GridLayoutItem>(165);
                            items.AddComponentParameter(166, "Column", (int?)4);
                            items.AddComponentParameter(167, "Class", "text-danger my-1");
                            items.AddAttribute(168, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<FontAwesomeIcon>(169);
                                item.AddComponentParameter(170, "IconClass", fontawesome.X);
                                item.AddComponentParameter(171, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.ExtraLarge);
                                item.CloseComponent();
                            }));
                            items.CloseComponent();
                        }
                    }
                }));
                builder.CloseComponent();

                // A div with role button serves as the next-question control. Its class comes from
                // WeiterAnzeigenButtonClass, so its width follows the breakpoint, and a click runs
                // Weiter.
                builder.OpenElement(173, "div");
                builder.AddAttribute(174, "role", "button");
                builder.AddAttribute(175, "class", WeiterAnzeigenButtonClass);
                builder.AddAttribute(176, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Weiter));
                builder.OpenComponent<TelerikStackLayout>(177);
                builder.AddComponentParameter(178, "Height", "40px");
                builder.AddComponentParameter(179, "Orientation", StackLayoutOrientation.Horizontal);
                builder.AddComponentParameter(180, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
                builder.AddComponentParameter(181, "HorizontalAlign", StackLayoutHorizontalAlign.Left);
                builder.AddComponentParameter(182, "Spacing", "5px");
                builder.AddAttribute(183, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddMarkupContent(184, "<div class=\"text-wrap\" style=\"line-height:normal;\" title=\"Ueben\">Zur nächsten Frage</div>");
                    content.OpenElement(185, "span");
                    content.AddAttribute(186, "class", "text-end");
                    content.AddAttribute(187, "style", "max-width:50px");
                    content.OpenComponent<FontAwesomeIcon>(188);
                    content.AddComponentParameter(189, "IconClass", fontawesome.Weiter);
                    content.AddComponentParameter(190, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Large);
                    content.CloseComponent();
                    content.CloseElement();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        #endregion
        #region Lifecycle Methods
        /// <summary>
        /// On the first render, sizes are computed once so values exist even if no media query has
        /// reported yet. Nothing here asks for a re-render, so the values show from the next render
        /// on.
        /// </summary>
        protected override void OnAfterRender(bool firstRender )
        {
            if (firstRender)
            {
                GetResolutionDependentSizesAndClasses();
            }

            base.OnAfterRender(firstRender);
        }

        protected override async Task OnParametersSetAsync()
        {

            if (!HasBeenLoaded && FragenKatalog is not null) 
            {
                // The catalogue is shuffled by ordering on fresh GUIDs and the first element is
                // taken. The HasBeenLoaded guard limits this to the first parameter set with a
                // catalogue, so a parent re-render does not swap the question the learner is
                // answering. A null catalogue leaves aktuelleFrage null.
                aktuelleFrage = FragenKatalog?.OrderBy(x => Guid.NewGuid())?.FirstOrDefault();
                HasBeenLoaded = true;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Turns the breakpoint flags into widths and classes in a fixed order: large-up first,
        /// then small-down, otherwise the medium values. For example, isLargeUp and isSmallDown
        /// both true still yields 900px. All flags false, as before any media query reports, yields
        /// 550px for questions and 600px for solutions.
        /// </summary>
        public void GetResolutionDependentSizesAndClasses()
        {
            if (isLargeUp) 
            {
                QuestionWidth = "900px";
                LoesungWidth = "900px";
                LoesungAnzeigenButtonClass = "k-text-primary my-4 p-3 shadow rounded w-25";
                LoesungAnzeigenButtonWidth = "300px";
                WeiterAnzeigenButtonClass = "k-text-primary my-4 p-3 shadow rounded w-25";
                WeiterAnzeigenButtonWidth = "300px";
                return;
            }

            // Small screens get the narrowest grids and the w-100 class for the next-question
            // control.
            if (isSmallDown)
            {
                QuestionWidth = "325px";
                LoesungWidth = "315px";
                LoesungAnzeigenButtonClass = "k-text-primary my-4 p-3 shadow rounded w-75";
                LoesungAnzeigenButtonWidth = "200px";
                WeiterAnzeigenButtonClass = "k-text-primary my-4 p-3 shadow rounded w-100";
                WeiterAnzeigenButtonWidth = "290px";
                return;
            }

            QuestionWidth = "550px";
            LoesungWidth = "600px";
            LoesungAnzeigenButtonClass = "k-text-primary my-4 p-3 shadow rounded w-50";
            LoesungAnzeigenButtonWidth = "300px";
            WeiterAnzeigenButtonClass = "k-text-primary my-4 p-3 shadow rounded w-50";
            WeiterAnzeigenButtonWidth = "300px";
            return;

        }
        /// <summary>
        /// Records and submits the shown question, removes it from the catalogue, then switches to
        /// the solution view. It does nothing when no question is drawn.
        /// </summary>
        public async Task LoesungAnzeigen() 
        {
            if (aktuelleFrage is not null) 
            {
                AbgeschlosseneFragen?.Add(aktuelleFrage);

                // The payload carries the learner's STUDID and KURSKEY from CampusTeilnehmer and
                // the question's LibraryId. Fragen holds just this one question, including the
                // IsChecked values the learner set.
                var submitNSurveyData = new TeilnehmerQuizFragenViewModel
                {
                    STUDID = CampusTeilnehmer.Studid,
                    KURSKEY = CampusTeilnehmer.KursKey,
                    LibraryId = aktuelleFrage.LibraryId,
                    Fragen = new()
                };

                submitNSurveyData.Fragen.Add(aktuelleFrage);

                // Nothing is sent for a STUDID of zero or below. Fragen holds the one question
                // just added, so the count check passes whenever a question exists.
                if (submitNSurveyData.STUDID > 0 && submitNSurveyData.Fragen.Count > 0)
                {
                    // UpdateUebungsHistory returns the HTTP response together with a bool, and
                    // only the response status is checked here. An exception from the call is not
                    // caught in this method, so it would stop before the question is removed and
                    // the view is switched.
                    var (response, boolResult) = await teilnehmerService.UpdateUebungsHistory(submitNSurveyData);

                    if (!response.IsSuccessStatusCode)
                    {
                        // A failed submit only raises an alert. The question is still removed and
                        // the solution still shown, so it is not offered again in this quiz.
                        await Dialogs.AlertAsync("Übungsdaten konnten nicht übermittelt werden.", "Fehler");
                    }
                }

                // The match is by LibraryId and FrageId rather than by reference, and only the
                // first match is removed. Example: a catalogue of three questions drops to two,
                // and Weiter then draws among those two.
                FragenViewModel? testRemove = FragenKatalog?.Where(s => s.LibraryId == aktuelleFrage.LibraryId && s.FrageId == aktuelleFrage.FrageId)?.FirstOrDefault();
                if (testRemove is not null)
                {
                    FragenKatalog?.Remove(testRemove);
                }

                IsShowQuestion = false;
                IsShowLoesung = true;

                // InvokeAsync runs StateHasChanged through the component's dispatcher after the
                // awaited calls above.
                await InvokeAsync(StateHasChanged);
            }
        }
        /// <summary>
        /// Draws the next question from what remains of the catalogue. When the catalogue is empty,
        /// IsShowQuestion stays false from LoesungAnzeigen and IsShowLoesung is cleared here, so
        /// only the media queries and header are rendered.
        /// </summary>
        public async Task Weiter() 
        {
            if (FragenKatalog.Count > 0)
            {
                // Same shuffle-and-take-first as the first draw, ordering by a new Guid per
                // element. The answered question has already left the list, so it is not drawn
                // again.
                aktuelleFrage = FragenKatalog.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
                IsShowQuestion = true;
            }
            else
            {
                IsNoQuestionsLeft = true;
            }
            

            IsShowLoesung = false;
            StateHasChanged();
            await Task.FromResult(aktuelleFrage);
                            
        }
        /// <summary>
        /// Hides both views and marks the quiz as having no questions left, leaving only the media
        /// queries and header to render.
        /// </summary>
        public async Task Zurueck() 
        {
            IsShowLoesung = false;
            IsShowQuestion = false;
            IsNoQuestionsLeft = true;
            await InvokeAsync(StateHasChanged);
        }
        #endregion

    }
}
