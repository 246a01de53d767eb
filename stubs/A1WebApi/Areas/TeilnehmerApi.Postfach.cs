// Stand-in for the institute's web API server(s): the learner's received and sent personal
// messages ("ForumMessages", see TeilnehmerApi.Nachrichten.cs) and who he can write to.
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>
    /// The messages of the call's course (or of none) to and from the learner, newest first,
    /// each with the learner's own forum id; only a received one can be unread.
    /// </summary>
    public static JsonArray GetNachrichten(Call call) =>
        new(Postfach(call).OrderByDescending(m => (DateTime?)m["DatumVon"]).Select(m =>
        {
            var nachricht = (JsonObject)m.DeepClone();
            nachricht["TeilnehmerForumId"] = call.Studid;
            nachricht["IsNew"] = (bool?)m["IsNew"] == true && (int?)m["ToUserId"] == call.Studid;
            return (JsonNode)nachricht;
        }).ToArray());

    /// <summary>Marks a received message read, or all of them where no message id is given; another message: 404.</summary>
    public static bool SetForumMessageGelesen(Call call)
    {
        var messageId = (int?)call["messageId"];
        var empfangen = Postfach(call).Where(m => (int?)m["ToUserId"] == call.Studid && (messageId is null || (int?)m["MessageId"] == messageId)).ToList();
        if (messageId is not null && empfangen.Count == 0) throw new ApiException(HttpStatusCode.NotFound);
        empfangen.ForEach(m => m["IsNew"] = false);
        return true;
    }

    /// <summary>Who the learner can write to in his course: its tutors ("Kursbetreuer") and his fellow learners.</summary>
    public static JsonArray GetForumEmpfaenger(Call call)
    {
        var kursKey = call.KursKey;
        var betreuer = call.OfKurs("Kursbetreuer")
            .Select(b => new JsonObject(Data.NodeOptions) { ["BetreuerID"] = b["BetreuerID"]?.DeepClone(), ["Vorname"] = b["Vorname"]?.DeepClone(), ["Nachname"] = b["Nachname"]?.DeepClone() });
        var mitlernende = call.Data.Items("Teilnehmer")
            .Where(t => (int?)t["Studid"] != call.Studid && t["Kurse"]!.AsArray().Any(k => (string?)k?["KursKey"] == kursKey))
            .Select(t => new JsonObject(Data.NodeOptions) { ["STUDID"] = t["Studid"]?.DeepClone(), ["KURSKEY"] = kursKey, ["Vorname"] = t["Vorname"]?.DeepClone(), ["Nachname"] = t["Nachname"]?.DeepClone() });
        return new JsonArray(betreuer.Concat(mitlernende).Select(e => (JsonNode)e).ToArray());
    }

    private static IEnumerable<JsonObject> Postfach(Call call)
    {
        var kursKey = call.KursKey;
        return call.Data.Items("ForumMessages").Where(m => ((int?)m["ToUserId"] == call.Studid || (int?)m["FromUserId"] == call.Studid)
            && (m["KursKey"] is null || (string?)m["KursKey"] == kursKey));
    }
}
