/*
 * Renders a list of study materials as a sortable, paged grid with one title column, or a skeleton
 * placeholder while IsLoading is set. BuildRenderTree builds the grid, and each row's cell passes
 * its item to RenderMaterial, which picks the markup from the material's document type and file
 * flags. RenderWindowButton and RenderNotAvailable are shared pieces used by several of those
 * branches. Clicks leave the component only through the two callbacks: video items and Lernblitz
 * WBT items raise ShowLernblitzWindow, while ordinary files outside the web environment raise
 * OnClickDocument.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerStudienmaterialZusatzMaterialList : TeilnehmerComponentBaseClass
    {
        /// <summary>
        /// Passed straight to the grid's Data parameter with no copy or null check, so the grid
        /// sorts and pages whatever list the parent supplies.
        /// </summary>
        [Parameter][EditorRequired]
        public List<TeilnehmerStudienmaterialViewModel>? Studienmaterial { get; set; }
        [Parameter][EditorRequired]
        public EventCallback<TeilnehmerStudienmaterialViewModel> OnClickDocument { get; set; }
        /// <summary>
        /// Not marked required; when no handler is bound, invoking the default EventCallback
        /// completes without doing anything, so the window buttons still render but have no effect.
        /// </summary>
        [Parameter]
        public EventCallback<TeilnehmerStudienmaterialViewModel> ShowLernblitzWindow { get; set; }
        /// <summary>
        /// When true, BuildRenderTree emits only the skeleton and returns. It is a plain property
        /// rather than a parameter, so the caller must set it on the instance, and a change shows
        /// only after the next render.
        /// </summary>
        public bool IsLoading { get; set; } = false;
        /// <summary>
        /// Target of the button's EventCallback in the non-web branch, forwarding the clicked
        /// material to OnClickDocument.
        /// </summary>
        private async Task OnClickDokument(TeilnehmerStudienmaterialViewModel material)
        {
            await OnClickDocument.InvokeAsync(material);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The early return keeps the loading state from also building the grid below.
            if (IsLoading)
            {
                builder.OpenComponent<GridSkeleton>(0);
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<TelerikGrid<TeilnehmerStudienmaterialViewModel>>(1);
            builder.AddComponentParameter(2, "Height", "800px");
            builder.AddComponentParameter(3, "Sortable", true);
            builder.AddComponentParameter(4, "Pageable", true);
            builder.AddComponentParameter(5, "Data", Studienmaterial);
            // The single column sorts on the Titel field, while its template replaces the default
            // text with per-type markup.
            builder.AddComponentParameter(6, "GridColumns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<GridColumn>(7);
                columns.AddComponentParameter(8, "Field", "Titel");
                columns.AddComponentParameter(9, "Title", "Titel");
                columns.AddComponentParameter(10, "Width", "300px");
                // The grid hands each row item over as object; the pattern match below skips
                // anything that is not a TeilnehmerStudienmaterialViewModel, which leaves an empty
                // stack layout.
                columns.AddComponentParameter(11, "Template", (RenderFragment<object>)(context => cell =>
                {
                    cell.OpenComponent<TelerikStackLayout>(12);
                    cell.AddComponentParameter(13, "HorizontalAlign", StackLayoutHorizontalAlign.Left);
                    cell.AddComponentParameter(14, "Orientation", StackLayoutOrientation.Horizontal);
                    cell.AddComponentParameter(15, "VerticalAlign", StackLayoutVerticalAlign.Bottom);
                    cell.AddComponentParameter(16, "ChildContent", (RenderFragment)(content =>
                    {
                        if (context is TeilnehmerStudienmaterialViewModel material)
                        {
                            RenderMaterial(content, material);
                        }
                    }));
                    cell.CloseComponent();
                }));
                columns.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The document type is checked first. Video and WBT return inside the switch, so only
        /// other types reach the DateiVorhanden check and the generic file markup. Video items
        /// depend on DateiVorhandenMP4 alone, not on DateiVorhanden. Example: a WBT item with
        /// Lernblitz false becomes a new-tab link to Dateiname even when DateiVorhanden is false.
        /// </summary>
        private void RenderMaterial(RenderTreeBuilder builder, TeilnehmerStudienmaterialViewModel material)
        {
            // DokumentenTyp is cast to the enum; a value with no matching case falls through to
            // the generic branch after the switch.
            switch ((DokumentPoolTypen)material.DokumentenTyp)
            {
                case DokumentPoolTypen.Video:
                    if (!material.DateiVorhandenMP4)
                    {
                        RenderNotAvailable(builder, material);
                        return;
                    }
                    // Video renders two parts side by side: a button that opens the window through
                    // ShowLernblitzWindow, then a download link to the MP4.
                    RenderWindowButton(builder, material, fontawesome.Videos);
                    builder.AddMarkupContent(0, " ");
                    builder.OpenElement(1, "a");
                    builder.AddAttribute(2, "class", "ms-2");
                    builder.AddAttribute(3, "href", material.SourcePathMP4);
                    builder.AddAttribute(4, "target", "_blank");
                    // Tooltip example: if DateigroeßeMP4InMB renders as 12,5 MB, the title reads
                    // Download (12,5 MB).
                    builder.AddAttribute(5, "title", "Download (" + material.DateigroeßeMP4InMB + ")");
                    // A valueless download attribute asks the browser to save the file instead of
                    // navigating, which browsers honour for same-origin URLs.
                    builder.AddAttribute(6, "download");
                    builder.OpenElement(7, "i");
                    builder.AddAttribute(8, "class", fontawesome.Download + " fa-lg");
                    builder.CloseElement();
                    builder.CloseElement();
                    return;

                case DokumentPoolTypen.WBT:
                    // Lernblitz WBT items open in the window like videos. Any other WBT item is a
                    // plain link that opens Dateiname in a new tab, with no availability check.
                    if (material.Lernblitz)
                    {
                        RenderWindowButton(builder, material, fontawesome.WebBasedTraining);
                        return;
                    }
                    builder.OpenElement(10, "div");
                    builder.AddAttribute(11, "class", "text-wrap");
                    builder.OpenElement(12, "a");
                    builder.AddAttribute(13, "href", material.Dateiname);
                    builder.AddAttribute(14, "target", "_blank");
                    builder.AddAttribute(15, "title", material.Titel);
                    builder.OpenElement(16, "i");
                    builder.AddAttribute(17, "class", fontawesome.WebBasedTraining + " me-1");
                    builder.AddAttribute(18, "title", material.Titel);
                    builder.CloseElement();
                    builder.OpenElement(19, "span");
                    builder.AddAttribute(20, "class", "text-wrap");
                    builder.AddContent(21, material.Titel);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    return;
            }

            // Only types other than Video and WBT reach this check.
            if (!material.DateiVorhanden)
            {
                RenderNotAvailable(builder, material);
                return;
            }

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "ms-2");
            // In the web environment the file is a direct new-tab link to VirtualFilePath.
            // Otherwise the click goes back to the parent through OnClickDocument with the
            // material.
            if (documentService.IsWebEnvironment())
            {
                builder.OpenElement(32, "a");
                builder.AddAttribute(33, "href", material.VirtualFilePath);
                builder.AddAttribute(34, "target", "_blank");
                builder.AddContent(35, material.Titel);
                builder.OpenComponent<FontAwesomeIcon>(36);
                builder.AddComponentParameter(37, "IconClass", fontawesome.Download);
                builder.AddComponentParameter(38, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.Lg);
                // Example: a Titel of Skript 1 and a size of 2 MB give the tooltip Skript 1 [2 MB]
                // download.
                builder.AddComponentParameter(39, "Title", material.Titel + " [" + material.DateigroeßeInMB + "] download");
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<TelerikButton>(40);
                builder.AddComponentParameter(41, "ThemeColor", "primary");
                builder.AddComponentParameter(42, "FillMode", "link");
                // The lambda captures this row's material, so each button reports its own item.
                builder.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickDokument(material)));
                builder.AddComponentParameter(44, "Icon", (object)fontawesome.Pdf);
                builder.AddComponentParameter(45, "Title", material.Titel + " öffnen");
                builder.AddComponentParameter(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, material.Titel)));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Shared by the Video branch and Lernblitz WBT items. Only the icon argument differs, and
        /// every click raises ShowLernblitzWindow with the material.
        /// </summary>
        private void RenderWindowButton(RenderTreeBuilder builder, TeilnehmerStudienmaterialViewModel material, object icon)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "text-wrap");
            builder.OpenComponent<TelerikButton>(2);
            builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowLernblitzWindow.InvokeAsync(material)));
            builder.AddComponentParameter(4, "FillMode", "link");
            builder.AddComponentParameter(5, "Title", material.Titel);
            builder.AddComponentParameter(6, "ThemeColor", "primary");
            builder.AddComponentParameter(7, "Icon", icon);
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, material.Titel)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Used when the file flag a branch needs is false. It shows the title in danger colour
        /// with an info icon whose tooltip names Dateiname, so the row stays visible but offers no
        /// link.
        /// </summary>
        private void RenderNotAvailable(RenderTreeBuilder builder, TeilnehmerStudienmaterialViewModel material)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "text-danger");
            builder.AddContent(2, material.Titel);
            builder.OpenElement(3, "i");
            builder.AddAttribute(4, "class", fontawesome.Information + " ms-2");
            builder.AddAttribute(5, "title", "Das Material \"" + material.Dateiname + "\" steht aktuell leider nicht zur Verfügung!");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
