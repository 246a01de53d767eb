namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;

/// <summary>A question catalogue; <see cref="CountFragen"/> is how many of its questions a quiz draws.</summary>
public class LibraryViewModel
{
    public int LibraryId { get; set; }
    public string? Titel { get; set; }
    public int? CountFragen { get; set; }
    public List<FragenViewModel> Fragen { get; set; } = new();
}
