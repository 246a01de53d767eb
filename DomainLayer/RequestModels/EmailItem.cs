using System.ComponentModel.DataAnnotations;

namespace lorvirex.AcademyOne.DomainLayer.Core.RequestModels;

/// <summary>A mail the learner writes to the institute, e.g. a support request; the body is HTML.</summary>
public class EmailItem
{
    [Required(ErrorMessage = "Bitte gib einen Betreff an.")]
    public string? MailSubject { get; set; }

    [Required(ErrorMessage = "Bitte beschreibe Dein Anliegen.")]
    public string? MailBody { get; set; }
}
