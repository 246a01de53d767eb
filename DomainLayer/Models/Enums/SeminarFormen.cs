namespace lorvirex.AcademyOne.Models.Core.Enums;

/// <summary>The form of an event (its SeminarFormId); the online tutorial goes by three names.</summary>
public enum SeminarFormen
{
    Praesenzseminar = 1,
    Liveonline = 2,
    OnlineSeminar = 3,
    Onlinetutorium = 5,
    OnlineTutorium = Onlinetutorium,
    Tutorien = Onlinetutorium
}
