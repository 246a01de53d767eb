// Stand-in for the institute's web API server(s): support mail and push settings (area "teilnehmer").
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>The address of the institute's support, to which support requests go.</summary>
    public const string SupportAdresse = "support@campus.example.org";

    /// <summary>Puts the request, signed with the learner and the course, in the outbox; without subject or text 400.</summary>
    public static object? SendSupportMail(Call call)
    {
        var kurs = call.Kurs();
        var betreff = (string?)call["email"]?["mailSubject"];
        var text = (string?)call["email"]?["mailBody"];
        if (string.IsNullOrWhiteSpace(betreff) || string.IsNullOrWhiteSpace(text)) throw new ApiException(HttpStatusCode.BadRequest);
        Outbox.Send(call.Data, SupportAdresse, betreff,
            $"{Name(call.Learner!)} (Studid {call.Studid}, {kurs["KursKey"]}, {call.Learner!["Email"]}):<br/><br/>{text}");
        return null;
    }

    /// <summary>Every kind of push message ("PushSettings"), active as the learner set it, else as its default.</summary>
    public static JsonArray GetPushSettingsAsync(Call call) =>
        new(call.Data.Items("PushSettings").Select(p => (JsonNode)new JsonObject(Data.NodeOptions)
        {
            ["PushSettingId"] = p["PushSettingId"]?.DeepClone(),
            ["PushName"] = p["PushName"]?.DeepClone(),
            ["TeilnehmerSettingActive"] = (bool?)Einstellung(call, (int)p["PushSettingId"]!)?["Active"] ?? (bool?)p["Default"] ?? false
        }).ToArray());

    /// <summary>Keeps the learner's choice; false for an unknown kind or for switching off a mandatory one.</summary>
    public static bool InsertOrUpdatePushSettingsAsync(Call call)
    {
        var id = (int?)call["pushItem"]?["pushSettingId"];
        var active = (bool?)call["pushItem"]?["teilnehmerSettingActive"] ?? false;
        var art = call.Data.Items("PushSettings").FirstOrDefault(p => (int?)p["PushSettingId"] == id);
        if (art is null || ((bool?)art["Pflicht"] == true && !active)) return false;

        var einstellung = Einstellung(call, id!.Value);
        if (einstellung is null)
        {
            call.Data.List("TeilnehmerPushSettings").Add(new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["PushSettingId"] = id, ["Active"] = active });
        }
        else
        {
            einstellung["Active"] = active;
        }
        return true;
    }

    private static JsonObject? Einstellung(Call call, int pushSettingId) =>
        call.Data.Items("TeilnehmerPushSettings").FirstOrDefault(t => (int?)t["Studid"] == call.Studid && (int?)t["PushSettingId"] == pushSettingId);
}
