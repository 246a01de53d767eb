namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;

/// <summary>A script of an event unit; <see cref="FileData"/> is filled when its details are loaded.</summary>
public class SeminarSkripteViewModel
{
    public int SkriptId { get; set; }
    public int SeminarEinheitId { get; set; }
    public string? Titel { get; set; }
    public string? Dateiname { get; set; }
    public bool FileExists { get; set; }
    public byte[]? FileData { get; set; }
}
