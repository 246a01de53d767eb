namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A lecturer; an event unit names its lecturers by id until their details are loaded.</summary>
public class DozentViewModel
{
    public int DozentenId { get; set; }
    public string? Name { get; set; }
    public string? Funktion { get; set; }
}
