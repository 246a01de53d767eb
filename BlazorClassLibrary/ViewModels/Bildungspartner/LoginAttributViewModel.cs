using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.Bildungspartner;

/// <summary>The login form's model.</summary>
public class LoginAttributViewModel : LoginViewModel
{
}
