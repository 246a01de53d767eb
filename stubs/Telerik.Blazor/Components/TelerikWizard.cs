// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// Shows the WizardStep children one at a time under a list of their labels, with buttons to go
/// back, forward and, on the last step, to finish (OnFinish).
/// </summary>
public class TelerikWizard : ComponentBase
{
    /// <summary>
    /// The current step exists only here; Telerik's wizard also takes it through a Value parameter,
    /// which this stub lacks.
    /// </summary>
    private int current;

    internal List<WizardStep> Steps { get; } = new();

    [Parameter] public RenderFragment WizardSteps { get; set; }
    [Parameter] public EventCallback OnFinish { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<TelerikWizard>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", WizardSteps);
        builder.CloseComponent();

        builder.OpenComponent<LateRender>(4);
        builder.AddComponentParameter(5, "Content", (RenderFragment)RenderWizard);
        builder.CloseComponent();
    }

    private void RenderWizard(RenderTreeBuilder builder)
    {
        current = Math.Clamp(current, 0, Math.Max(Steps.Count - 1, 0));

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-wizard");
        builder.OpenElement(2, "ol");
        builder.AddAttribute(3, "class", "k-stepper");
        builder.AddAttribute(4, "style", "display:flex;flex-wrap:wrap;gap:16px;list-style:none;padding:0;");
        for (var index = 0; index < Steps.Count; index++)
        {
            builder.OpenElement(5, "li");
            builder.AddAttribute(6, "class", Css.Classes("k-step", index == current ? "k-step-current fw-bold" : null, index < current ? "k-step-done" : null));
            builder.AddAttribute(7, "aria-current", index == current ? "step" : null);
            builder.AddContent(8, $"{index + 1}. ");
            builder.AddContent(9, Steps[index].Label);
            builder.CloseElement();
        }

        builder.CloseElement();

        if (Steps.Count > 0)
        {
            builder.OpenElement(10, "div");
            builder.SetKey(Steps[current]);
            builder.AddAttribute(11, "class", "k-wizard-step");
            builder.AddContent(12, Steps[current].Content);
            builder.CloseElement();
        }

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "k-wizard-buttons");
        builder.AddAttribute(15, "style", "display:flex;justify-content:space-between;gap:8px;margin-top:16px;");
        builder.OpenElement(16, "span");
        if (current > 0)
        {
            // The button texts are fixed German words here, while Telerik's wizard takes them from
            // its localization.
            builder.AddContent(17, Button("Zurück", "secondary", () => current--));
        }

        builder.CloseElement();
        if (current < Steps.Count - 1)
        {
            builder.AddContent(18, Button("Weiter", "primary", () => current++));
        }
        else
        {
            builder.AddContent(19, Button("Fertig", "primary", () => OnFinish.InvokeAsync()));
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private RenderFragment Button(string text, string theme, Func<Task> onClick) => builder =>
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", TelerikButton.ButtonClasses(theme, null, null));
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddContent(4, text);
        builder.CloseElement();
    };

    private RenderFragment Button(string text, string theme, Action onClick) =>
        Button(text, theme, () =>
        {
            onClick();
            return Task.CompletedTask;
        });
}

public class WizardStep : ComponentBase, IDisposable
{
    [CascadingParameter] private TelerikWizard Wizard { get; set; }

    [Parameter] public string Label { get; set; }
    [Parameter] public RenderFragment Content { get; set; }

    protected override void OnInitialized() => Wizard?.Steps.Add(this);

    public void Dispose() => Wizard?.Steps.Remove(this);
}
