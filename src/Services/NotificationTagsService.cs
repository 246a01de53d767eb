/*
 * Builds tag strings for the signed-in user from their courses and student id, yielding an empty
 * list when no user is found.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace A1TeilnehmerLibrary.Services;

public class NotificationTagsService
{
    /// <summary>
    /// Static, so every constructor call replaces the service all instances use.
    /// </summary>
    public static AuthenticationService AuthenticationServiceProvider { get; set; }

    public NotificationTagsService(AuthenticationService authenticationService)
    {
        AuthenticationServiceProvider = authenticationService;
    }

    public async Task<List<string>> GetTags()
    {
        var tags = new List<string>();

        var currentUser = await AuthenticationServiceProvider.GetCurrentUser();

        if(currentUser is not null)
        {
            // Courses keyed A and B with Studid 7 give K-A, K-B, then S-7.
            var kurse = currentUser.Kurse.Select(x => "K-" + x.KursKey).ToList();
            var student = "S-" + currentUser.Studid.ToString();

            tags.AddRange(kurse);
            tags.Add(student);
        }

        return tags;
    }
}
