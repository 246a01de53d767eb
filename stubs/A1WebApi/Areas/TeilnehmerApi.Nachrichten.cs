// Stand-in for the institute's web API server(s): personal messages between the campus's users.
// Forum ids: a learner's is his Studid, a member of staff's his BetreuerID; 1 is the campus itself.
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>
    /// Stores the message once for each recipient in the list "ForumMessages" (unread, sent now,
    /// from the learner); an attachment named by its upload id (the upload route's answer, see
    /// Uploads.Claim) carries that upload's file name.
    /// No recipient: 400.
    /// </summary>
    public static object? SendForumMessage(Call call)
    {
        var message = call["message"] as JsonObject ?? throw new ApiException(HttpStatusCode.BadRequest);
        var empfaenger = message["empfaenger"]?.AsArray().OfType<JsonObject>().ToList() ?? new();
        if (empfaenger.Count == 0) throw new ApiException(HttpStatusCode.BadRequest);
        var kursKey = (string)call.Kurs((string?)message["kursKey"])["KursKey"]!;
        var fileName = (string?)message["fileName"];
        if (fileName?.StartsWith('[') == true)
        {
            fileName = (string?)Uploads.Claim(call, fileName).FirstOrDefault()?["Dateiname"];
        }
        foreach (var an in empfaenger)
        {
            call.Data.List("ForumMessages").Add(new JsonObject(Data.NodeOptions)
            {
                ["MessageId"] = call.Data.NextId("ForumMessages", "MessageId"),
                ["FromUserId"] = call.Studid,
                ["ToUserId"] = (int?)an["studid"] ?? (int?)an["betreuerID"],
                ["FromUser"] = Name(call.Learner!),
                ["ToUser"] = $"{an["vorname"]} {an["nachname"]}".Trim(),
                ["KursKey"] = kursKey,
                ["DatumVon"] = DateTime.Now,
                ["Betreff"] = message["mailSubject"]?.DeepClone(),
                ["Nachricht"] = message["mailBody"]?.DeepClone(),
                ["FileName"] = fileName,
                ["IsNew"] = true
            });
        }
        return message;
    }
}
