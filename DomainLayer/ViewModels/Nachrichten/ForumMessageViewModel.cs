using System.ComponentModel.DataAnnotations;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;

/// <summary>A message written in the message editor, sent by the learner (STUDID, KURSKEY) to the recipients.</summary>
public class ForumMessageViewModel
{
    public int STUDID { get; set; }
    public string? KURSKEY { get; set; }
    public List<ForumUserViewModel> Empfaenger { get; set; } = new();
    [Required(ErrorMessage = "Bitte gib einen Betreff an.")]
    public string? MailSubject { get; set; }
    [Required(ErrorMessage = "Bitte gib einen Text ein.")]
    public string? MailBody { get; set; }
    /// <summary>The name under which the upload stored the attachment.</summary>
    public string? FileName { get; set; }
}
