using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

public partial interface IDocumentService
{
    /// <summary>Raised where the environment plays a video itself and the position moves on.</summary>
    event EventHandler<VideoProgressChangedEventArgs> VideoProgressChanged;

    /// <summary>Raised where the environment downloads a material itself and it has arrived.</summary>
    event EventHandler<MaterialDownloadedEventArgs> MaterialDownloaded;

    /// <summary>Plays the video in the environment's own player.</summary>
    Task ShowVideoExtern(ModulDokumenteViewModel video, bool showOnline);

    Task DownloadVideoExtern(ModulDokumenteViewModel video);

    /// <summary>Hands the study material's file (its <c>PdfBytes</c>) to the environment to show.</summary>
    Task LoadStudienmaterialExtern(TeilnehmerStudienmaterialViewModel material);
}
