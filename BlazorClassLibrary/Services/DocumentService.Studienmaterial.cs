using lorvirex.AcademyOne.DomainLayer.Core.Services;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using Microsoft.JSInterop;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

public partial class DocumentService
{
    /// <summary>The browser plays and downloads through the page itself, so these are never raised.</summary>
    public event EventHandler<VideoProgressChangedEventArgs>? VideoProgressChanged { add { } remove { } }

    public event EventHandler<MaterialDownloadedEventArgs>? MaterialDownloaded { add { } remove { } }

    /// <summary>The browser's own player: the video in a new tab.</summary>
    public async Task ShowVideoExtern(ModulDokumenteViewModel video, bool showOnline) =>
        await js.InvokeVoidAsync("open", video.VirtualFilePathMP4, "_blank");

    public async Task DownloadVideoExtern(ModulDokumenteViewModel video) =>
        await js.InvokeVoidAsync("open", video.VirtualFilePathMP4, "_blank");

    public Task LoadStudienmaterialExtern(TeilnehmerStudienmaterialViewModel material) =>
        LoadDokumentExtern(new DokumenteViewModel { Titel = material.Titel, Dateiname = material.Dateiname, PdfBytes = material.PdfBytes });
}
