// Stand-in for the institute's web API server(s): mail is not sent but kept in the list "Outbox" (GET /outbox).
using System.Text.Json.Nodes;

namespace A1WebApi;

public static class Outbox
{
    public static void Send(Data data, string an, string betreff, string text) =>
        data.List("Outbox").Add(new JsonObject(Data.NodeOptions) { ["An"] = an, ["Betreff"] = betreff, ["Text"] = text, ["Datum"] = DateTime.Now });
}
