namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>The limits of the learner's course of study for booking modules, and how much he has booked.</summary>
public class ModulbuchungSettingsViewModel
{
    /// <summary>Elective modules are limited by their number; otherwise by their points.</summary>
    public bool UseAnzahlAufbaumodule { get; set; }
    public int? MaxAnzahlAufbauModule { get; set; }
    public int? MaxPunkteAufbaumodul { get; set; }
    public int AktuelleAnzahlGebuchterAufbauModule { get; set; }
    public double? AktuellePunkteGebuchterAufbauModule { get; set; }
    public bool MaxAufbaumodulErreicht { get; set; }
    public int? MaxAnzahlPflichtModule { get; set; }
    public int AktuelleAnzahlGebuchterPflichtModule { get; set; }
    public string? WahlmodulVideoUrl { get; set; }
    public List<string> Buchungszeitraeume { get; set; } = new();
}
