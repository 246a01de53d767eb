/*
 * Roles of a learner. The values are implicit, Teilnehmer = 0 to Leads = 14, so inserting one
 * renumbers every later role.
 */
namespace lorvirex.AcademyOne.DomainLayer.Core.Enums;

/// <summary>The learner's role in a course.</summary>
public enum CampusRolle
{
    Teilnehmer,
    Student,
    Dozent,
    Alumni,
    Gasthoerer,
    Hörer,
    Anmeldung,
    Tn,
    Admin,
    HochschuleDozent,
    InstitutionDozent,
    Verwaltungspartner,
    TeilnehmerGast,
    Bewerber,
    Leads
}
