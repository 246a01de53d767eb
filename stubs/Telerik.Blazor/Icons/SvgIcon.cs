// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.SvgIcons;

/// <summary>
/// The SVG icons the campus names. There is no icon font or theme here, so each icon renders as a
/// span with its name as class and a text glyph that keeps the button readable.
/// </summary>
public sealed class SvgIcon
{
    private SvgIcon(string name, string glyph)
    {
        Name = name;
        Glyph = glyph;
    }

    internal string Name { get; }
    internal string Glyph { get; }

    public static SvgIcon Pencil { get; } = new("pencil", "\u270E");
    public static SvgIcon Plus { get; } = new("plus", "+");
    public static SvgIcon Save { get; } = new("save", "\u2713");
    public static SvgIcon Star { get; } = new("star", "\u2605");
    public static SvgIcon Upload { get; } = new("upload", "\u2191");
    public static SvgIcon XCircle { get; } = new("x-circle", "\u2297");
}
