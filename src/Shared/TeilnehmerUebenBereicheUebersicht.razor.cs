/*
 * Shows the participant's exam catalogues for one learning mode and, once one is picked, replaces
 * that view with the mode's own child component. OnInitializedAsync loads the list through
 * LibraryHttpClient, and BuildRenderTree then renders a header, an info box and one card per
 * catalogue. Clicking a card stores it in selectedPruefungsKatalog, and the next render takes the
 * else branch, which passes the catalogue and CloseFragenKataloge to the child. That callback
 * clears the selection to return to the cards. Titel and Infotext are filled from Lernmodus in
 * OnAfterRender, so they reach the markup on a later render.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerUebenBereicheUebersicht: TeilnehmerComponentBaseClass
    {
        [Inject]
        FontAwesomeIconClasses fontAwesome { get; set; }
        [Inject]
        LibraryHttpClient libraryClient { get; set; }


        /// <summary>
        /// Decides both the texts set in OnAfterRender and which child component BuildRenderTree
        /// shows for a selected catalogue. A null or unhandled value leaves title and text unset
        /// and renders nothing in the selected state.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public LernModus? Lernmodus { get; set; }
        /// <summary>
        /// Wired to the close button of ClosableHeader, so the parent can leave this mode.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public EventCallback CloseLernmodus { get; set; }
        
        /// <summary>
        /// Stays null until a load succeeds. While it is null, only the header and the info box
        /// render.
        /// </summary>
        private List<PruefungViewModel> PruefungViews { get; set; }
        bool isLoading { get; set; } = false;

        /// <summary>
        /// Null means the card overview is shown. Any other value switches BuildRenderTree to the
        /// child view for Lernmodus.
        /// </summary>
        private PruefungViewModel selectedPruefungsKatalog { get; set; }
        private int? Typ { get; set; }

        private bool HasErgebnisse { get; set; }

        public string Titel { get; set; }
        public string Infotext { get; set; }

        /// <summary>
        /// Shown in the InfoBox for the Uebung mode. The next two constants serve Quiz and
        /// Ergebnisse the same way.
        /// </summary>
        private const string ÜbenText = "Vertiefe Dein Wissen! Zu Lernzwecken findest Du hier Fragenkataloge, bei denen nach jeder Frage die Antworten direkt angezeigt werden. Du kannst diesen Bereich jederzeit verlassen, Deine Ergebnisse werden gespeichert.";
        private const string QuizText = "Teste Dein Wissen! Bitte beachte, dass das Quiz nicht mit der realen Prüfung gleichzusetzen ist. Es enthält aber beispielhafte Fragen aus den Themenbereichen der Prüfung.";
        private const string ErgebnisseText = "Hier bekommst Du eine Übersicht über Deine bisherigen Quiz-Ergebnisse.";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (selectedPruefungsKatalog == null)
            {
                builder.OpenComponent<ClosableHeader>(0);
                builder.AddComponentParameter(1, "Titel", Titel);
                // Created with this component as receiver, so Blazor also re-renders this
                // component after the parent's handler runs.
                builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, CloseLernmodus));
                builder.CloseComponent();

                builder.OpenComponent<InfoBox>(4);
                builder.AddComponentParameter(5, "TexteType", A1TexteType.Info);
                builder.AddComponentParameter(6, "ShowIcon", false);
                // Content is passed as a RenderFragment that writes Infotext as plain text when it
                // renders, so a later change to Infotext shows up on the next render.
                builder.AddAttribute(7, "Content", (RenderFragment)(content => content.AddContent(8, Infotext)));
                builder.CloseComponent();

                if (PruefungViews != null)
                {
                    builder.OpenElement(9, "div");
                    builder.AddAttribute(10, "class", "container");
                    builder.OpenElement(11, "div");
                    builder.AddAttribute(12, "id", "divcards");
                    builder.AddAttribute(13, "class", "row");
                    builder.AddAttribute(14, "style", "overflow-y:auto; max-width:1280px;");
                    builder.OpenElement(15, "div");
                    builder.AddAttribute(16, "class", "col d-sm-flex flex-wrap pb-3");

                    // Each pass of the loop gets its own pruefung variable, so every OnClick
                    // lambda below hands its own catalogue to OnPruefungClick. The fixed sequence
                    // numbers 17 to 23 repeat for each card, which the renderer's diffing handles
                    // inside a loop.
                    foreach (var pruefung in PruefungViews)
                    {
                        builder.OpenComponent<QuizKatalogCard>(17);
                        builder.AddComponentParameter(18, "IsSkeleton", isLoading);
                        builder.AddComponentParameter(19, "Count", (int?)pruefung.CountLibraries);
                        // Singular only for exactly one: a count of 1 gives "Fragenkatalog", while
                        // 0 or 3 give "Fragenkataloge".
                        builder.AddComponentParameter(20, "CountSuffix", pruefung.CountLibraries != 1 ? "Fragenkataloge" : "Fragenkatalog");
                        builder.AddComponentParameter(21, "IconCssClass", fontAwesome.Ueben);
                        builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<object>(this, () => OnPruefungClick(pruefung)));
                        builder.AddComponentParameter(23, "Titel", pruefung.Titel);
                        builder.CloseComponent();
                    }

                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            else
            {
                // Each case hands the same selected catalogue and the same close callback to a
                // different child, under the parameter name that child expects.
                switch (Lernmodus)
                {
                    case LernModus.Uebung:
                        builder.OpenComponent<TeilnehmerFragenkatalogeUebersicht>(24);
                        builder.AddComponentParameter(25, "Pruefungskatalog", selectedPruefungsKatalog);
                        builder.AddComponentParameter(26, "CloseFragenkatalogUebersicht", EventCallback.Factory.Create(this, CloseFragenKataloge));
                        builder.CloseComponent();
                        break;
                    case LernModus.Quiz:
                        builder.OpenComponent<TeilnehmerQuizModus>(27);
                        builder.AddComponentParameter(28, "Quizkataloge", selectedPruefungsKatalog);
                        builder.AddComponentParameter(29, "CloseErgebnisse", EventCallback.Factory.Create(this, CloseFragenKataloge));
                        builder.CloseComponent();
                        break;
                    case LernModus.Ergebnisse:
                        builder.OpenComponent<TeilnehmerQuizErgebnisse>(30);
                        builder.AddComponentParameter(31, "Quizkatalog", selectedPruefungsKatalog);
                        builder.AddComponentParameter(32, "CloseErgebnisse", EventCallback.Factory.Create(this, CloseFragenKataloge));
                        builder.CloseComponent();
                        break;
                }
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await LoadPruefungen();
        }

        /// <summary>
        /// Runs after every render, not only the first, and reassigns the title and text for the
        /// current Lernmodus each time. BuildRenderTree reads these values, so they appear from the
        /// next render on, for example the one that follows the completed load.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            if (Lernmodus != null)
            {
                switch (Lernmodus)
                {
                    case LernModus.Uebung:
                        Titel = "Üben";
                        Infotext = ÜbenText;
                        break;
                    case LernModus.Quiz:
                        Titel = "Quiz";
                        Infotext = QuizText;
                        break;
                    case LernModus.Ergebnisse:
                        Titel = "Meine Ergebnisse";
                        Infotext = ErgebnisseText;
                        break;
                }
            }

            base.OnAfterRender(firstRender);
        }

        /// <summary>
        /// Calls the library API once for baseTeilnehmer, which returns the HTTP response together
        /// with the parsed list. Only a success status replaces PruefungViews. A failure shows an
        /// alert and keeps the previous value, which is null on the first load.
        /// </summary>
        private async Task LoadPruefungen()
        {
            isLoading = true;
            var (response, pruefungen) = await libraryClient.GetTeilnehmerPruefungen(baseTeilnehmer);

            if (response.IsSuccessStatusCode)
            {
                PruefungViews = pruefungen;
            }
            else
            {
                await Dialogs.AlertAsync($"Fehler bei der Ermittlung der Pruefungskataloge.", "Fehler");
            }
            isLoading = false;
        }

        /// <summary>
        /// Stores the clicked catalogue and queues a re-render through InvokeAsync, so
        /// BuildRenderTree switches to the child view for Lernmodus.
        /// </summary>
        private async Task OnPruefungClick(PruefungViewModel pruefungKatalog)
        {
            selectedPruefungsKatalog = pruefungKatalog;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Passed to each child as its close callback. Clearing the selection makes the next render
        /// show the header and cards again, using the PruefungViews already loaded.
        /// </summary>
        private async Task CloseFragenKataloge()
        {
            selectedPruefungsKatalog = null;
            await InvokeAsync(StateHasChanged);
        }
    }
}
