namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;

/// <summary>One prerequisite of a student file with its state; the status shown follows from that state.</summary>
public class VoraussetzungInfo
{
    public int? StudentVoraussetzungId { get; set; }
    public string? Name { get; set; }
    /// <summary>HTML.</summary>
    public string? Info { get; set; }
    public int Ranking { get; set; }
    /// <summary>Checked and accepted by the institute.</summary>
    public bool Checked { get; set; }
    /// <summary>The applicant provides it by upload.</summary>
    public bool Upload { get; set; }
    /// <summary>A document of the training company (a contract), not uploaded by the applicant.</summary>
    public bool UploadIntern { get; set; }
    public bool DokumentVorhanden { get; set; }
    public bool NeedBildungspartnerUnterschrift { get; set; }
    public bool NeedTeilnehmerUnterschrift { get; set; }
    /// <summary>The contract document to sign, where there is one.</summary>
    public int? StudentVoraussetzungenUploadId { get; set; }

    public string IconTitle => Checked ? "Geprüft" : DokumentVorhanden ? "In Prüfung" : Upload ? "Hochladen" : "Liegt noch nicht vor";
    public string Icon => Checked ? "fa-solid fa-circle-check" : DokumentVorhanden ? "fa-solid fa-hourglass-half" : "fa-solid fa-circle-exclamation";
    public string IconClass => Checked ? "text-success" : DokumentVorhanden ? "text-info" : "text-warning";
    public string RowClass => Checked ? "table-success" : "";
}
