/*
 * Holds one learner's answers to a course's university statistics form, checked through data
 * annotations. Each Required answer is a nullable int, so a field left unanswered stays null and
 * fails validation with its German message; the unmarked ones may stay null.
 */
using System.ComponentModel.DataAnnotations;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Hochschulstatistik;

/// <summary>The learner's answers to the university statistics of a course; each answer is the Id of an entry of its list.</summary>
public class HochschulstatistikTeilnehmerViewModel
{
    public int STUDID { get; set; }
    public string? KURSKEY { get; set; }
    public bool HochschulstatistikFreigeschaltet { get; set; }

    /// <summary>
    /// Required on an int? rejects only null, so any chosen Id passes, even 0.
    /// </summary>
    [Required(ErrorMessage = "Bitte wähle die Art der Einschreibung.")]
    public int? EinschreibungsartId { get; set; }

    [Required(ErrorMessage = "Bitte wähle den angestrebten Abschluss.")]
    public int? AbschlussId { get; set; }

    [Required(ErrorMessage = "Bitte wähle das Studienfach.")]
    public int? StudienfachId { get; set; }

    [Required(ErrorMessage = "Bitte wähle die Art der Hochschulzugangsberechtigung.")]
    public int? ZugangsberechtigungId { get; set; }

    /// <summary>
    /// A year typed in, not the Id of a list entry, and Required does not check its range.
    /// </summary>
    [Required(ErrorMessage = "Bitte gib das Jahr der Hochschulzugangsberechtigung an.")]
    public int? ZugangsberechtigungJahr { get; set; }

    [Required(ErrorMessage = "Bitte wähle das Land der Hochschulzugangsberechtigung.")]
    public int? ZugangsberechtigungLandId { get; set; }

    /// <summary>
    /// No Required attribute, so the town may stay unset while the country above must be chosen.
    /// </summary>
    public int? ZugangsberechtigungStadtId { get; set; }

    [Required(ErrorMessage = "Bitte wähle das Semester der ersten Einschreibung.")]
    public int? ErsteinschreibungSemesterId { get; set; }

    [Required(ErrorMessage = "Bitte wähle die Hochschule der ersten Einschreibung.")]
    public int? ErsteinschreibungHochschuleId { get; set; }

    public int? UnterbrechungsartId { get; set; }
    public int? UnterbrechungSemester { get; set; }
    public int? LetztePruefungErgebnisId { get; set; }
    public int? LetztePruefungNoteId { get; set; }
}
