// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.Blazor;

/// <summary>The theme strings the campus passes to Size, FillMode and ThemeColor.</summary>
public static class ThemeConstants
{
    public static class Button
    {
        public static class FillMode
        {
            public const string Solid = "solid";
            public const string Link = "link";
        }

        public static class Size
        {
            public const string Large = "lg";
        }

        public static class ThemeColor
        {
            public const string Primary = "primary";
        }
    }

    public static class Grid
    {
        public static class Size
        {
            public const string Small = "sm";
            public const string Medium = "md";
        }
    }

    public static class Loader
    {
        public static class Size
        {
            public const string Small = "sm";
        }

        public static class ThemeColor
        {
            public const string Light = "light";
        }
    }

    public static class Notification
    {
        public static class ThemeColor
        {
            public const string Primary = "primary";
            public const string Success = "success";
        }
    }
}
