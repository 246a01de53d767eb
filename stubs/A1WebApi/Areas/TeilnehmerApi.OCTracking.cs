// Stand-in for the institute's web API server(s): what the learner opened or played ("OCTracking").
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>
    /// Records that the learner opened or played something: the item as sent, with the course it
    /// names (an argument <c>kursKey</c> or that of an argument object), which must be his.
    /// </summary>
    public static object? InsertOCTracking(Call call)
    {
        var kursKey = (string?)call["kursKey"] ?? call.Args.Select(a => (string?)(a.Value as JsonObject)?["kursKey"]).FirstOrDefault(k => k is not null);
        if (kursKey is not null) call.Kurs(kursKey);
        var eintrag = new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = kursKey, ["Datum"] = DateTime.Now };
        foreach (var (name, value) in call.Args.Where(a => a.Key is not "kursKey" and not "teilnehmer"))
        {
            eintrag[name] = value?.DeepClone();
        }
        call.Data.List("OCTracking").Add(eintrag);
        return null;
    }
}
