// Stand-in for the institute's web API server(s): the university statistics (area "teilnehmer"):
// its selection lists, the learner's answers per course, and finishing them.
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>
    /// The learner's stored answers for the course, or an empty record; it is unlocked where the
    /// course uses the university statistics.
    /// </summary>
    public static JsonObject GetHochschulstatistik(Call call)
    {
        var kurs = call.Kurs();
        var statistik = call.Mine("Hochschulstatistiken").FirstOrDefault()?.DeepClone() as JsonObject
            ?? new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = kurs["KursKey"]?.DeepClone() };
        statistik["HochschulstatistikFreigeschaltet"] = (bool?)kurs["UseHochschulstatistik"] == true;
        return statistik;
    }

    public static JsonNode? GetHochschulstatistikEinschreibung(Call call) => Liste(call, "Einschreibung");
    public static JsonNode? GetHochschulstatistikHochschulberechtigung(Call call) => Liste(call, "Hochschulberechtigung");
    public static JsonNode? GetHochschulstatistikStaedte(Call call) => Liste(call, "Staedte");
    public static JsonNode? GetHochschulstatistikLaender(Call call) => Liste(call, "Laender");
    public static JsonNode? GetHochschulstatistikHochschulen(Call call) => Liste(call, "Hochschulen");
    public static JsonNode? GetHochschulstatistikAngestrebterAbschluss(Call call) => Liste(call, "AngestrebterAbschluss");
    public static JsonNode? GetHochschulstatistikSemester(Call call) => Liste(call, "Semester");
    public static JsonNode? GetHochschulstatistikUnterbrechungsarten(Call call) => Liste(call, "Unterbrechungsarten");
    public static JsonNode? GetHochschulstatistikNoten(Call call) => Liste(call, "Noten");
    public static JsonNode? GetHochschulstatistikErgebnis(Call call) => Liste(call, "Ergebnis");
    public static JsonNode? GetHochschulstatistikStudienfaecher(Call call) => Liste(call, "Studienfaecher");

    /// <summary>
    /// Stores the answers of the learner's course and takes the course's statistics notice away;
    /// a course without the university statistics, or another learner's record, is refused.
    /// </summary>
    public static bool HochschulstatistikAbschliessen(Call call)
    {
        var antworten = call["hochschulstatistik"] as JsonObject ?? throw new ApiException(HttpStatusCode.BadRequest);
        Eigene(call, (int?)antworten["studid"]);
        var kurs = call.Kurs((string?)antworten["kurskey"]);
        if ((bool?)kurs["UseHochschulstatistik"] != true) return false;

        var liste = call.Data.List("Hochschulstatistiken");
        foreach (var alt in liste.OfType<JsonObject>().Where(h => (int?)h["Studid"] == call.Studid && (string?)h["KursKey"] == (string?)kurs["KursKey"]).ToList())
        {
            liste.Remove(alt);
        }

        var statistik = new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = kurs["KursKey"]?.DeepClone() };
        foreach (var (name, wert) in antworten)
        {
            if (name is not ("studid" or "kurskey" or "hochschulstatistikFreigeschaltet"))
            {
                statistik[char.ToUpperInvariant(name[0]) + name[1..]] = wert?.DeepClone();
            }
        }
        statistik["Abgeschlossen"] = DateTime.Now;
        liste.Add(statistik);

        foreach (var hinweis in call.Data.Items("Notifications").Where(n => (int?)n["Studid"] == call.Studid && (string?)n["KursKey"] == (string?)kurs["KursKey"]))
        {
            hinweis["ShowHochschulstatistik"] = false;
            hinweis["ShowHochschulstatistikPopUp"] = false;
        }
        return true;
    }

    /// <summary>A selection list of the university statistics, by its name in "HochschulstatistikListen".</summary>
    private static JsonNode Liste(Call call, string name) =>
        call.Data.Root["HochschulstatistikListen"]?[name]?.DeepClone() ?? new JsonArray();
}
