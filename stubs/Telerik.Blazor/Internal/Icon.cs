// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using Microsoft.AspNetCore.Components;
using Telerik.FontIcons;
using Telerik.SvgIcons;

namespace Telerik.Blazor.Internal;

/// <summary>
/// Renders the Icon parameters: the campus passes FontAwesome class strings, SvgIcon values and
/// FontIcon values.
/// </summary>
internal static class Icon
{
    public static RenderFragment Of(object icon) => builder =>
    {
        switch (icon)
        {
            case string classes when !string.IsNullOrWhiteSpace(classes):
                builder.OpenElement(0, "i");
                builder.AddAttribute(1, "class", classes);
                builder.AddAttribute(2, "aria-hidden", "true");
                builder.CloseElement();
                break;
            case SvgIcon svg:
                builder.OpenElement(3, "span");
                builder.AddAttribute(4, "class", "k-icon k-svg-icon k-svg-i-" + svg.Name);
                builder.AddAttribute(5, "aria-hidden", "true");
                builder.AddContent(6, svg.Glyph);
                builder.CloseElement();
                break;
            case FontIcon font:
                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "k-icon k-font-icon k-i-" + Kebab(font.ToString()));
                builder.AddAttribute(9, "aria-hidden", "true");
                builder.CloseElement();
                break;
        }
    };

    private static string Kebab(string name) =>
        string.Concat(name.Select((c, i) => i > 0 && char.IsUpper(c) ? "-" + char.ToLowerInvariant(c) : char.ToLowerInvariant(c).ToString()));
}
