namespace lorvirex.AcademyOne.Models.Core.Enums;

/// <summary>What a record counts towards.</summary>
public enum LeistungsArten
{
    ModulAbschlussPruefung = 1
}
