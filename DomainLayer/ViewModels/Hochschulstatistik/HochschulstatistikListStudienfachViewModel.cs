namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;

/// <summary>A subject of study.</summary>
public class HochschulstatistikListStudienfachViewModel : HochschulstatistikListBaseViewModel
{
}
