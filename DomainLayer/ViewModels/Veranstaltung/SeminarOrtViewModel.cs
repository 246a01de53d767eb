namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;

/// <summary>The place of an event.</summary>
public class SeminarOrtViewModel
{
    public string? VolleAnschrift { get; set; }
}
