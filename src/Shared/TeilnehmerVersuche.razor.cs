/*
 * Shows a participant's attempts in a small Telerik grid whose layout depends on screen width,
 * with an optional document column. A TelerikMediaQuery reports whether the SmallDown breakpoint
 * matches. Its callback stores the result in isSmallDown, which sets the grid width and hides the
 * Bewertung column. When ShowUploads is true, each row gets a button that passes the attempt's
 * document id to the parent through OnOpenVersuchMultiUpload; the upload itself happens outside
 * this component.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using System;
using System.Collections.Generic;
using A1TeilnehmerLibrary.Classes;

namespace A1TeilnehmerLibrary.Shared
{
    public class TeilnehmerVersuche : TeilnehmerComponentBaseClass
    {
        [Parameter] public bool ShowUploads { get; set; }
        [Parameter] public EventCallback<int> OnOpenVersuchMultiUpload { get; set; }

        /// <summary>
        /// Defaults to an empty list, so the grid has data when the parameter is never set; a null
        /// supplied by the parent replaces this default.
        /// </summary>
        [Parameter, EditorRequired] public List<TeilnehmerVersuch> Versuche { get; set; } = new List<TeilnehmerVersuch>();
        private bool isSmallDown { get; set; } = false;

        /// <summary>
        /// On small screens an empty width is passed, so the grid gets no fixed width. Otherwise it
        /// is fixed at 360px, which fits the 80px columns plus the optional document column.
        /// </summary>
        private string width
        {
            get
            {
                if (isSmallDown)
                    return string.Empty;
                else
                    return "360px";
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
            // Because the callback is created with this as receiver, the component re-renders
            // after isSmallDown changes, which recomputes width and column visibility.
            builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, (bool matches) =>
            {
                isSmallDown = matches;
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");

            builder.OpenComponent<TelerikGrid<TeilnehmerVersuch>>(4);
            builder.AddComponentParameter(5, "Data", Versuche);
            builder.AddComponentParameter(6, "Size", "sm");
            builder.AddComponentParameter(7, "Width", width);
            builder.AddComponentParameter(8, "GridColumns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<GridColumn>(9);
                columnsBuilder.AddComponentParameter(10, "Field", "Versuch");
                columnsBuilder.AddComponentParameter(11, "DisplayFormat", "{0:d}");
                columnsBuilder.AddComponentParameter(12, "Title", "Versuch");
                columnsBuilder.AddComponentParameter(13, "Width", "80px");
                columnsBuilder.CloseComponent();
                columnsBuilder.AddMarkupContent(14, "\r\n        ");

                columnsBuilder.OpenComponent<GridColumn>(15);
                columnsBuilder.AddComponentParameter(16, "Field", "Note");
                columnsBuilder.AddComponentParameter(17, "Title", "Note");
                columnsBuilder.AddComponentParameter(18, "Width", "80px");
                columnsBuilder.CloseComponent();
                columnsBuilder.AddMarkupContent(19, "\r\n        ");

                columnsBuilder.OpenComponent<GridColumn>(20);
                columnsBuilder.AddComponentParameter(21, "Field", "Bewertung");
                columnsBuilder.AddComponentParameter(22, "Title", "Bewertung");
                columnsBuilder.AddComponentParameter(23, "Width", "80px");
                // The rating column is dropped on small screens, so only Versuch and Note (and
                // Dokument, if enabled) remain.
                columnsBuilder.AddComponentParameter(24, "Visible", (bool?)!isSmallDown);
                columnsBuilder.CloseComponent();

                // The column exists only when ShowUploads is true, so toggling it adds or removes
                // the whole column.
                if (ShowUploads)
                {
                    columnsBuilder.OpenComponent<GridColumn>(25);
                    // The field binding is replaced by the Template below, so the column shows a
                    // button rather than the IdVersuch value.
                    columnsBuilder.AddComponentParameter(26, "Field", "IdVersuch");
                    columnsBuilder.AddComponentParameter(27, "Title", "Dokument");
                    columnsBuilder.AddComponentParameter(28, "Width", "80px");
                    columnsBuilder.AddAttribute(29, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        // The grid passes each row as object. Rows that are not TeilnehmerVersuch
                        // get an empty cell.
                        var versuch = context as TeilnehmerVersuch;
                        if (versuch != null)
                        {
                            templateBuilder.OpenComponent<TelerikButton>(30);
                            templateBuilder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                            {
                                // A missing document id is sent as 0, so the parent must handle 0
                                // as an attempt without an id.
                                await OnOpenVersuchMultiUpload.InvokeAsync(versuch.VersuchIdForDocument.GetValueOrDefault());
                            }));
                            templateBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(contentBuilder =>
                            {
                                contentBuilder.OpenElement(33, "i");
                                contentBuilder.AddAttribute(34, "class", fontawesome.Dokumente);
                                contentBuilder.CloseElement();
                            }));
                            templateBuilder.CloseComponent();
                        }
                    }));
                    columnsBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }
}
