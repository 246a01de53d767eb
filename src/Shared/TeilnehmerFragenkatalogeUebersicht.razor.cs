/*
 * Lets a participant pick a catalogue from Pruefungskatalog and then opens TeilnehmerUebungsmodus
 * for it. libraryId drives the view: OnInitialized presets it when there is exactly one library,
 * and a card click sets it when there are several. While it is null, either the card grid or
 * nothing beyond the media queries is shown. An empty library list also triggers a one-time alert
 * from OnAfterRenderAsync. Three media queries update breakpoint flags, and each calls
 * GetResolutionDependentSizesAndClasses to recompute the width and class strings.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Models;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using Microsoft.AspNetCore.Components;
using System.ComponentModel.DataAnnotations;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using System;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerFragenkatalogeUebersicht : TeilnehmerComponentBaseClass
    {
        [Parameter, EditorRequired]
        public PruefungViewModel Pruefungskatalog { get; set; }
        [Parameter, EditorRequired]
        public EventCallback CloseFragenkatalogUebersicht { get; set; }
        /// <summary>
        /// Null means no catalogue is chosen; a value switches rendering to TeilnehmerUebungsmodus.
        /// </summary>
        int? libraryId { get; set; }
        /// <summary>
        /// Guard flag that OnAfterRenderAsync checks and sets.
        /// </summary>
        bool leererKatalogGemeldet;
        public bool isSmallDown { get; set; }
        public bool isMediumDown { get; set; }
        public bool isLargeUp { get; set; }
        [Inject]
        FontAwesomeIconClasses fontAwesome { get; set; }
        public string ButtonClass { get; set; }
        public string MainStackLayoutWidth { get; set; }
        public string KatalogTitelWidth { get; set; }
        protected override void OnInitialized()
        {
            // Only a count of exactly one presets the library; zero, several or a null
            // Pruefungskatalog leave libraryId null. This runs once per instance, so later
            // parameter changes do not recompute it.
            libraryId = (Pruefungskatalog?.Libraries.Count == 1) ? Pruefungskatalog.Libraries.First().LibraryId : null;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            // The alert for an empty catalog list is shown once, after rendering.
            if (!leererKatalogGemeldet && libraryId is null && Pruefungskatalog?.Libraries.Count == 0)
            {
                // The flag is set before awaiting the dialog, because another render during the
                // wait would otherwise pass the check and open a second alert.
                leererKatalogGemeldet = true;
                await Dialogs.AlertAsync("In dieser Kategorie sind derzeit keine Kataloge hinterlegt.", "Fehler");
            }
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Mediasteuerung für Hauptfläche
            __builder.OpenComponent<TelerikMediaQuery>(0);
            __builder.AddAttribute(1, "Media", WindowBreakPoints.SmallDown);
            __builder.AddAttribute(2, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, (matches) =>
            {
                isSmallDown = matches;
                // Each breakpoint callback recomputes the sizes from all three flags as they stand
                // after this change.
                GetResolutionDependentSizesAndClasses();
            }));
            __builder.CloseComponent();

            __builder.AddMarkupContent(3, "\r\n");

            // Mediasteuerung für Hauptfläche
            __builder.OpenComponent<TelerikMediaQuery>(4);
            __builder.AddAttribute(5, "Media", lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.MediumDown);
            __builder.AddAttribute(6, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, (matches) =>
            {
                isMediumDown = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            __builder.CloseComponent();

            __builder.AddMarkupContent(7, "\r\n");
            __builder.OpenComponent<TelerikMediaQuery>(8);
            __builder.AddAttribute(9, "Media", lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes.WindowBreakPoints.LargeUp);
            __builder.AddAttribute(10, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, (matches) =>
            {
                isLargeUp = matches;
                GetResolutionDependentSizesAndClasses();
            }));
            __builder.CloseComponent();
            // With no preset or chosen library, the card grid is shown when CountLibraries is
            // above one. When Pruefungskatalog is null or CountLibraries is not above one, nothing
            // follows the media queries.
            if (libraryId is null)
            {
                // The alert itself is shown once from OnAfterRenderAsync, not during rendering.
                if (Pruefungskatalog?.Libraries.Count == 0)
                {
                    return;
                }
                // Uses CountLibraries, not Libraries.Count, to decide whether to show the grid.
                if (Pruefungskatalog?.CountLibraries > 1)
                {
                    __builder.OpenComponent<ClosableHeader>(11);
                    __builder.AddAttribute(12, "OnClose", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, CloseFragenkatalogUebersicht));
                    __builder.AddAttribute(13, "Titel", "Übersicht Fragenkataloge");
                    __builder.CloseComponent();
                    __builder.OpenElement(14, "div");
                    __builder.AddAttribute(15, "class", "container");
                    __builder.OpenElement(16, "div");
                    __builder.AddAttribute(17, "id", "divcards");
                    __builder.AddAttribute(18, "class", "row");
                    __builder.AddAttribute(19, "style", "overflow-y:auto; max-height:100vH; max-width:auto;");
                    __builder.OpenElement(20, "div");
                    __builder.AddAttribute(21, "class", "col d-sm-flex flex-wrap pb-3");
                    // foreach gives each iteration its own katalog variable, so every card's click
                    // lambda passes its own library.
                    foreach (var katalog in Pruefungskatalog.Libraries)
                    {
                        __builder.OpenComponent<QuizKatalogCard>(22);
                        __builder.AddAttribute(23, "IconCssClass", fontAwesome.Fragenkatalog);
                        __builder.AddAttribute(24, "Titel", katalog.Titel);
                        __builder.AddAttribute(25, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<object>(this, () =>
                        {
                            return OnFragenkatalogClick(katalog);
                        }));
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    return;
                }
            }
            else
            {
                // Renders TeilnehmerUebungsmodus for the chosen library; its CloseUebungsModus
                // parameter forwards to the parent's CloseFragenkatalogUebersicht.
                __builder.OpenComponent<TeilnehmerUebungsmodus>(26);
                __builder.AddAttribute(27, "LibraryId", libraryId);
                __builder.AddAttribute(28, "CloseUebungsModus", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, CloseFragenkatalogUebersicht));
                __builder.AddAttribute(29, "Pruefungskatalog", Pruefungskatalog);
                __builder.CloseComponent();
            }
        }

        /// <summary>
        /// The checks run in order, and later matches overwrite earlier ones. For example, a small
        /// window with isSmallDown and isMediumDown both true gets 260px, because the last block
        /// excludes small windows. When no flag is true, the previous strings remain, and those are
        /// null at first.
        /// </summary>
        public void GetResolutionDependentSizesAndClasses()
        {
            if(isLargeUp)
            {
                MainStackLayoutWidth = "300px";
                KatalogTitelWidth = "260px";
                ButtonClass = "k-text-primary m-2 p-3 shadow rounded w-25";
            }
            if (isSmallDown)
            {
                MainStackLayoutWidth = "260px";
                KatalogTitelWidth = "210px";
                ButtonClass = "k-text-primary m-2 p-3 shadow rounded w-75";
            }
            if (isMediumDown && !isSmallDown)
            {
                MainStackLayoutWidth = "400px";
                KatalogTitelWidth = "260px";
                ButtonClass = "k-text-primary m-2 p-3 shadow rounded";
            }
        }
        private async Task OnFragenkatalogClick(LibraryViewModel fragenkatalog)
        {
            // A null library yields null, which returns the view to the grid.
            libraryId = fragenkatalog?.LibraryId;
            // InvokeAsync runs StateHasChanged on the renderer's dispatcher, so the next render
            // reflects the new libraryId.
            await InvokeAsync(StateHasChanged);
        }

        private async Task CloseUebungsModus()
        {
            // Resetting to null brings back the card grid when there are several libraries.
            libraryId = null;
            await InvokeAsync(StateHasChanged);
        }
    }
}
