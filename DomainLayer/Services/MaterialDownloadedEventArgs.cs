namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

/// <summary>The material (a <c>ModulDokumenteViewModel</c>) that has been downloaded.</summary>
public class MaterialDownloadedEventArgs : EventArgs
{
    public object? Item { get; set; }
}
