namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;

/// <summary>A passage of a course document that an AI answer quotes.</summary>
public class AzureChatCitationViewModel
{
    public string? Title { get; set; }
    public string? Content { get; set; }
    public string? Filepath { get; set; }
    public string? Url { get; set; }
    public bool UsedInResponse { get; set; }
}
