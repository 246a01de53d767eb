// Stand-in for the institute's web API server(s): sign-in (area "auth").
using System.Net;
using System.Text.Json.Nodes;

namespace A1WebApi.Areas;

public static class AuthApi
{
    /// <summary>Checks user name and password and issues a new random token; 401 otherwise.</summary>
    [Anonymous]
    public static object Login(Call call)
    {
        var login = call["loginRequest"];
        var learner = call.Data.Items("Teilnehmer").FirstOrDefault(t =>
            string.Equals((string?)t["Username"], (string?)login?["username"], StringComparison.OrdinalIgnoreCase)
            && (string?)t["Password"] == (string?)login?["password"]);
        return learner is null ? Results.Unauthorized() : call.Data.IssueToken((int)learner["Studid"]!);
    }

    public static object? Logout(Call call)
    {
        call.Data.RevokeToken(call.Token);
        return null;
    }

    public static object CurrentUserInfo(Call call) => CampusTeilnehmer(call);

    /// <summary>
    /// The learner as the campus sees him: no credentials; an applicant's course (status "a")
    /// is an open file of the enrolment centre, and a learner with nothing but those only
    /// has the enrolment centre.
    /// </summary>
    internal static JsonObject CampusTeilnehmer(Call call)
    {
        var teilnehmer = (JsonObject)call.Learner!.DeepClone();
        teilnehmer.Remove("Username");
        teilnehmer.Remove("Password");
        var status = teilnehmer["Kurse"]?.AsArray().Select(k => (string?)k?["StatusId"]).ToList() ?? new();
        teilnehmer["Token"] = call.Token;
        teilnehmer["HasOffeneAkten"] = status.Contains("a");
        teilnehmer["IsAnmeldecenterOnly"] = status.Count > 0 && status.All(s => s == "a");
        return teilnehmer;
    }
}
