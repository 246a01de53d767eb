namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A country that an address can name.</summary>
public class LandViewModel
{
    public string? Land { get; set; }
}
