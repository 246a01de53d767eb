// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
namespace Telerik.Blazor.Components;

public enum SortMode
{
    Single,
    Multiple
}

/// <summary>
/// Like other enums here, this holds only some of Telerik's values: Telerik also has Multiple here,
/// and Inline and Incell in GridEditMode.
/// </summary>
public enum GridSelectionMode
{
    None,
    Single
}

public enum GridFilterMode
{
    None
}

public enum GridEditMode
{
    Popup
}

public enum GridScrollMode
{
    Virtual
}

public enum GridAggregateType
{
    Count,
    Sum
}

public enum NotificationHorizontalPosition
{
    Center,
    Right
}

public enum NotificationVerticalPosition
{
    Top,
    Bottom
}

public enum LoaderType
{
    InfiniteSpinner,
    ConvergingSpinner
}

public enum LoaderPosition
{
    Top
}

public enum AvatarType
{
    Image,
    Text
}

public enum AnimationType
{
    SlideLeft,
    Zoom
}

public enum PopoverPosition
{
    Bottom
}

public enum PopoverShowOn
{
    Click
}

public enum PopoverCollision
{
    Fit
}

public enum TooltipPosition
{
    Bottom,
    Right
}

public enum TooltipShowEvent
{
    Hover,
    Click
}

public enum CardOrientation
{
    Vertical,
    Horizontal
}

public enum AdaptiveMode
{
    None
}

public enum DropDownScrollMode
{
    Virtual
}

public enum StringFilterOperator
{
    Contains
}

public enum ChipListSelectionMode
{
    Multiple
}

public enum PanelBarExpandMode
{
    Single,
    Multiple
}

public enum SkeletonShapeType
{
    Text
}

public enum EditorEditMode
{
    Div
}

public enum FormValidationMessageType
{
    None
}

public enum ProgressBarLabelPosition
{
    Center
}

public enum GridLayoutVerticalAlign
{
    Stretch
}

public enum UploadOperationType
{
    Upload,
    Remove
}
