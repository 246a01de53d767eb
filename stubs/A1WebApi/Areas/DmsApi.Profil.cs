// Stand-in for the document management service (area "dms"): the learner's certificate of
// participation and his tax-office certificate, PDFs made from his data, addressed to one of his
// addresses.
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class DmsApi
{
    /// <summary>
    /// That the learner takes part in the course in his support period; with his record
    /// (showLeistung), the final documents he has received for it.
    /// </summary>
    public static IResult GetTeilnahmebescheininung(Call call)
    {
        var (kurs, adresse) = Anfrage(call);
        var zeilen = Anschrift(adresse).Concat([
            "",
            "Teilnahmebescheinigung",
            "",
            $"{TeilnehmerApi.Name(call.Learner!)}, Matrikelnummer {call.Studid}, nimmt am Lehrgang",
            $"{kurs["Studiengang"]} ({kurs["KursKey"]}) teil.",
            $"Betreuungszeitraum: {TeilnehmerApi.Datum(kurs["BetreungszeitraumStart"], TeilnehmerApi.De)} - {TeilnehmerApi.Datum(kurs["BetreungszeitraumEnde"], TeilnehmerApi.De)}"]).ToList();
        if ((bool?)call["showLeistung"] == true)
        {
            zeilen.AddRange(["", "Leistungsnachweis:"]);
            zeilen.AddRange(call.Mine("Abschlussdokumente").OrderBy(d => (DateTime?)d["Druckdatum"]).Select(d => $"{TeilnehmerApi.Datum(d["Druckdatum"], TeilnehmerApi.De)}  {d["Name"]}").DefaultIfEmpty("Noch keine Leistungen."));
        }
        zeilen.AddRange(["", $"Ausgestellt am {DateTime.Today.ToString("d", TeilnehmerApi.De)}"]);
        return TeilnehmerApi.PdfAntwort(zeilen.ToArray());
    }

    /// <summary>
    /// What the course's contract partner paid for it in a year (else 403); a year without
    /// payments has no certificate (204).
    /// </summary>
    public static IResult? GetFinanzamtsbescheininung(Call call)
    {
        var (kurs, adresse) = Anfrage(call);
        if ((bool?)kurs["IsVertragspartner"] != true) throw new ApiException(HttpStatusCode.Forbidden);
        var jahr = (int?)call["jahr"];
        var zahlungen = call.Mine("Zahlungen").Where(z => ((DateTime?)z["Eingang"])?.Year == jahr && (decimal?)z["Betrag"] > 0).OrderBy(z => (DateTime?)z["Eingang"]).ToList();
        if (zahlungen.Count == 0) return null;
        return TeilnehmerApi.PdfAntwort(Anschrift(adresse).Concat([
            "",
            "Bescheinigung zur Vorlage beim Finanzamt",
            "",
            $"{TeilnehmerApi.Name(call.Learner!)}, Matrikelnummer {call.Studid}, hat im Jahr {jahr} für den Lehrgang",
            $"{kurs["Studiengang"]} ({kurs["KursKey"]}) folgende Zahlungen geleistet:",
            ""]).Concat(zahlungen.Select(z => $"{TeilnehmerApi.Datum(z["Eingang"], TeilnehmerApi.De)}  {z["Gebuehrart"]}  {((decimal?)z["Betrag"])?.ToString("N2", TeilnehmerApi.De)} EUR")).Concat([
            $"Summe: {zahlungen.Sum(z => (decimal?)z["Betrag"] ?? 0).ToString("N2", TeilnehmerApi.De)} EUR",
            "",
            $"Ausgestellt am {DateTime.Today.ToString("d", TeilnehmerApi.De)}"]).ToArray());
    }

    /// <summary>The learner's course and the address the certificate goes to; another learner: 403, an address not his: 404.</summary>
    private static (JsonObject Kurs, JsonObject Adresse) Anfrage(Call call)
    {
        TeilnehmerApi.Eigene(call, (int?)call["studid"]);
        var kurs = call.Kurs();
        var adresse = TeilnehmerApi.Adressen(call).FirstOrDefault(a => (int?)a["AID"] == (int?)call["aid"])
            ?? throw new ApiException(HttpStatusCode.NotFound);
        return (kurs, adresse);
    }

    private static string[] Anschrift(JsonObject adresse) =>
        new[] { (string?)adresse["Firma"], $"{adresse["Vorname"]} {adresse["Nachname"]}", (string?)adresse["Strasse"], $"{adresse["PLZ"]} {adresse["Ort"]}", (string?)adresse["Land"] }
            .Where(z => !string.IsNullOrWhiteSpace(z)).Select(z => z!).ToArray();
}
