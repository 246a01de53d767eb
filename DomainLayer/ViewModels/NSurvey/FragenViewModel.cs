namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;

/// <summary>A question of a catalogue with its answer options.</summary>
public class FragenViewModel
{
    public int? FrageId { get; set; }
    public int? LibraryId { get; set; }
    public string? Frage { get; set; }
    public List<AntwortViewModel> Antworten { get; set; } = new();
}
