/*
 * Adds to the list row what one module's page needs: name with code, description, type id, booking
 * window flag, final exam event, lecturers and the counts of its parts.
 */
namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

/// <summary>One module of the learner with its description and the counts of its parts (the module page's tabs).</summary>
public class TeilnehmerModulDetailsViewModel : TeilnehmerModulBaseViewModel
{
    public string? ModulNameMitCode { get; set; }
    public string? Beschreibung { get; set; }
    public int? ModulTypId { get; set; }
    public bool IsInBuchungszeitraum { get; set; }
    public bool HasModulAbschlusspruefung { get; set; }
    public int? ModulAbschlusspruefungSeminarId { get; set; }
    /// <summary>
    /// Has no initialiser, unlike the lists elsewhere, so it stays null until set.
    /// CountModulDozenten is set on its own.
    /// </summary>
    public List<DozentViewModel>? ModulDozenten { get; set; }
    /// <summary>
    /// Every count is an int?, so a missing count can be told apart from zero.
    /// </summary>
    public int? CountLehreinheiten { get; set; }
    public int? CountPodcasts { get; set; }
    public int? CountOnlineVorlesungen { get; set; }
    public int? CountWebbbasedTrainings { get; set; }
    public int? CountWebbcasts { get; set; }
    public int? CountModulVeranstaltungen { get; set; }
    public int? CountModulveranstaltungenBuchbar { get; set; }
    public int? CountArbeitsunterlagen { get; set; }
    public int? CountDozentenDokumente { get; set; }
    public int? CountLeistungen { get; set; }
    public int? CountModulDozenten { get; set; }
    public int? CountWissenchecks { get; set; }
}
