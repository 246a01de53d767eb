namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Nachrichten;

/// <summary>
/// A personal message the learner received or sent; the learner's own forum id
/// (<see cref="TeilnehmerForumId"/>) tells which of the two it is.
/// </summary>
public class ForumPersonalMessageViewModel
{
    public int MessageId { get; set; }
    public int FromUserId { get; set; }
    public int ToUserId { get; set; }
    public int TeilnehmerForumId { get; set; }
    public string? FromUser { get; set; }
    public DateTime DatumVon { get; set; }
    public string? Betreff { get; set; }
    public string Nachricht { get; set; } = "";
    public bool IsNew { get; set; }
}
