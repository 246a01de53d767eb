namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>An event with the units the learner can book.</summary>
public class SeminarViewModel
{
    public int SeminarId { get; set; }
    public string? Titel { get; set; }
    public string? Typ { get; set; }
    public List<TeilnehmerSeminarEinheitViewModel> TeilnehmerSeminareinheiten { get; set; } = new();
}
