namespace lorvirex.AcademyOne.DomainLayer.Core.Enums;

/// <summary>The format of a Lernblitz video; horizontal ones are shown maximized.</summary>
public enum LernblitzTyp
{
    Vertikal,
    Horizontal
}
