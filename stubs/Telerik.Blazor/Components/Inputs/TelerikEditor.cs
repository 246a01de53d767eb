// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Components.Editor;
using Telerik.Blazor.Internal;

namespace Telerik.Blazor.Components;

/// <summary>
/// Edits the HTML value as source text in a text area. The Tools wrap the selected text in their
/// tags (the browser does the wrapping, see telerik-stub.js).
/// </summary>
public class TelerikEditor : TelerikInputBase<string>
{
    private ElementReference textarea;

    [Inject] private IJSRuntime JS { get; set; }

    [Parameter] public List<IEditorTool> Tools { get; set; }
    [Parameter] public string Width { get; set; }
    /// <summary>
    /// EditMode is accepted but unused. The content is always HTML source in a text area, unlike
    /// Telerik's rendered editing surface.
    /// </summary>
    [Parameter] public EditorEditMode EditMode { get; set; }
    [Parameter] public RenderFragment EditorSettings { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css.Classes("k-editor", ValidationClass));
        builder.AddAttribute(2, "style", Css.Style(("width", Width)));
        builder.AddContent(3, EditorSettings);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "k-editor-toolbar k-toolbar");
        builder.AddAttribute(6, "role", "toolbar");
        builder.AddAttribute(7, "style", "display:flex;flex-wrap:wrap;gap:8px;margin-bottom:4px;");
        foreach (var tool in Tools ?? new List<IEditorTool>())
        {
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "k-button-group btn-group");
            foreach (var single in tool is EditorButtonGroup group ? group.Tools : new[] { tool })
            {
                var (label, title, open, close) = Describe(single);
                builder.OpenElement(10, "button");
                builder.AddAttribute(11, "type", "button");
                builder.AddAttribute(12, "class", "k-button btn btn-sm btn-outline-secondary");
                builder.AddAttribute(13, "title", title);
                builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ApplyAsync(open, close)));
                builder.AddMarkupContent(15, label);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();

        builder.OpenElement(16, "textarea");
        builder.AddAttribute(17, "class", "k-editor-content form-control");
        builder.AddAttribute(18, "rows", "8");
        builder.AddAttribute(19, "style", "width:100%;font-family:monospace;");
        builder.AddAttribute(20, "value", Value);
        builder.AddAttribute(21, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value as string)));
        builder.AddAttribute(22, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value as string)));
        builder.SetUpdatesAttributeName("value");
        builder.AddElementReferenceCapture(23, reference => textarea = reference);
        builder.CloseElement();

        builder.CloseElement();
    }

    private async Task ApplyAsync(string open, string close)
    {
        var html = await Js.InvokeAsync<string>(JS, "editorWrap", textarea, open, close);
        if (html is not null)
        {
            await SetValueAsync(html);
        }
    }

    /// <summary>
    /// A tool other than these six becomes a button labelled with its type name. That button passes
    /// empty opening and closing tags to editorWrap instead of running the matching Telerik
    /// command.
    /// </summary>
    private static (string Label, string Title, string Open, string Close) Describe(IEditorTool tool) => tool switch
    {
        Bold => ("<b>B</b>", "Fett", "<strong>", "</strong>"),
        Italic => ("<i>I</i>", "Kursiv", "<em>", "</em>"),
        Underline => ("<u>U</u>", "Unterstrichen", "<u>", "</u>"),
        AlignLeft => ("\u2630", "Linksbündig", "<p style=\"text-align:left\">", "</p>"),
        AlignCenter => ("\u2261", "Zentriert", "<p style=\"text-align:center\">", "</p>"),
        AlignRight => ("\u2637", "Rechtsbündig", "<p style=\"text-align:right\">", "</p>"),
        _ => (tool.GetType().Name, tool.GetType().Name, string.Empty, string.Empty)
    };
}

/// <summary>Paste options of the editor; the source text area pastes plain text, so they change nothing.</summary>
public class EditorPasteSettings : ComponentBase
{
    [Parameter] public bool ConvertMsLists { get; set; }
    [Parameter] public bool RemoveMsClasses { get; set; }
    [Parameter] public bool RemoveMsStyles { get; set; }
    [Parameter] public List<string> StripTags { get; set; }
    [Parameter] public List<string> RemoveAttributes { get; set; }
}
