namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;

/// <summary>A possible recipient of a message: a learner in a course (STUDID, KURSKEY) or a member of staff (BetreuerID).</summary>
public class ForumUserViewModel
{
    public int? STUDID { get; set; }
    public string? KURSKEY { get; set; }
    public int? BetreuerID { get; set; }
    public string? Vorname { get; set; }
    public string? Nachname { get; set; }
    public string Name => $"{Vorname} {Nachname}".Trim();
    /// <summary>Running number the message editor gives each entry of its list.</summary>
    public int? LfdNr { get; set; }
}
