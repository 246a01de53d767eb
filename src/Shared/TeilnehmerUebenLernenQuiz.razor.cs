/*
 * Shows a start page with three cards for practice, quiz and results, and replaces it with
 * TeilnehmerUebenBereicheUebersicht once a card is clicked. selectedLernmodus drives this:
 * OnKategorieClick sets it, and BuildRenderTree returns early only while it is null.
 * CloseLernModus, handed to the child, clears it again. A TelerikMediaQuery rendered on both paths
 * tracks the small-screen breakpoint and recomputes the width strings.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerUebenLernenQuiz:TeilnehmerComponentBaseClass
    {
        [Inject]
        FontAwesomeIconClasses fontAwesome { get; set; }

        [Inject]
        LibraryHttpClient libraryClient { get; set; }

        private bool fragenkatalogeUebersicht { get; set; } = false;

        private bool fragenTypeUebersicht { get; set; } = false;
        private bool quizView { get; set; } = false;

        private bool isSmallDown { get; set; }

        private LernModus? selectedLernmodus { get; set; }
        /// <summary>
        /// Also written by this component: it is false while a mode is open and true after that
        /// mode is closed.
        /// </summary>
        [Parameter]
        public bool UebenQuizUebersicht { get; set; } = false;

        /// <summary>
        /// Set together with TextWidth by GetResolutionDependentSizesAndClasses, always as a pair.
        /// </summary>
        private string MainStackLayoutWidth { get; set; }
        private string TextWidth { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            // Fires when the SmallDown query starts or stops matching. The callback has this
            // component as receiver, so a re-render follows the new widths.
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches =>
            {
                isSmallDown = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            builder.CloseComponent();

            if (selectedLernmodus == null)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "container");
                builder.AddMarkupContent(5, "<h3 class=\"mb-4\">Üben, Lernen, Quiz</h3>");
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "id", "divcards");
                builder.AddAttribute(8, "class", "row");
                builder.AddAttribute(9, "style", "overflow-y:auto; max-width:1280px;");
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "col d-sm-flex flex-wrap");

                builder.OpenComponent<QuizKatalogCard>(12);
                builder.AddComponentParameter(13, "IconCssClass", fontAwesome.Ueben);
                builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<object>(this, () => OnKategorieClick(LernModus.Uebung)));
                builder.AddComponentParameter(15, "Titel", "Üben");
                builder.CloseComponent();

                builder.OpenComponent<QuizKatalogCard>(17);
                builder.AddComponentParameter(18, "IconCssClass", fontAwesome.Quiz);
                builder.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<object>(this, () => OnKategorieClick(LernModus.Quiz)));
                builder.AddComponentParameter(20, "Titel", "Quiz");
                builder.CloseComponent();

                builder.OpenComponent<QuizKatalogCard>(22);
                builder.AddComponentParameter(23, "IconCssClass", fontAwesome.Ergebnisse);
                builder.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<object>(this, () => OnKategorieClick(LernModus.Ergebnisse)));
                builder.AddComponentParameter(25, "Titel", "Meine Ergebnisse");
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                // Returning here keeps the child component out of the tree while no mode is
                // chosen.
                return;
            }

            builder.OpenComponent<TeilnehmerUebenBereicheUebersicht>(26);
            // selectedLernmodus is non-null here, so the child always gets one of the three modes
            // set by the cards.
            builder.AddComponentParameter(27, "Lernmodus", selectedLernmodus);
            builder.AddComponentParameter(28, "CloseLernmodus", EventCallback.Factory.Create(this, CloseLernModus));
            builder.CloseComponent();
        }

        /// <summary>
        /// Narrow screens get 280px with 240px text and all others 300px with 260px, so the text
        /// stays 40px narrower than the layout in both cases.
        /// </summary>
        public void GetResolutionDependentSizesAndClasses()
        {
            if (isSmallDown)
            {
                MainStackLayoutWidth = "280px";
                TextWidth = "240px";
            }
            else
            {
                MainStackLayoutWidth = "300px";
                TextWidth = "260px";
            }

        }
        /// <summary>
        /// Invoked through the card's EventCallback, which re-renders this component afterwards, so
        /// no explicit StateHasChanged is needed to show the child.
        /// </summary>
        public void OnKategorieClick(LernModus lernmodus)
        {
            selectedLernmodus = lernmodus;
           UebenQuizUebersicht = false;
        }

        /// <summary>
        /// Called by the child through its CloseLernmodus callback. With the mode cleared, the next
        /// render shows the three cards again.
        /// </summary>
        public void CloseLernModus()
        {
            selectedLernmodus = null;
            UebenQuizUebersicht = true;
        }

    }
}
