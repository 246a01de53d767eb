namespace lorvirex.AcademyOne.Models.Core.Enums;

/// <summary>The document pools of a module (podcasts are pool 17, online lectures pool 10).</summary>
public enum DokumentPoolTypen
{
    Modulmaterial = 1,
    Literatur = 2,
    Aufgaben = 3,
    Zusatzmaterial = 4,
    Video = 10,
    WBT = 11
}
