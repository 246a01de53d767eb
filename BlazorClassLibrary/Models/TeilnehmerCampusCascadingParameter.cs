using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Settings;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Models;

/// <summary>
/// One instance per circuit, cascaded from the root: the learner, the settings, the notices and
/// the next dates that the layout loads and every page reads.
/// </summary>
public class TeilnehmerCampusCascadingParameter
{
    public CampusTeilnehmerViewModel? CampusTeilnehmer { get; set; }
    public A1SettingsCollection? A1Settings { get; set; }
    public List<NotificationItemViewModel> Notifications { get; set; } = new();
    public List<CampusStartseiteInfosNextTermineViewModel> NextTermine { get; set; } = new();
}
