namespace lorvirex.AcademyOne.DomainLayer.Core.Common;

/// <summary>Grading: a percentage of points gives grade points 0–15, which give the school grade and its word.</summary>
public static class Notenberechnung
{
    /// <summary>The least percentage for 15, 14, … 1 grade points; below the last one it is 0.</summary>
    private static readonly float[] Schwellen = [95, 90, 85, 80, 75, 70, 65, 60, 55, 50, 45, 40, 33, 27, 20];

    private static readonly string[] Noten = ["6", "5-", "5", "5+", "4-", "4", "4+", "3-", "3", "3+", "2-", "2", "2+", "1-", "1", "1+"];

    public static int GetErgebnisFromPunkte(float prozent)
    {
        var index = Array.FindIndex(Schwellen, schwelle => prozent >= schwelle);
        return index < 0 ? 0 : 15 - index;
    }

    public static string GetSchulNoteFromErgebnis(int ergebnis) => Noten[Math.Clamp(ergebnis, 0, 15)];

    public static string GetSchulNoteTextFromErgebnis(float ergebnis) => ergebnis switch
    {
        >= 13 => "sehr gut",
        >= 10 => "gut",
        >= 7 => "befriedigend",
        >= 4 => "ausreichend",
        >= 1 => "mangelhaft",
        _ => "ungenügend"
    };
}
