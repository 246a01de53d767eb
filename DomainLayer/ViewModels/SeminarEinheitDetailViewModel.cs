namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>One part of an event unit's program.</summary>
public class SeminarEinheitDetailViewModel
{
    public string? Titel { get; set; }
    public DateTime? Von { get; set; }
    public DateTime? Bis { get; set; }
    public string? DozentenListe { get; set; }
    public string ZeitraumVonBis => $"{Von:dd.MM.yyyy HH:mm} - {Bis:HH:mm}";
    public string TitelMitUhrzeit => $"{Von:HH:mm} {Titel}";
}
