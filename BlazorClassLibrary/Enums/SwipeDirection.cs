namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;

public enum SwipeDirection
{
    None,
    Left,
    Right,
    Up,
    Down
}
