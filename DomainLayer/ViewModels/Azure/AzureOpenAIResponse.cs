namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;

/// <summary>The AI assistant's answer; <c>[docN]</c> in the content marks where citation N is used.</summary>
public class AzureOpenAIResponse
{
    public string? Intend { get; set; }
    public string? Content { get; set; }
    public List<AzureChatCitationViewModel> Citations { get; set; } = new();
}
