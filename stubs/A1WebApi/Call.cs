// Stand-in for the institute's web API server(s): one call, with its arguments and the learner
// that its bearer token picks.
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace A1WebApi;

public class Call(Data data, JsonObject args, string token, JsonObject? learner)
{
    public Data Data { get; } = data;
    public JsonObject Args { get; } = (JsonObject)JsonNode.Parse(args.ToJsonString(), Data.NodeOptions)!;
    public string Token { get; } = token;
    public JsonObject? Learner { get; } = learner;
    /// <summary>This server's own address, for the addresses of the files it hands out.</summary>
    public string BaseUrl { get; init; } = "";

    public int Studid => (int)Learner!["Studid"]!;

    public JsonNode? this[string name] => Args[name];

    public T? Arg<T>(string name) => Args[name] is { } node ? node.Deserialize<T>(Data.JsonOptions) : default;

    /// <summary>The learner's courses.</summary>
    public IEnumerable<JsonObject> Kurse => Learner?["Kurse"]?.AsArray().OfType<JsonObject>() ?? [];

    /// <summary>
    /// The course the call is for: the key named in the arguments (<c>kursKey</c>, or that of the
    /// <c>teilnehmer</c> argument; names match without regard to case), which must be one of the
    /// learner's courses, else 403.
    /// </summary>
    public JsonObject Kurs(string? kursKey = null)
    {
        kursKey ??= (string?)Args["kursKey"] ?? (string?)Args["teilnehmer"]?["kursKey"];
        return Kurse.FirstOrDefault(k => (string?)k["KursKey"] == kursKey) ?? throw new ApiException(HttpStatusCode.Forbidden);
    }

    public string KursKey => (string)Kurs()["KursKey"]!;

    /// <summary>The items of a list that belong to the learner and, where they name one, to the call's course.</summary>
    public IEnumerable<JsonObject> Mine(string list)
    {
        var kursKey = KursKey;
        return Data.Items(list).Where(i => (int?)i["Studid"] == Studid && (i["KursKey"] is null || (string?)i["KursKey"] == kursKey));
    }

    /// <summary>The items of a list that belong to the call's course, whoever they are for.</summary>
    public IEnumerable<JsonObject> OfKurs(string list)
    {
        var kursKey = KursKey;
        return Data.Items(list).Where(i => (string?)i["KursKey"] == kursKey);
    }
}
