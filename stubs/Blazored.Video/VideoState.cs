// Stand-in for Blazored.Video (not served by a registry here), written from how the campus uses it.
namespace Blazored.Video.Support;

/// <summary>The playback state a video reports, e.g. on a time update.</summary>
public class VideoState
{
    /// <summary>Playback position in seconds.</summary>
    public double CurrentTime { get; set; }
}
