// Stand-in for the institute's web API server(s): its data, loaded from a JSON file and kept in memory.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace A1WebApi;

/// <summary>The data behind the stand-in; calls run one at a time, so changes are seen by the next read.</summary>
public class Store
{
    private readonly Data data;

    private Store(Data data) => this.data = data;

    public static Store Load(string path) => new(new Data((JsonObject)JsonNode.Parse(File.ReadAllText(path), Data.NodeOptions)!));

    public T Read<T>(Func<Data, T> read) { lock (data) return read(data); }

    public T Write<T>(Func<Data, T> write) { lock (data) return write(data); }
}

/// <summary>
/// The root object of data.json (names as in the view models, matched without regard to case)
/// plus the sign-in tokens issued since the start.
/// </summary>
public class Data(JsonObject root)
{
    public static readonly JsonNodeOptions NodeOptions = new() { PropertyNameCaseInsensitive = true };
    /// <summary>Reads any casing, writes the view models' own names, as data.json has them.</summary>
    public static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web) { PropertyNamingPolicy = null };

    private readonly Dictionary<string, int> tokens = new();

    public JsonObject Root { get; } = root;

    /// <summary>The list of that name, created empty when data.json has none.</summary>
    public JsonArray List(string name) => Root[name] as JsonArray ?? (JsonArray)(Root[name] = new JsonArray(NodeOptions));

    public IEnumerable<JsonObject> Items(string list) => List(list).OfType<JsonObject>();

    public JsonObject? Learner(int studid) => Items("Teilnehmer").FirstOrDefault(t => (int?)t["Studid"] == studid);

    public JsonObject? LearnerByToken(string token) => tokens.TryGetValue(token, out var studid) ? Learner(studid) : null;

    public string IssueToken(int studid)
    {
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        tokens[token] = studid;
        return token;
    }

    public void RevokeToken(string token) => tokens.Remove(token);

    /// <summary>The next free value of an id field in a list.</summary>
    public int NextId(string list, string idField) => Items(list).Select(i => (int?)i[idField] ?? 0).DefaultIfEmpty(0).Max() + 1;

    public static JsonObject ToNode(object value) => (JsonObject)JsonNode.Parse(JsonSerializer.Serialize(value, JsonOptions), NodeOptions)!;
}
