// Stand-in for the institute's web API server(s): the learner's certificates and final documents
// (area "teilnehmer"), PDFs made from his data; the document service's certificates are in DmsApi.
using System.Globalization;
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    private static readonly CultureInfo En = CultureInfo.GetCultureInfo("en-GB");

    /// <summary>The university course's transcript (German or English); another course: 404.</summary>
    public static IResult GetLeistungsuebersichtBytes(Call call)
    {
        var kurs = call.Kurs();
        if ((bool?)kurs["IsHochschule"] != true) throw new ApiException(HttpStatusCode.NotFound);
        var english = (bool?)call["english"] == true;
        var c = english ? En : De;
        return PdfAntwort(
            english ? "Transcript of Records" : "Leistungsübersicht",
            "",
            $"Name: {Name(call.Learner!)}",
            $"{(english ? "Student ID" : "Matrikelnummer")}: {call.Studid}",
            $"{(english ? "Programme" : "Studiengang")}: {kurs["Studiengang"]}",
            $"{(english ? "Start of studies" : "Studienbeginn")}: {Datum(kurs["BetreungszeitraumStart"], c)}",
            "",
            $"{(english ? "Issued on" : "Ausgestellt am")} {DateTime.Today.ToString("d", c)}");
    }

    /// <summary>
    /// The certificate of enrolment for a semester (1 April: summer, 1 October: winter) of the
    /// learner's university course that lies in his support period; else 403, 404 or 400.
    /// </summary>
    public static IResult GetImmatrikulationbescheinigungBytes(Call call)
    {
        var model = call["model"] ?? throw new ApiException(HttpStatusCode.BadRequest);
        Eigene(call, (int?)model["studid"]);
        var kurs = call.Kurs((string?)model["kurskey"]);
        if ((bool?)kurs["IsHochschule"] != true) throw new ApiException(HttpStatusCode.NotFound);
        var semester = (DateTime?)model["semester"] ?? throw new ApiException(HttpStatusCode.BadRequest);
        var start = (DateTime?)kurs["BetreungszeitraumStart"];
        var ende = (DateTime?)kurs["BetreungszeitraumEnde"];
        if (semester.Day != 1 || semester.Month is not (4 or 10) || semester.AddMonths(6) <= start || semester >= ende) throw new ApiException(HttpStatusCode.BadRequest);
        var english = (bool?)model["isEnglisch"] == true;
        var c = english ? En : De;
        var name = semester.Month == 4
            ? (english ? $"summer semester {semester.Year}" : $"Sommersemester {semester.Year}")
            : (english ? $"winter semester {semester.Year}/{semester.Year + 1}" : $"Wintersemester {semester.Year}/{semester.Year + 1}");
        return PdfAntwort(
            english ? "Certificate of Enrolment" : "Immatrikulationsbescheinigung",
            "",
            english ? $"{Name(call.Learner!)}, student ID {call.Studid}," : $"{Name(call.Learner!)}, Matrikelnummer {call.Studid},",
            english ? $"is enrolled in the programme {kurs["Studiengang"]}" : $"ist im Studiengang {kurs["Studiengang"]}",
            english ? $"for the {name} ({semester.ToString("d", c)} - {semester.AddMonths(6).AddDays(-1).ToString("d", c)})." : $"für das {name} ({semester.ToString("d", c)} - {semester.AddMonths(6).AddDays(-1).ToString("d", c)}) eingeschrieben.",
            "",
            $"{(english ? "Issued on" : "Ausgestellt am")} {DateTime.Today.ToString("d", c)}");
    }

    /// <summary>The learner's student ID card for the course, valid to the end of his support period.</summary>
    public static IResult GetStudierendenAusweisBytes(Call call)
    {
        var model = call["model"] ?? throw new ApiException(HttpStatusCode.BadRequest);
        Eigene(call, (int?)model["studid"]);
        var kurs = call.Kurs((string?)model["kurskey"]);
        return PdfAntwort(
            (bool?)kurs["IsHochschule"] == true ? "Studierendenausweis" : "Studienausweis",
            "",
            Name(call.Learner!),
            $"Matrikelnummer: {call.Studid}",
            $"{kurs["Studiengang"]} ({kurs["KursKey"]})",
            $"Gültig bis: {Datum(kurs["BetreungszeitraumEnde"], De)}");
    }

    /// <summary>The final documents of the learner's course ("Abschlussdokumente"), newest first.</summary>
    public static JsonArray GetAbschlussdokumente(Call call) =>
        new(call.Mine("Abschlussdokumente").OrderByDescending(d => (DateTime?)d["Druckdatum"]).Select(d => (JsonNode)new JsonObject(Data.NodeOptions)
        {
            ["StudentKursAbschlussDokumenteId"] = d["StudentKursAbschlussDokumenteId"]?.DeepClone(),
            ["Name"] = d["Name"]?.DeepClone(),
            ["Druckdatum"] = d["Druckdatum"]?.DeepClone()
        }).ToArray());

    /// <summary>A final document of the learner's course with its PDF; another: 404.</summary>
    public static JsonObject GetAbschlussdokument(Call call)
    {
        var dokument = call.Mine("Abschlussdokumente").FirstOrDefault(d => (int?)d["StudentKursAbschlussDokumenteId"] == (int?)call["abschlussdokumentId"])
            ?? throw new ApiException(HttpStatusCode.NotFound);
        var kurs = call.Kurs();
        var pdf = Pdf.Text((string?)dokument["Name"] ?? "", "", Name(call.Learner!), $"Matrikelnummer {call.Studid}", $"{kurs["Studiengang"]}", "", (string?)dokument["Text"] ?? "", "", $"Ausgestellt am {Datum(dokument["Druckdatum"], De)}");
        return new JsonObject(Data.NodeOptions)
        {
            ["DokumentId"] = dokument["StudentKursAbschlussDokumenteId"]?.DeepClone(),
            ["Titel"] = dokument["Name"]?.DeepClone(),
            ["Dateiname"] = dokument["Dateiname"]?.DeepClone(),
            ["PdfBytes"] = Convert.ToBase64String(pdf)
        };
    }

    /// <summary>A file answer: the one-page PDF of the lines.</summary>
    internal static IResult PdfAntwort(params string[] zeilen) => Results.File(Pdf.Text(zeilen), "application/pdf");
}
