using System.ComponentModel.DataAnnotations;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>One of the learner's addresses, in short for choosing it.</summary>
public class KontaktAdresseViewModel
{
    public int AID { get; set; }
    public string? AnschriftKurz { get; set; }
    /// <summary>The main address; the other addresses are shipping addresses.</summary>
    public bool Hauptadresse { get; set; }
    /// <summary>1 private person, 2 company, 4 care of a private person.</summary>
    public int Adresstyp { get; set; } = 1;
    public string? Firma { get; set; }
    public string? Firmenzusatz { get; set; }
    public int AnredeId { get; set; }
    public int TitelId { get; set; }
    public string? Vorname { get; set; }
    public string? Nachname { get; set; }
    [Required(ErrorMessage = "Bitte gib die Strasse an.")]
    public string? Strasse { get; set; }
    public string? Postfach { get; set; }
    [Required(ErrorMessage = "Bitte gib die PLZ an.")]
    public string? PLZ { get; set; }
    [Required(ErrorMessage = "Bitte gib den Ort an.")]
    public string? Ort { get; set; }
    public string? Land { get; set; }
    public string? EMail { get; set; }
    public string? TelTag { get; set; }
    public string VolleAnschrift => string.Join(", ", new[] { Adresstyp == 2 ? Firma : null, $"{Vorname} {Nachname}".Trim(), Strasse, Postfach, $"{PLZ} {Ort}".Trim(), Land }.Where(s => !string.IsNullOrWhiteSpace(s)));
}
