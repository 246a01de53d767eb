// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// An EditForm over Model or EditContext: FormValidation (e.g. a DataAnnotationsValidator), the
/// FormItems and the FormButtons, or a submit button when no FormButtons are given.
/// </summary>
public class TelerikForm : ComponentBase
{
    [Parameter] public object Model { get; set; }
    [Parameter] public EditContext EditContext { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string Width { get; set; }
    /// <summary>
    /// Never read: this stub shows no validation messages of its own, whereas Telerik's form by
    /// default shows each field's messages inline under it according to this setting.
    /// </summary>
    [Parameter] public FormValidationMessageType ValidationMessageType { get; set; }
    [Parameter] public RenderFragment FormValidation { get; set; }
    [Parameter] public RenderFragment FormItems { get; set; }
    [Parameter] public RenderFragment FormButtons { get; set; }
    [Parameter] public EventCallback<EditContext> OnValidSubmit { get; set; }
    [Parameter] public EventCallback<EditContext> OnInvalidSubmit { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        if (EditContext is not null)
        {
            builder.AddComponentParameter(1, nameof(EditForm.EditContext), EditContext);
        }
        else
        {
            builder.AddComponentParameter(2, nameof(EditForm.Model), Model);
        }

        builder.AddComponentParameter(3, nameof(EditForm.OnValidSubmit), OnValidSubmit);
        builder.AddComponentParameter(4, nameof(EditForm.OnInvalidSubmit), OnInvalidSubmit);
        builder.AddAttribute(5, "class", Css.Classes("k-form", Class));
        builder.AddAttribute(6, "style", Css.Style(("width", Width)));
        builder.AddComponentParameter(7, nameof(EditForm.ChildContent), (RenderFragment<EditContext>)(context => form =>
        {
            form.AddContent(0, FormValidation);
            form.OpenElement(1, "div");
            form.AddAttribute(2, "class", "k-form-layout");
            form.AddAttribute(3, "style", "display:flex;flex-direction:column;gap:12px;");
            form.AddContent(4, FormItems);
            form.CloseElement();
            form.OpenElement(5, "div");
            form.AddAttribute(6, "class", "k-form-buttons");
            form.AddAttribute(7, "style", "display:flex;gap:8px;margin-top:16px;");
            if (FormButtons is not null)
            {
                form.AddContent(8, FormButtons);
            }
            else
            {
                form.OpenComponent<TelerikButton>(9);
                form.AddComponentParameter(10, nameof(TelerikButton.ButtonType), ButtonType.Submit);
                form.AddComponentParameter(11, nameof(TelerikButton.ThemeColor), "primary");
                form.AddComponentParameter(12, nameof(TelerikButton.ChildContent), (RenderFragment)(caption => caption.AddContent(0, "Absenden")));
                form.CloseComponent();
            }

            form.CloseElement();
        }));
        builder.CloseComponent();
    }
}

/// <summary>A labelled field of a <see cref="TelerikForm"/>: LabelText, the Template and the Hint.</summary>
public class FormItem : ComponentBase
{
    [Parameter] public string Field { get; set; }
    [Parameter] public string LabelText { get; set; }
    [Parameter] public string Hint { get; set; }
    [Parameter] public int ColSpan { get; set; }
    [Parameter] public RenderFragment Template { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-form-field");
        builder.AddAttribute(2, "data-field", Field);
        builder.AddAttribute(3, "style", ColSpan > 0 ? $"grid-column:span {ColSpan};" : null);
        if (!string.IsNullOrEmpty(LabelText))
        {
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "class", "k-label k-form-label form-label");
            builder.AddContent(6, LabelText);
            builder.CloseElement();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "k-form-field-wrap");
        // When Template is null nothing is rendered here, whereas Telerik's form item builds an
        // editor for the model property named by Field when no Template is given.
        builder.AddContent(9, Template);
        builder.CloseElement();
        if (!string.IsNullOrEmpty(Hint))
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "k-form-hint form-text");
            builder.AddContent(12, Hint);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}

/// <summary>A fieldset titled LabelText that lays its items out in Columns columns.</summary>
public class FormGroup : ComponentBase
{
    [Parameter] public string LabelText { get; set; }
    [Parameter] public int Columns { get; set; } = 1;
    [Parameter] public string ColumnSpacing { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "fieldset");
        builder.AddAttribute(1, "class", "k-form-fieldset");
        if (!string.IsNullOrEmpty(LabelText))
        {
            builder.OpenElement(2, "legend");
            builder.AddAttribute(3, "class", "k-form-legend");
            builder.AddContent(4, LabelText);
            builder.CloseElement();
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "k-form-layout");
        builder.AddAttribute(7, "style", Css.Style(("display", "grid"), ("grid-template-columns", $"repeat({Math.Max(Columns, 1)},minmax(0,1fr))"), ("column-gap", ColumnSpacing), ("row-gap", "12px")));
        builder.AddContent(8, ChildContent);
        builder.CloseElement();
        builder.CloseElement();
    }
}
