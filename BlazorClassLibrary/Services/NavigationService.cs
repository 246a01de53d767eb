namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

/// <summary>Registered for the campus's navigation; the campus calls none of its members yet.</summary>
public class NavigationService
{
}
