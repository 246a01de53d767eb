/*
 * Media query strings for width ranges; each Down query ends .02px below the start of the matching
 * Up query.
 */
namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;

/// <summary>The media queries of the campus's screen sizes (Bootstrap's breakpoints).</summary>
public static class WindowBreakPoints
{
    public const string ExtraSmall = "(max-width: 575.98px)";
    /// <summary>
    /// 767.98 rather than 768 keeps SmallDown and MediumUp from both matching at a width of 768px.
    /// </summary>
    public const string SmallDown = "(max-width: 767.98px)";
    public const string MediumDown = "(max-width: 991.98px)";
    public const string MediumUp = "(min-width: 768px)";
    public const string LargeDown = "(max-width: 1199.98px)";
    public const string LargeUp = "(min-width: 992px)";
    public const string ExtraLarge = "(min-width: 1200px)";
    public const string ExtraExtraLarge = "(min-width: 1400px)";
}
