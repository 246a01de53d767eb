namespace lorvirex.AcademyOne.Models.Core.Settings;

/// <summary>The institute's settings that shape bookings, deadlines and features of the campus.</summary>
public class A1SettingsCollection
{
    /// <summary>1 IST, 2 DORBEDEX, 3 Studieninstitut.</summary>
    public int ChangelogPlattformId { get; set; }
    public bool UseAnmeldungNurUnterlagen { get; set; }
    public bool UseModulAbschlusspruefung { get; set; }
    public bool UseBuchungszeitraeume { get; set; }
    public bool UseWarteliste { get; set; }
    public bool UseStudienheftEvaluierung { get; set; }
    public bool UseModulDozentDokumente { get; set; }
    public bool ShowBuchungssystemBeforeBetreuungszeitraum { get; set; }
    public int MinFristTageAbmeldungKlausur { get; set; }
    public int KarenzTageSeminarteilnahme { get; set; }
    public int AnzahlTageKlausuranmeldungVorModulstart { get; set; }
    public int MinFristAnmeldungKlausur { get; set; }
    public int MaxFristAnmeldungKlausur { get; set; }
    public int MaxFristMonateAnmeldungSeminar { get; set; }
    public string? WiderrufUrl { get; set; }
    public string? AGBUrl { get; set; }
    /// <summary>How many days before its date a material may be played or downloaded.</summary>
    public int AnzahlTageDownloadVorVersandDatum { get; set; }
}
