// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.Blazor;

public enum WindowState
{
    Default,
    /// <summary>
    /// Telerik names this member Minimized; this stub has no minimized state.
    /// </summary>
    Normal,
    Maximized
}

public enum StackLayoutOrientation
{
    Horizontal,
    Vertical
}

public enum StackLayoutHorizontalAlign
{
    Start,
    Left,
    Center,
    End,
    Stretch
}

public enum StackLayoutVerticalAlign
{
    Top,
    Middle,
    Center,
    Bottom,
    Stretch
}

public enum ColumnTextAlign
{
    Center,
    Right
}

public enum BadgePosition
{
    Edge
}

public enum BadgeHorizontalAlign
{
    End
}

public enum BadgeVerticalAlign
{
    Bottom
}

public enum FilterMenuType
{
    CheckBoxList
}

public enum ButtonType
{
    Button,
    Submit
}

public enum AppBarPositionMode
{
    Fixed,
    Sticky
}
