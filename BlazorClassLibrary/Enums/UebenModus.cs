namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;

/// <summary>Which questions of a catalogue are practised: not yet answered, answered wrongly, or all.</summary>
public enum UebenModus
{
    Unbeantwortet,
    Falschbeantwortet,
    Alle
}
