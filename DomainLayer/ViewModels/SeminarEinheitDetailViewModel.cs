/*
 * One slot of an event unit's program, with read-only properties that format its times, place and
 * free places for display.
 */
namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>One part of an event unit's program.</summary>
public class SeminarEinheitDetailViewModel
{
    public string? Titel { get; set; }
    public DateTime? Von { get; set; }
    public DateTime? Bis { get; set; }
    public string? DozentenListe { get; set; }
    /// <summary>
    /// Von is shown with date and time, Bis with time only. A null value leaves its part empty but
    /// keeps the separator.
    /// </summary>
    public string ZeitraumVonBis => $"{Von:dd.MM.yyyy HH:mm} - {Bis:HH:mm}";
    public string TitelMitUhrzeit => $"{Von:HH:mm} {Titel}";
    public int SeminarEinheitDetailId { get; set; }
    public string? Ort { get; set; }
    public int FreiePlaetze { get; set; }
    /// <summary>
    /// Zero or a negative count both mark the slot as full.
    /// </summary>
    public bool IsVoll => FreiePlaetze <= 0;
    /// <summary>The modules whose exams may not take this slot.</summary>
    public List<Guid> ExcludeModulIds { get; set; } = new();
    public string OrtMitUhrzeit => $"{Ort}, {Von:dd.MM.yyyy HH:mm} - {Bis:HH:mm} Uhr";
    public string UhrzeitMitFreiePlaetze => $"{Von:HH:mm} - {Bis:HH:mm} Uhr ({FreiePlaetze} freie Plätze)";
}
