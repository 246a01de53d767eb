/*
 * Renders a participant's web test as a form, with each question followed by its answers as
 * checkboxes. ShowLoesungen switches the whole view between two modes. When it is false, the
 * participant can tick answers and submit. When it is true, the view is read-only and shows a
 * pass/fail summary plus a column of model answers beside the participant's own. The checkboxes
 * are two-way bound to the answer objects inside Webtest, so ticking one changes the view model in
 * place. The submit button then hands that same object to OnSaveWebtest.
 */
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Webtest;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq.Expressions;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;

namespace A1TeilnehmerLibrary.Shared;

public class TeilnehmerWebtest : ComponentBase
{
    /// <summary>
    /// Supplies the icon CSS class passed to both result boxes.
    /// </summary>
    [Inject]
    private FontAwesomeIconClasses fontawesome { get; set; }

    [Parameter, EditorRequired]
    public TeilnehmerWebtestViewModel Webtest { get; set; }
    [Parameter, EditorRequired]
    public bool ShowLoesungen { get; set; }
    [Parameter, EditorRequired]
    public EventCallback<TeilnehmerWebtestViewModel> OnSaveWebtest { get; set; }

    /// <summary>
    /// The submit click turns this on, and the button's Enabled reads its negation; nothing in this
    /// component sets it back to false.
    /// </summary>
    private bool IsSaving { get; set; } = false;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The numbers passed to the builder are sequence numbers the renderer uses to match frames
        // between renders, so each must stay fixed to its source position, even when repeated
        // inside loops.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "container");
        if (ShowLoesungen)
        {
            // A null Webtest or a false Bestanden both lead to the "Nicht bestanden" box, so the
            // else branch must cope with a null Webtest.
            if (Webtest?.Bestanden == true)
            {
                __builder.OpenComponent<InfoBox>(2);
                __builder.AddComponentParameter(3, "TexteType", A1TexteType.HilfeGruen3);
                __builder.AddComponentParameter(4, "IconClass", fontawesome.Information);
                __builder.AddAttribute(5, "Content", (RenderFragment)((__builder2) => {
                    // The summary is assembled from fixed markup around the two scores; for
                    // example, Punkte 7 and MaxPunkte 10 read "Du hast 7 von 10 Punkten erreicht."
                    __builder2.AddMarkupContent(6, "<div class=\"fw-bold\">\r\n                        Bestanden\r\n                    </div>\r\n                    Du hast ");
                    __builder2.AddContent(7, Webtest.Punkte);
                    __builder2.AddContent(8, " von ");
                    __builder2.AddContent(9, Webtest.MaxPunkte);
                    __builder2.AddMarkupContent(10, " Punkten erreicht. Damit hast Du den Webtest bestanden.\r\n                ");
                }));
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<InfoBox>(11);
                __builder.AddComponentParameter(12, "TexteType", A1TexteType.HilfeGruen3);
                __builder.AddComponentParameter(13, "IconClass", fontawesome.Information);
                __builder.AddAttribute(14, "Content", (RenderFragment)((__builder2) => {
                    __builder2.AddMarkupContent(15, "<div class=\"fw-bold\">\r\n                        Nicht bestanden\r\n                    </div>\r\n                    Du hast ");
                    // The null-conditional is needed because this branch is also reached when
                    // Webtest is null; the score slots then stay empty.
                    __builder2.AddContent(16, Webtest?.Punkte);
                    __builder2.AddContent(17, " von ");
                    __builder2.AddContent(18, Webtest?.MaxPunkte);
                    __builder2.AddMarkupContent(19, " Punkten erreicht. Damit hast Du den Webtest nicht bestanden.\r\n                ");
                }));
                __builder.CloseComponent();
            }
        }
        // Questions render only when the list exists; an empty list renders no question blocks but
        // still renders the button or summary.
        if (Webtest?.Fragen != null)
        {
            foreach (var frage in Webtest.Fragen)
            {
                __builder.OpenElement(20, "div");
                __builder.AddAttribute(21, "class", "mb-4");
                __builder.OpenElement(22, "div");
                __builder.AddAttribute(23, "class", "fs-6 fw-bold mb-1");
                // The question text is cast to MarkupString, so any HTML it contains is inserted
                // as markup instead of escaped text.
                __builder.AddContent(24, (MarkupString)(frage.Frage));
                __builder.CloseElement();
                if (ShowLoesungen)
                {
                    // Header row labelling the two checkbox columns, shown only when the
                    // model-answer column is present.
                    __builder.AddMarkupContent(25, "<div><div style=\"display:inline-block;padding:0 15px; width:50px;\">Soll</div>\r\n                        <div style=\"display:inline-block;padding:0 15px;\">Ist</div></div>");
                }
                // Vertical stack with one horizontal row per answer, 6px apart.
                __builder.OpenComponent<Telerik.Blazor.Components.TelerikStackLayout>(26);
                __builder.AddComponentParameter(27, "Orientation", Telerik.Blazor.StackLayoutOrientation.Vertical);
                __builder.AddComponentParameter(28, "HorizontalAlign", Telerik.Blazor.StackLayoutHorizontalAlign.Start);
                __builder.AddComponentParameter(29, "VerticalAlign", Telerik.Blazor.StackLayoutVerticalAlign.Top);
                __builder.AddComponentParameter(30, "Width", "100%");
                __builder.AddComponentParameter(31, "Spacing", "6px");
                __builder.AddAttribute(32, "ChildContent", (RenderFragment)((__builder2) => {
                    // The loop runs inside the child fragment, so answers are enumerated whenever
                    // the stack renders its content.
                    foreach (var antwort in frage.Antworten)
                    {
                        __builder2.OpenComponent<Telerik.Blazor.Components.TelerikStackLayout>(33);
                        __builder2.AddComponentParameter(34, "Orientation", Telerik.Blazor.StackLayoutOrientation.Horizontal);
                        __builder2.AddComponentParameter(35, "HorizontalAlign", Telerik.Blazor.StackLayoutHorizontalAlign.Start);
                        __builder2.AddComponentParameter(36, "VerticalAlign", Telerik.Blazor.StackLayoutVerticalAlign.Top);
                        __builder2.AddComponentParameter(37, "Width", "100%");
                        __builder2.AddComponentParameter(38, "Spacing", "0px");
                        __builder2.AddAttribute(39, "ChildContent", (RenderFragment)((__builder3) => {
                            // The model-answer checkbox appears only in the result view and is
                            // always disabled, so MusterAntwortChecked is displayed but cannot be
                            // changed by the participant.
                            if (ShowLoesungen)
                            {
                                __builder3.OpenElement(40, "div");
                                __builder3.AddAttribute(41, "style", "display:inline-block;padding:0 20px; width:50px;");
                                __builder3.OpenComponent<Telerik.Blazor.Components.TelerikCheckBox<bool>>(42);
                                __builder3.AddComponentParameter(43, "Id", antwort.AntwortId.ToString());
                                __builder3.AddComponentParameter(44, "Enabled", false);
                                __builder3.AddComponentParameter(45, "Value", antwort.MusterAntwortChecked);
                                __builder3.AddComponentParameter(46, "ValueChanged", EventCallback.Factory.Create<bool>(this, __value => antwort.MusterAntwortChecked = __value));
                                __builder3.AddComponentParameter(47, "ValueExpression", (Expression<Func<bool>>)(() => antwort.MusterAntwortChecked));
                                __builder3.CloseComponent();
                                __builder3.CloseElement();
                            }
                            __builder3.OpenElement(48, "div");
                            __builder3.AddAttribute(49, "style", "display:inline-block;padding:0 20px; width:50px;");
                            __builder3.OpenComponent<Telerik.Blazor.Components.TelerikCheckBox<bool>>(50);
                            __builder3.AddComponentParameter(51, "Id", antwort.AntwortId.ToString());
                            // The participant's checkbox is editable only in form mode; in the
                            // result view it shows the saved choice read-only.
                            __builder3.AddComponentParameter(52, "Enabled", !ShowLoesungen);
                            __builder3.AddComponentParameter(53, "Value", antwort.AntwortChecked);
                            // Writes the tick straight into the answer object, so selections
                            // accumulate in Webtest before it is submitted.
                            __builder3.AddComponentParameter(54, "ValueChanged", EventCallback.Factory.Create<bool>(this, __value => antwort.AntwortChecked = __value));
                            __builder3.AddComponentParameter(55, "ValueExpression", (Expression<Func<bool>>)(() => antwort.AntwortChecked));
                            __builder3.CloseComponent();
                            __builder3.CloseElement();
                            __builder3.AddMarkupContent(56, "\r\n                        ");
                            __builder3.OpenElement(57, "label");
                            // The label's for attribute points at the checkbox Id built from the
                            // same AntwortId, tying the answer text to its checkbox.
                            __builder3.AddAttribute(58, "for", antwort.AntwortId.ToString());
                            __builder3.AddAttribute(59, "class", "ms-2");
                            __builder3.AddContent(60, antwort.Antwort);
                            __builder3.CloseElement();
                        }));
                        __builder2.CloseComponent();
                    }
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
        }
        // The submit button exists only in form mode; the result view has no way to resubmit.
        if (!ShowLoesungen)
        {
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikButton>(61);
            // IsSaving is set before awaiting the parent. ComponentBase re-renders once the
            // handler yields and again when it finishes, so the button shows as disabled during
            // the save.
            __builder.AddComponentParameter(62, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
            {
                IsSaving = true;
                // Passes the same Webtest instance that the checkbox bindings have been mutating.
                await OnSaveWebtest.InvokeAsync(Webtest);
            }));
            __builder.AddComponentParameter(63, "Enabled", !IsSaving);
            __builder.AddAttribute(64, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(65, "Webtest abschließen");
            }));
            __builder.CloseComponent();
        }
        __builder.CloseElement();
    }
}
