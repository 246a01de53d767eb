namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;

/// <summary>One chip of a chip list (e.g. a filter value) with its text and icon.</summary>
public class ChipModel
{
    public string? Text { get; set; }
    public object? Icon { get; set; }
}
