namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;

/// <summary>A degree that a study can aim at.</summary>
public class HochschulstatistikListAbschlussViewModel : HochschulstatistikListBaseViewModel
{
}
