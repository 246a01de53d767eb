// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

public class AIPromptPromptRequestEventArgs
{
    public string Prompt { get; set; }
    public string Output { get; set; }
    public bool IsCancelled { get; set; }
    public AIPromptOutputItemDescriptor OutputItem { get; set; }
}

public class AIPromptCommandExecuteEventArgs
{
    public string Output { get; set; }
}

public class AIPromptCommandDescriptor
{
    public string Text { get; set; }
}

public class AIPromptOutputItemDescriptor
{
    public string Title { get; set; }
    public string Subtitle { get; set; }
    public string Output { get; set; }
}

public class AIPromptOutputItemTemplateContext
{
    public AIPromptOutputItemDescriptor Output { get; init; }
}

/// <summary>
/// A prompt box with suggestions and commands. Generating raises OnPromptRequest; the Output the
/// handler sets is added to the outputs (newest first), shown through OutputItemTemplate.
/// </summary>
public class TelerikAIPrompt : ComponentBase
{
    private readonly List<AIPromptOutputItemDescriptor> outputs = new();
    private readonly Dictionary<AIPromptOutputItemDescriptor, bool> ratings = new();
    private bool showOutputs;
    private bool busy;

    [Parameter] public string Prompt { get; set; }
    [Parameter] public EventCallback<string> PromptChanged { get; set; }
    [Parameter] public List<string> PromptSuggestions { get; set; }
    [Parameter] public List<AIPromptCommandDescriptor> Commands { get; set; }
    [Parameter] public bool ShowOutputRating { get; set; }
    [Parameter] public EventCallback<AIPromptPromptRequestEventArgs> OnPromptRequest { get; set; }
    [Parameter] public EventCallback<AIPromptCommandExecuteEventArgs> OnCommandExecute { get; set; }
    [Parameter] public RenderFragment<AIPromptOutputItemTemplateContext> OutputItemTemplate { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-prompt");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "k-prompt-header nav nav-tabs mb-2");
        builder.AddAttribute(4, "role", "tablist");
        // Like the placeholder, suggestion heading and button texts below, the tab texts are fixed
        // German strings in this stub, while Telerik's AIPrompt takes its texts from its
        // localization messages.
        builder.AddContent(5, ViewTab("Eingabe", !showOutputs, false));
        builder.AddContent(6, ViewTab("Ausgabe", showOutputs, true));
        builder.CloseElement();

        if (showOutputs)
        {
            builder.AddContent(7, RenderOutputs());
        }
        else
        {
            builder.AddContent(8, RenderPromptView());
        }

        builder.CloseElement();
    }

    private RenderFragment ViewTab(string text, bool active, bool outputsView) => builder =>
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "role", "tab");
        builder.AddAttribute(3, "aria-selected", active ? "true" : "false");
        builder.AddAttribute(4, "class", Css.Classes("nav-link", active ? "active" : null));
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showOutputs = outputsView));
        builder.AddContent(6, text);
        builder.CloseElement();
    };

    private RenderFragment RenderPromptView() => builder =>
    {
        builder.OpenElement(0, "textarea");
        builder.AddAttribute(1, "class", "k-prompt-textarea k-textarea form-control");
        builder.AddAttribute(2, "rows", "4");
        builder.AddAttribute(3, "placeholder", "Frage eingeben...");
        builder.AddAttribute(4, "value", Prompt);
        builder.AddAttribute(5, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetPromptAsync(e.Value as string)));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();

        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "type", "button");
        builder.AddAttribute(8, "class", Css.Classes("k-prompt-generate mt-2", TelerikButton.ButtonClasses("primary", null, null)));
        builder.AddAttribute(9, "disabled", busy || string.IsNullOrWhiteSpace(Prompt));
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GenerateAsync));
        builder.AddContent(11, busy ? "Wird generiert..." : "Generieren");
        builder.CloseElement();

        if (PromptSuggestions is { Count: > 0 })
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "k-prompt-suggestions mt-3");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "small text-muted");
            builder.AddContent(16, "Vorschläge");
            builder.CloseElement();
            foreach (var suggestion in PromptSuggestions)
            {
                builder.OpenElement(17, "button");
                builder.AddAttribute(18, "type", "button");
                builder.AddAttribute(19, "class", "k-prompt-suggestion btn btn-sm btn-outline-secondary m-1 text-start");
                builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetPromptAsync(suggestion)));
                builder.AddContent(21, suggestion);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        if (Commands is { Count: > 0 })
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "k-prompt-commands mt-3");
            foreach (var command in Commands)
            {
                builder.OpenElement(24, "button");
                builder.AddAttribute(25, "type", "button");
                builder.AddAttribute(26, "class", "k-prompt-command btn btn-sm btn-outline-primary m-1");
                builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ExecuteAsync(command)));
                builder.AddContent(28, command.Text);
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    };

    private RenderFragment RenderOutputs() => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-prompt-view");
        builder.AddAttribute(2, "style", "display:flex;flex-direction:column;gap:8px;");
        foreach (var output in outputs)
        {
            builder.OpenElement(3, "div");
            builder.SetKey(output);
            builder.AddAttribute(4, "class", "k-prompt-output");
            if (OutputItemTemplate is not null)
            {
                builder.AddContent(5, OutputItemTemplate(new AIPromptOutputItemTemplateContext { Output = output }));
            }
            else
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "fw-bold");
                builder.AddContent(8, output.Title);
                builder.CloseElement();
                builder.AddMarkupContent(9, output.Output);
            }

            if (ShowOutputRating)
            {
                builder.AddContent(10, Rating(output, true, "\U0001F44D", "Hilfreich"));
                builder.AddContent(11, Rating(output, false, "\U0001F44E", "Nicht hilfreich"));
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    };

    private RenderFragment Rating(AIPromptOutputItemDescriptor output, bool positive, string glyph, string label) => builder =>
    {
        var chosen = ratings.TryGetValue(output, out var rating) && rating == positive;
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", Css.Classes("k-prompt-rating btn btn-sm", chosen ? "btn-primary" : "btn-link"));
        builder.AddAttribute(3, "aria-label", label);
        builder.AddAttribute(4, "aria-pressed", chosen ? "true" : "false");
        // In this stub a rating only marks its button and stays in this component's ratings
        // dictionary, while Telerik's AIPrompt also raises an OnOutputRate event, for which this
        // stub has no parameter.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ratings[output] = positive));
        builder.AddContent(6, glyph);
        builder.CloseElement();
    };

    private async Task SetPromptAsync(string prompt)
    {
        Prompt = prompt;
        await PromptChanged.InvokeAsync(prompt);
    }

    private async Task GenerateAsync()
    {
        var prompt = Prompt;
        busy = true;
        var args = new AIPromptPromptRequestEventArgs { Prompt = prompt };
        try
        {
            await OnPromptRequest.InvokeAsync(args);
        }
        finally
        {
            busy = false;
        }

        if (!args.IsCancelled)
        {
            AddOutput(prompt, args.Output);
        }
    }

    private async Task ExecuteAsync(AIPromptCommandDescriptor command)
    {
        // These arguments carry no command, so a handler here cannot tell which command was
        // clicked, while Telerik's command-execute arguments name the command.
        var args = new AIPromptCommandExecuteEventArgs();
        await OnCommandExecute.InvokeAsync(args);
        AddOutput(command.Text, args.Output);
    }

    private void AddOutput(string title, string output)
    {
        outputs.Insert(0, new AIPromptOutputItemDescriptor { Title = title, Output = output ?? string.Empty });
        showOutputs = true;
    }
}
