using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;

/// <summary>The forgotten-password form's model.</summary>
public class PasswortVergessenAttributViewModel : PasswortVergessenViewModel
{
}
