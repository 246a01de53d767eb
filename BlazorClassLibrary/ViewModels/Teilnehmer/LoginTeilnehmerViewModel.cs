using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.Teilnehmer;

/// <summary>The model of the campus's own Telerik login form.</summary>
public class LoginTeilnehmerViewModel : LoginViewModel
{
}
