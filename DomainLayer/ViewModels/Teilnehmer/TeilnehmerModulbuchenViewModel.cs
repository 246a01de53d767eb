namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>The learner's booking of a module of his course of study.</summary>
public class TeilnehmerModulbuchenViewModel
{
    public Guid? TemplateStudiengangModulId { get; set; }
    public int Studid { get; set; }
    public string? KursKey { get; set; }
    /// <summary>Sends the learner a confirmation mail.</summary>
    public bool AutoMail { get; set; }
    public int ModulTyp { get; set; }
    public DateTime? StartDatum { get; set; }
}
