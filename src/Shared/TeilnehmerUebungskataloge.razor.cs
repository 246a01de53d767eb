/*
 * Lists the participant's exam catalogues as clickable cards, each with an icon, the title and a
 * badge showing its CountLibraries value. OnInitializedAsync loads the list through
 * LibraryHttpClient. Until pruefungViews is set, BuildRenderTree shows a GridSkeleton with one
 * column and five rows instead. Each card is a div with role button whose onclick is bound to
 * OnPruefungClick for that catalogue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public partial class TeilnehmerUebungskataloge: TeilnehmerComponentBaseClass
    {
        [Inject]
        LibraryHttpClient libraryClient { get; set; }

        /// <summary>
        /// Null until a load succeeds, and it is the switch between the skeleton and the card list
        /// in BuildRenderTree.
        /// </summary>
        public List<PruefungViewModel> pruefungViews { get; set; }

        public bool isLoading { get; set; } = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (pruefungViews != null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "container");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "id", "divcards");
                builder.AddAttribute(4, "class", "row");
                builder.AddAttribute(5, "style", "overflow-y:auto; max-width:1280px;");
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "col d-sm-flex flex-wrap");

                foreach (var pruefung in pruefungViews)
                {
                    // Because the foreach variable is fresh on each pass, the onclick lambda on
                    // this div captures the catalogue of its own card. The fixed sequence numbers
                    // repeat for each card, which the renderer's diffing handles inside a loop.
                    builder.OpenElement(8, "div");
                    builder.AddAttribute(9, "role", "button");
                    builder.AddAttribute(10, "class", "k-text-primary m-2 p-3 shadow rounded");
                    builder.AddAttribute(11, "onclick", EventCallback.Factory.Create(this, () => OnPruefungClick(pruefung)));

                    // Outer row of 300px by 60px. Its first child holds the icon and text, and the
                    // right-aligned arrow markup follows as its second child.
                    builder.OpenComponent<TelerikStackLayout>(12);
                    builder.AddComponentParameter(13, "Width", "300px");
                    builder.AddComponentParameter(14, "Height", "60px");
                    builder.AddComponentParameter(15, "Orientation", StackLayoutOrientation.Horizontal);
                    builder.AddComponentParameter(16, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
                    builder.AddComponentParameter(17, "HorizontalAlign", StackLayoutHorizontalAlign.Left);
                    builder.AddComponentParameter(18, "Spacing", "5px");
                    // TelerikStackLayout runs this fragment when it renders, and the fragment
                    // reads pruefung from the loop closure.
                    builder.AddAttribute(19, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenElement(20, "div");
                        card.OpenComponent<TelerikStackLayout>(21);
                        card.AddComponentParameter(22, "Orientation", StackLayoutOrientation.Horizontal);
                        card.AddComponentParameter(23, "VerticalAlign", StackLayoutVerticalAlign.Stretch);
                        card.AddComponentParameter(24, "HorizontalAlign", StackLayoutHorizontalAlign.Center);
                        card.AddComponentParameter(25, "Spacing", "8px");
                        card.AddAttribute(26, "ChildContent", (RenderFragment)(inner =>
                        {
                            inner.OpenElement(27, "div");
                            inner.OpenComponent<FontAwesomeIcon>(28);
                            inner.AddComponentParameter(29, "IconClass", fontawesome.Fragenkatalog);
                            inner.AddComponentParameter(30, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Large);
                            // The icon's Title and the text div's title attribute both use
                            // pruefung.Titel, which gives the same hover tooltip on the icon and
                            // the text.
                            inner.AddComponentParameter(31, "Title", pruefung.Titel);
                            inner.CloseComponent();
                            inner.CloseElement();

                            inner.OpenElement(33, "div");
                            inner.AddAttribute(34, "class", "text-wrap");
                            // The fixed 260px width with text-wrap lets long titles break over
                            // several lines inside the 300px card instead of widening it.
                            inner.AddAttribute(35, "style", "width:260px;line-height:normal;");
                            inner.AddAttribute(36, "title", pruefung.Titel);
                            inner.AddContent(37, pruefung.Titel);
                            inner.OpenElement(38, "span");
                            inner.AddAttribute(39, "class", "badge k-bg-primary rounded-pill ms-1");
                            // The badge sits inside the title div, so it follows the last word of
                            // the title when the title wraps.
                            inner.AddContent(40, pruefung.CountLibraries);
                            inner.CloseElement();
                            inner.CloseElement();
                        }));
                        card.CloseComponent();
                        card.CloseElement();
                        // Right-aligned closing element of the outer stack, written as raw markup
                        // that shows a single arrow-like character.
                        card.AddMarkupContent(42, "<div style=\"text-align:right;\"><span class=\"fs-4\">></span></div>");
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            // Shown while pruefungViews is null: before the load finishes, and also after a failed
            // load, because a failure leaves the list unset.
            builder.OpenComponent<GridSkeleton>(43);
            builder.AddComponentParameter(44, "ColumnsCount", 1);
            builder.AddComponentParameter(45, "RowsCount", 5);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await LoadPruefungen();

        }

        /// <summary>
        /// Makes the same call as the catalogue overview component: one API request for
        /// baseTeilnehmer that returns the response and the list. A status other than success shows
        /// an alert and leaves pruefungViews unchanged.
        /// </summary>
        private async Task LoadPruefungen()
        {
            isLoading = true;
            var (response, pruefungen) = await libraryClient.GetTeilnehmerPruefungen(baseTeilnehmer);

            if (response.IsSuccessStatusCode)
            {
                pruefungViews = pruefungen; 
            }
            else 
            {
                await Dialogs.AlertAsync($"Fehler bei der Ermittlung der Pruefungskataloge.", "Fehler");
            }
            isLoading = false;
        }

        private async Task OnPruefungClick(PruefungViewModel pruefung)
        {

        }

    }
}
