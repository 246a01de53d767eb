namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;

/// <summary>The direction of a swipe that SwipeArea reports; None until the first swipe.</summary>
public enum SwipeDirection
{
    None,
    Left,
    Right,
    Up,
    Down
}
