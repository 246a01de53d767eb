namespace lorvirex.AcademyOne.DomainLayer.Core.Enums;

/// <summary>The content management's templates that the campus asks for.</summary>
public enum CMSTemplateIdEnum
{
    OCSondermeldungStudienzentrum = 1,
    OCSondermeldungZVP = 2,
    OCSondermeldungDORBEDEX = 3
}
