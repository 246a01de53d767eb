// Stand-in for the institute's web API server(s): the document service's task sheets
// (Aufgabenstellung) of the records to hand in (area "dms").
using System.Net;

namespace A1WebApi.Areas;

public static partial class DmsApi
{
    /// <summary>The task sheet of one of the learner's module records.</summary>
    public static IResult GetAufgabenstellungModulLeistung(Call call) => Aufgabenstellung(call, "ModulLzDetailId", (int?)call["modulLzDetailId"]);

    /// <summary>The task sheet of one of the learner's course records.</summary>
    public static IResult GetAufgabenstellungStudiengangLeistung(Call call) => Aufgabenstellung(call, "StudiumLzId", (int?)call["studiumLzId"]);

    private static IResult Aufgabenstellung(Call call, string idField, int? id)
    {
        var seine = call.Data.Items("Leistungen").Any(l => (int?)l["Studid"] == call.Studid && (int?)l[idField] == id);
        var blatt = call.Data.Items("Aufgabenstellungen").FirstOrDefault(a => (int?)a[idField] == id);
        if (!seine || blatt is null) throw new ApiException(HttpStatusCode.NotFound);
        return Results.Bytes(Convert.FromBase64String((string)blatt["Inhalt"]!), "application/vnd.openxmlformats-officedocument.wordprocessingml.document");
    }
}
