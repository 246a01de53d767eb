namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Azure;

/// <summary>A question to the course's AI assistant, answered from the course's search index.</summary>
public class AzureOpenAIRequest
{
    public string? Prompt { get; set; }
    public string? SearchIndexName { get; set; }
}
