namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;

/// <summary>An applicant's student file (Akte) for one course of study, with its prerequisites by kind.</summary>
public class AktenInfo
{
    public int StudentAkteId { get; set; }
    /// <summary>The course of study applied for.</summary>
    public string? Name { get; set; }
    public int? ZulassungswegId { get; set; }
    /// <summary>Whether the applicant was enrolled at another university before; null until answered.</summary>
    public bool? ImmatrikulationAndereHS { get; set; }
    public List<VoraussetzungInfo> AllgemeinePflichtInfos { get; set; } = new();
    /// <summary>Documents of the training company (contracts), provided and signed, not uploaded by the applicant.</summary>
    public List<VoraussetzungInfo> InternePflichtInfos { get; set; } = new();
    public List<VoraussetzungInfo> OptionaleDokumente { get; set; } = new();
    /// <summary>The tab the file view opens on (3: contracts); set by the campus, not sent.</summary>
    public int? OpenTabId { get; set; }
}
