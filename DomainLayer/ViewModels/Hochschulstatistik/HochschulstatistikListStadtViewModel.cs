namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;

/// <summary>A town where the entrance qualification can have been gained.</summary>
public class HochschulstatistikListStadtViewModel : HochschulstatistikListBaseViewModel
{
}
