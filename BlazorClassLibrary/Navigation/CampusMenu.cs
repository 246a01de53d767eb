/*
 * Builds the main menu's entries, in display order, from the learner's flags, the platform and
 * three show switches.
 */
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation;

/// <summary>The entries of the campus's main menu, shared by the top menu and the drawer.</summary>
public static class CampusMenu
{
    public record Eintrag(string Href, string Text, string Icon);

    public static List<Eintrag> Eintraege(FontAwesomeIconClasses icons, string? plattform, CampusTeilnehmerViewModel? teilnehmer, bool showSpecials, bool showQuiz, bool showAnmeldecenter)
    {
        var eintraege = new List<Eintrag>();
        // A null learner counts as not Anmeldecenter-only, so the main entries show until the
        // learner is loaded.
        if (teilnehmer?.IsAnmeldecenterOnly != true)
        {
            eintraege.Add(new("/module", "Module", icons.Module));
            eintraege.Add(new("/leistungen", "Leistungen", icons.Leistungen));
            eintraege.Add(new("/termine", "Termine", icons.Termine));
            eintraege.Add(new("/studienverlauf", "Studienverlauf", icons.Studienverlauf));
            if (showQuiz) eintraege.Add(new("/ueben", "Üben", icons.Ueben));
            eintraege.Add(new("/community", "Community", icons.Users));
            if (showSpecials) eintraege.Add(new("/specials", "Specials", icons.News));
        }
        // The switch or open files each add this entry. For example, an Anmeldecenter-only learner
        // with neither gets only Profil and Support, plus Hilfe on IST.
        if (showAnmeldecenter || teilnehmer?.HasOffeneAkten == true) eintraege.Add(new("/anmeldecenter", "Anmeldecenter", icons.StudentAkteAnmeldecenter));
        eintraege.Add(new("/profil", "Profil", icons.User));
        // This is an ordinal, case-sensitive match, so "ist" gets no Hilfe entry.
        if (plattform == "IST") eintraege.Add(new("/hilfe", "Hilfe", icons.Information));
        eintraege.Add(new("/support", "Support", icons.EMail));
        return eintraege;
    }
}
