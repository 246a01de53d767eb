namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;

/// <summary>A country or federal state where the entrance qualification can have been gained.</summary>
public class HochschulstatistikListLandViewModel : HochschulstatistikListBaseViewModel
{
}
