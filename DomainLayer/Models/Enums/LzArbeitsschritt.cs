namespace lorvirex.AcademyOne.Models.Core.Enums;

/// <summary>
/// Where a piece of work to hand in stands. Open for handing in (to fetch and hand in), handed
/// over, in correction, corrected (may go into another round).
/// </summary>
public enum LzArbeitsschritt
{
    Abholung = 0,
    AbgabeMoeglich = Abholung,
    Übergeben = 1,
    Korrektur = 2,
    Nachbesserung = 3,
    AbgabeKorrigiert = Nachbesserung
}
