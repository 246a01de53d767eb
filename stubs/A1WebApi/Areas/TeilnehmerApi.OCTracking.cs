// Stand-in for the institute's web API server(s): what the learner opened or played ("OCTracking").
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static partial class TeilnehmerApi
{
    /// <summary>Records that the learner opened or played something: the call's course and the item as sent.</summary>
    public static object? InsertOCTracking(Call call)
    {
        var eintrag = new JsonObject(Data.NodeOptions) { ["Studid"] = call.Studid, ["KursKey"] = (string?)call["kursKey"] ?? (string?)call["teilnehmer"]?["kursKey"], ["Datum"] = DateTime.Now };
        foreach (var (name, value) in call.Args.Where(a => a.Key is not "kursKey" and not "teilnehmer"))
        {
            eintrag[name] = value?.DeepClone();
        }
        call.Data.List("OCTracking").Add(eintrag);
        return null;
    }
}
