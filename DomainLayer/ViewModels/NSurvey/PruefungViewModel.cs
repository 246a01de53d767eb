namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;

/// <summary>An exam of the learner's course with the question catalogues (libraries) for practising it.</summary>
public class PruefungViewModel
{
    public int PruefungsId { get; set; }
    public string? Titel { get; set; }
    public bool IsModulpruefung { get; set; }
    public int? BewertungsSchema { get; set; }
    public List<LibraryViewModel> Libraries { get; set; } = new();
    public int CountLibraries { get; set; }
}
