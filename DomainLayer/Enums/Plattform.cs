namespace lorvirex.AcademyOne.DomainLayer.Core.Enums;

/// <summary>The platforms the campus runs on (the value of AppSettings:Plattform).</summary>
public enum Plattform
{
    IST,
    DORBEDEX,
    Studieninstitut
}
