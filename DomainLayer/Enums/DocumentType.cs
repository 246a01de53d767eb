namespace lorvirex.AcademyOne.DomainLayer.Core.Enums;

/// <summary>The kind of a study material's file; the values are those of the document pools (<c>DokumentPoolTypen</c>).</summary>
public enum DocumentType
{
    PDF = 1,
    Video = 10,
    Web = 11,
    Podcast = 17
}
