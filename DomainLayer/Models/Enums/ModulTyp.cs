namespace lorvirex.AcademyOne.Models.Core.Enums;

/// <summary>The type of a bookable module (its ModulTypId); each type goes by its booking and its study-plan name.</summary>
public enum ModulTyp
{
    WahlPflicht = 2,
    Wahlmodulmodul = WahlPflicht,
    Wahlergaenzung = 3,
    Ergaenzungsmodul = Wahlergaenzung,
    Wahlvertiefung = 4,
    Pflichtmodul = Wahlvertiefung
}
