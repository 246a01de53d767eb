namespace lorvirex.AcademyOne.DomainLayer.Core.Enums;

/// <summary>A platform the campus runs on, by its name in AppSettings:Plattform (the files name only IST).</summary>
public enum Plattform
{
    IST
}
