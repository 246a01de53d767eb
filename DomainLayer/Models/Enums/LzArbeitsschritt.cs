namespace lorvirex.AcademyOne.Models.Core.Enums;

/// <summary>Where a piece of work to hand in stands: to fetch, handed over, in correction, corrected, open for another go.</summary>
public enum LzArbeitsschritt
{
    Abholung,
    Übergeben,
    Korrektur,
    Nachbesserung,
    AbgabeMoeglich,
    AbgabeKorrigiert
}
