namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;

/// <summary>A university of a first enrolment.</summary>
public class HochschulstatistikListHochschuleViewModel : HochschulstatistikListBaseViewModel
{
}
