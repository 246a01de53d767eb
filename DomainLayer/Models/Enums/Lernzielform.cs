namespace lorvirex.AcademyOne.Models.Core.Enums;

/// <summary>
/// The form of a record (Lernziel), by its LernzielformId; the upper-case names are the forms in
/// which a learner hands in or requests it.
/// </summary>
public enum Lernzielform
{
    Klausur = 1,
    HomeWork = 2,
    Hausarbeit = 3,
    Einsendeaufgabe = 4,
    Fallstudie = 5,
    Projektarbeit = 6,
    ProjektArbeit = Projektarbeit,
    Webtest = 7,
    Webpruefung = 8,
    WebPruefung = Webpruefung,
    Lehrprobe = 9,
    Unterrichtsentwurf = 10,
    Praesentation = 11,
    Seminararbeit = 12,
    Lizenz = 13,
    Zertifikat = 14,
    Praxisphase = 15,
    MuendlichPruefung = 16,
    Ausbildungsnachweis = 17,
    MockupKlausur = 18,
    Abschlussarbeit = 19,
    Fachvortrag = 20,
    Herausforderung = 21,
    Bericht = 22,
    Prasenzveranstaltung = 23,
    Seminar = 24,
    Gehirntraining = 25,
    Veranstaltung = 26,
    Projektstudieneinheit = 27,
    Praxisteil = 28,
    Ort = 29,
    Video = 30,
    HAUSARBEIT = 101,
    ABGABE_ONLINECAMPUS = 102,
    FALLSTUDIE = 103,
    PROJEKTARBEIT = 104,
    UNTERRICHTSENTWURF = 105,
    LIZENZANFORDERUNG = 106,
    ZERTIFIKATSANFORDERUNG = 107,
    PRAXISPHASENBERICHT_TESTATHEFT = 108,
    ABSCHLUSSARBEIT = 109,
    NACHWEIS_UEBER_DURCHGEFUEHRTE_PRAXISPHASEN = 110,
    UEBUNGSKLAUSUR = 111
}
