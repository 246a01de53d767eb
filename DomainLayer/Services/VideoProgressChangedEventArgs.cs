namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

/// <summary>The video (a <c>ModulDokumenteViewModel</c>) whose position moved on.</summary>
public class VideoProgressChangedEventArgs : EventArgs
{
    public object? Item { get; set; }
}
