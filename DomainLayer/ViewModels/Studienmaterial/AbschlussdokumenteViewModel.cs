namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienmaterial;

/// <summary>A final document (certificate, diploma) of the learner's course.</summary>
public class AbschlussdokumenteViewModel
{
    public int? StudentKursAbschlussDokumenteId { get; set; }
    public string? Name { get; set; }
    public DateTime? Druckdatum { get; set; }
}
