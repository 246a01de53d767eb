// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.Blazor.Components.Editor;

/// <summary>A tool of the <see cref="TelerikEditor"/> toolbar.</summary>
public interface IEditorTool
{
}

/// <summary>Tools shown next to each other as one group.</summary>
public class EditorButtonGroup : IEditorTool
{
    public EditorButtonGroup(params IEditorTool[] tools) => Tools = tools;

    internal IReadOnlyList<IEditorTool> Tools { get; }
}

public class Bold : IEditorTool
{
}

public class Italic : IEditorTool
{
}

public class Underline : IEditorTool
{
}

public class AlignLeft : IEditorTool
{
}

public class AlignCenter : IEditorTool
{
}

public class AlignRight : IEditorTool
{
}
