namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;

/// <summary>A kind of university entrance qualification (school type).</summary>
public class HochschulstatistikListZugangsberechtigungViewModel : HochschulstatistikListBaseViewModel
{
}
