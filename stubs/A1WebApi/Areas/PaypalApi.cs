// Stand-in for PayPal, the billing service (area "paypal"): it has a payment only when a caller
// records one here (a test's own call); the campus's PayPal button never does, so a payment
// through the campus stays unpaid.
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static class PaypalApi
{
    /// <summary>Records that PayPal captured <c>betrag</c> for the charge <c>zahlungId</c> ("PayPalZahlungen").</summary>
    [Anonymous]
    public static object? Capture(Call call)
    {
        var betrag = (decimal?)call["betrag"];
        if (call["zahlungId"] is null || betrag is not > 0) throw new ApiException(HttpStatusCode.BadRequest);
        call.Data.List("PayPalZahlungen").Add(new JsonObject(Data.NodeOptions) { ["ZahlungID"] = call["zahlungId"]!.DeepClone(), ["Betrag"] = betrag, ["Datum"] = DateTime.Now });
        return null;
    }
}
