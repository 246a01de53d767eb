// Stand-in for the institute's web API server(s): the learner's profile, joining the alumni
// campus, extending the support period, password and addresses (area "teilnehmer").
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>The learner's profile ("Profile"); one not saved yet has nothing published.</summary>
    public static JsonObject GetTeilnehmerProfil(Call call) =>
        call.Data.Items("Profile").FirstOrDefault(p => (int?)p["Studid"] == call.Studid)
        ?? new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["PublishEmail"] = false, ["PublishTelefon"] = false, ["PublishAdresse"] = false };

    public static JsonObject SaveTeilnehmerProfil(Call call) => SaveProfil(call);

    /// <summary>Saves the profile and makes the learner an alumnus in each course he has finished (status "m" or "o").</summary>
    public static JsonObject JoinAlumniCampus(Call call)
    {
        var profil = SaveProfil(call);
        foreach (var kurs in call.Kurse.Where(k => (string?)k["StatusId"] is "m" or "o"))
        {
            kurs["IsAlumni"] = true;
            kurs["Rolle"] = 3;
        }
        return profil;
    }

    /// <summary>
    /// Keeps the profile's fields; an image path of null keeps the picture, an empty one removes
    /// it, any other must be a picture uploaded to api/upload/profilbild/save (else 400). The
    /// learner's community entries show what the profile publishes.
    /// </summary>
    private static JsonObject SaveProfil(Call call)
    {
        var neu = call["profil"] as JsonObject ?? throw new ApiException(HttpStatusCode.BadRequest);
        var profil = call.Data.Items("Profile").FirstOrDefault(p => (int?)p["Studid"] == call.Studid);
        if (profil is null)
        {
            profil = new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid };
            call.Data.List("Profile").Add(profil);
        }
        foreach (var feld in new[] { "Profilbeschreibung", "CommunityFunktionen", "PublishEmail", "PublishTelefon", "PublishAdresse", "AlumniVisibleOnly" })
        {
            profil[feld] = neu[feld]?.DeepClone();
        }
        var bild = (string?)neu["imagePath"];
        if (bild == "")
        {
            profil.Remove("ImagePath");
        }
        else if (bild is not null)
        {
            if (!Uploads.IsProfilbild(call.Data, bild)) throw new ApiException(HttpStatusCode.BadRequest);
            profil["ImagePath"] = bild;
        }
        foreach (var eintrag in call.Data.Items("Community").Where(c => (int?)c["Studid"] == call.Studid))
        {
            foreach (var feld in new[] { "Profilbeschreibung", "PublishEmail", "PublishTelefon", "PublishAdresse" })
            {
                eintrag[feld] = profil[feld]?.DeepClone();
            }
            eintrag["Bild"] = profil["ImagePath"]?.DeepClone();
        }
        return profil;
    }

    /// <summary>The course's support period and its extension options ("Betreuungszeitoptionen": months → price).</summary>
    public static JsonObject GetBetreuungszeitBuchenViewModel(Call call)
    {
        var kurs = call.Kurs();
        return new JsonObject(Data.NodeOptions)
        {
            ["Studid"] = call.Studid,
            ["KursKey"] = kurs["KursKey"]?.DeepClone(),
            ["IsAlumni"] = (bool?)kurs["IsAlumni"] == true,
            ["BetreuungszeitStart"] = kurs["BetreungszeitraumStart"]?.DeepClone() ?? DateTime.MinValue,
            ["BetreuungszeitEnde"] = kurs["BetreungszeitraumEnde"]?.DeepClone() ?? DateTime.MinValue,
            ["VerlaengerungsOptionen"] = new JsonArray(Optionen(call, kurs)
                .Select(o => (JsonNode)new JsonObject(Data.NodeOptions) { ["Key"] = o["Monate"]?.DeepClone(), ["Value"] = o["Preis"]?.DeepClone() }).ToArray())
        };
    }

    /// <summary>
    /// Books an option of the course for its contract partner who accepted both terms (else 403 or
    /// 400): the period ends that many months later (an alumnus's from today) and the price is
    /// charged as an open payment due in 14 days.
    /// </summary>
    public static object? BetreuungszeitVerlaengern(Call call)
    {
        var buchung = call["buchung"] ?? throw new ApiException(HttpStatusCode.BadRequest);
        var kurs = call.Kurs((string?)buchung["kursKey"]);
        if ((bool?)kurs["IsVertragspartner"] != true) throw new ApiException(HttpStatusCode.Forbidden);
        var option = Optionen(call, kurs).FirstOrDefault(o => (int?)o["Monate"] == (int?)buchung["selectedOption"]?["key"] && (decimal?)o["Preis"] == (decimal?)buchung["selectedOption"]?["value"]);
        if ((bool?)buchung["agbAkzeptiert"] != true || (bool?)buchung["datenschutzAkzeptiert"] != true || option is null) throw new ApiException(HttpStatusCode.BadRequest);
        var monate = (int)option["Monate"]!;
        var ab = (bool?)kurs["IsAlumni"] == true ? DateTime.Today : (DateTime?)kurs["BetreungszeitraumEnde"] ?? DateTime.Today;
        kurs["BetreungszeitraumEnde"] = ab.AddMonths(monate);
        call.Data.List("Zahlungen").Add(new JsonObject(Data.NodeOptions)
        {
            ["ZahlungID"] = call.Data.NextId("Zahlungen", "ZahlungID"),
            ["Studid"] = call.Studid,
            ["KursKey"] = kurs["KursKey"]?.DeepClone(),
            ["Datum"] = DateTime.Today.AddDays(14),
            ["Gebuehrart"] = $"Verlängerung Betreuungszeit ({monate} Monate)",
            ["Zahlform"] = "Überweisung",
            ["Forderung"] = option["Preis"]?.DeepClone(),
            ["Betrag"] = 0,
            ["Offen"] = option["Preis"]?.DeepClone()
        });
        return null;
    }

    private static IEnumerable<JsonObject> Optionen(Call call, JsonObject kurs) =>
        call.Data.Items("Betreuungszeitoptionen").Where(o => (string?)o["KursKey"] == (string?)kurs["KursKey"]).OrderBy(o => (int?)o["Monate"]);

    /// <summary>The new password for the learner's sign-in; one shorter than 8 characters: 400.</summary>
    public static object? ChangePasswort(Call call)
    {
        call.Kurs();
        var passwort = (string?)call["model"]?["password"];
        if (passwort is null || passwort.Length < 8) throw new ApiException(HttpStatusCode.BadRequest);
        call.Learner!["Password"] = passwort;
        return null;
    }

    /// <summary>The learner's addresses ("KontaktAdressen"), the main address first.</summary>
    public static JsonArray GetTeilnehmerAdressen(Call call) =>
        new(Adressen(call).OrderByDescending(a => (bool?)a["Hauptadresse"] == true).Select(a => a.DeepClone()).ToArray());

    public static JsonNode? GetTeilnehmerHauptAdresse(Call call) => Adressen(call).FirstOrDefault(a => (bool?)a["Hauptadresse"] == true);

    public static JsonArray GetLaender(Call call) => new(call.Data.Items("Laender").Select(l => l.DeepClone()).ToArray());

    /// <summary>
    /// Saves an address of the learner (AID 0: a new shipping address); street, postcode and place
    /// are required (else 400); the main address keeps its name and type.
    /// </summary>
    public static JsonObject SaveAdresse(Call call)
    {
        var neu = call["adresse"] as JsonObject ?? throw new ApiException(HttpStatusCode.BadRequest);
        if (new[] { "strasse", "plz", "ort" }.Any(f => string.IsNullOrWhiteSpace((string?)neu[f]))) throw new ApiException(HttpStatusCode.BadRequest);
        var aid = (int?)neu["aid"] ?? 0;
        var adresse = aid == 0 ? null : Adressen(call).FirstOrDefault(a => (int?)a["AID"] == aid) ?? throw new ApiException(HttpStatusCode.NotFound);
        if (adresse is null)
        {
            adresse = new JsonObject(Data.NodeOptions) { ["AID"] = call.Data.NextId("KontaktAdressen", "AID"), ["Studid"] = call.Studid, ["Hauptadresse"] = false };
            call.Data.List("KontaktAdressen").Add(adresse);
        }
        var felder = new[] { "Firma", "Firmenzusatz", "AnredeId", "TitelId", "Strasse", "Postfach", "PLZ", "Ort", "Land", "EMail", "TelTag" };
        if ((bool?)adresse["Hauptadresse"] != true) felder = [.. felder, "Adresstyp", "Vorname", "Nachname"];
        foreach (var feld in felder)
        {
            adresse[feld] = neu[feld]?.DeepClone();
        }
        adresse["AnschriftKurz"] = $"{adresse["Strasse"]}, {adresse["PLZ"]} {adresse["Ort"]}";
        return adresse;
    }

    internal static IEnumerable<JsonObject> Adressen(Call call) => call.Data.Items("KontaktAdressen").Where(a => (int?)a["Studid"] == call.Studid);

    /// <summary>
    /// Sends the chosen study-plan entries of the learner's course to another of his addresses
    /// (Adr_AID); an entry is known by its title and date, and only one still to come can change.
    /// </summary>
    public static bool SaveStudienverlauf(Call call)
    {
        var aids = Adressen(call).Select(a => (int?)a["AID"]).ToHashSet();
        foreach (var eintrag in call["studienplan"]?.AsArray().OfType<JsonObject>() ?? [])
        {
            var plan = call.Data.Items("Studienplan").FirstOrDefault(p => (int?)p["Studid"] == call.Studid
                && (string?)p["LHBezeichnung"] == (string?)eintrag["lhBezeichnung"] && (DateTime?)p["Datum"] == (DateTime?)eintrag["datum"]);
            if (plan is null || (DateTime?)plan["Datum"] <= DateTime.Today || !aids.Contains((int?)eintrag["adr_AID"])) throw new ApiException(HttpStatusCode.BadRequest);
            plan["Adr_AID"] = eintrag["adr_AID"]?.DeepClone();
        }
        return true;
    }
}
