namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>A signature a contract needs: of the training company (Bildungspartner) or of the trainee (Auszubildender).</summary>
public class VertragsUnterschriftViewModel
{
    public bool IsBildungspartner { get; set; }
    public bool IsAuszubildener { get; set; }
    public bool IsSignComplete { get; set; }
}
