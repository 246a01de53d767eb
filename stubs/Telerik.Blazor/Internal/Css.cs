// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.Blazor.Internal;

/// <summary>Joins class names and inline styles, skipping empty parts.</summary>
internal static class Css
{
    public static string Classes(params string[] parts) =>
        string.Join(" ", parts.Where(part => !string.IsNullOrWhiteSpace(part)));

    public static string Style(params (string Name, string Value)[] parts) =>
        string.Concat(parts.Where(part => !string.IsNullOrWhiteSpace(part.Value)).Select(part => $"{part.Name}:{part.Value};"));

    /// <summary>Bootstrap-like colour class for a ThemeColor such as "primary" or "error".</summary>
    public static string Theme(string prefix, string themeColor) => string.IsNullOrEmpty(themeColor)
        ? null
        : prefix + (themeColor == "error" ? "danger" : themeColor);
}
