namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A (literature) database open to the learners of a course.</summary>
public class DatenbankViewModel
{
    public string? Titel { get; set; }
    public string? Beschreibung { get; set; }
    public string Url { get; set; } = "";
}
