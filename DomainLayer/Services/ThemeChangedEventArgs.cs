namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

/// <summary>The theme the environment switched to: dark or light.</summary>
public class ThemeChangedEventArgs : EventArgs
{
    public bool IsDark { get; set; }
}
