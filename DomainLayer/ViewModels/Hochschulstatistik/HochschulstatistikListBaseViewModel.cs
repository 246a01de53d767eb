namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;

/// <summary>An entry of a selection list of the university statistics.</summary>
public class HochschulstatistikListBaseViewModel
{
    public int Id { get; set; }
    public string? Bezeichnung { get; set; }
}
