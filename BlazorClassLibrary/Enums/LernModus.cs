namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;

/// <summary>The parts of the practice area: practising catalogues, the quiz, and the past quiz results.</summary>
public enum LernModus
{
    Uebung,
    Quiz,
    Ergebnisse
}
