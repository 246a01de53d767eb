/*
 * Holds one upcoming date as GetNextTermine returns it in a list; Von is the DateTime, while
 * DatumString carries a ready text form.
 */
namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>One of the learner's next dates.</summary>
public class CampusStartseiteInfosNextTermineViewModel
{
    public string? Typ { get; set; }
    public string? Titel { get; set; }
    public string? DatumString { get; set; }
    public string? DeepLink { get; set; }
    public DateTime Von { get; set; }
    public string? SeminarForm { get; set; }
}
