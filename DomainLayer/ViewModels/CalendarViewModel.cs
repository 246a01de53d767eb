namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A calendar of the device that dates can be added to.</summary>
public class CalendarViewModel
{
    public string Id { get; set; } = "";
    public string? Name { get; set; }
}
