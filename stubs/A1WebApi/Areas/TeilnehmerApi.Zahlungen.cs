// Stand-in for the institute's web API server(s): the learner's payments and where he pays them
// (area "teilnehmer"). PayPal, the billing service, is not reachable: a payment counts only once the
// list "PayPalZahlungen" has it, which nothing but a test writes, so a payment through the campus stays unpaid.
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>The charges of the learner's course ("Zahlungen"); an open one past its due date is marked.</summary>
    public static JsonArray GetZahlungen(Call call) => new(call.Mine("Zahlungen").Select(z => (JsonNode)Zahlung(z)).ToArray());

    /// <summary>The course's payee and how it takes payments ("Zahlungsinformationen"); none: 204.</summary>
    public static JsonNode? GetZahlungsInformationen(Call call) => call.OfKurs("Zahlungsinformationen").FirstOrDefault();

    /// <summary>
    /// Books what PayPal has captured for an open charge of the learner: paid now, by
    /// PayPal. Nothing captured for it: 402, the charge stays open; a charge not the learner's: 404.
    /// </summary>
    public static JsonObject PayedByPaypal(Call call)
    {
        var zahlung = call.Data.Items("Zahlungen").FirstOrDefault(z => (int?)z["Studid"] == call.Studid && (int?)z["ZahlungID"] == (int?)call["zahlung"]?["zahlungID"])
            ?? throw new ApiException(HttpStatusCode.NotFound);
        var captures = call.Data.Items("PayPalZahlungen").Where(p => (int?)p["ZahlungID"] == (int?)zahlung["ZahlungID"]).ToList();
        if (captures.Count == 0) throw new ApiException(HttpStatusCode.PaymentRequired);
        var betrag = captures.Sum(p => (decimal?)p["Betrag"] ?? 0);
        captures.ForEach(p => call.Data.List("PayPalZahlungen").Remove(p));
        zahlung["Betrag"] = ((decimal?)zahlung["Betrag"] ?? 0) + betrag;
        zahlung["Offen"] = ((decimal?)zahlung["Offen"] ?? 0) - betrag;
        zahlung["Eingang"] = DateTime.Now;
        zahlung["Zahlform"] = "PayPal";
        return Zahlung(zahlung);
    }

    private static JsonObject Zahlung(JsonObject zahlung)
    {
        var item = (JsonObject)zahlung.DeepClone();
        item["FirstAbgelaufen"] = (decimal?)zahlung["Offen"] > 0 && (DateTime?)zahlung["Datum"] < DateTime.Today;
        return item;
    }
}
