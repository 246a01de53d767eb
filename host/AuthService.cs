using A1TeilnehmerLibrary.Classes;
using Blazored.LocalStorage;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace A1Teilnehmer.Host;

/// <summary>
/// Signs the learner in at the web API (area "auth") and keeps the returned token in local
/// storage under <c>{Plattform}_user_token</c>, where every typed client reads it.
/// </summary>
public class AuthService : A1HttpClient, IAuthService
{
    private readonly ILocalStorageService localStorage;

    public AuthService(HttpClient http, ILocalStorageService localStorage, IConfiguration configuration)
        : base(http, localStorage, configuration, "auth")
    {
        this.localStorage = localStorage;
    }

    /// <summary>Wrong credentials throw <see cref="UnauthorizedAccessException"/>; an unreachable server throws HttpRequestException.</summary>
    public async Task Login(LoginViewModel loginRequest)
    {
        var (response, token) = await PostAsync<string>(nameof(Login), new { loginRequest });
        if (!response.IsSuccessStatusCode || string.IsNullOrEmpty(token))
        {
            throw new UnauthorizedAccessException("Die Login-Daten waren nicht korrekt");
        }
        await localStorage.SetItemAsync(UserTokenKey, token);
    }

    public async Task Logout()
    {
        await SendAsync(nameof(Logout));
        await localStorage.RemoveItemAsync(UserTokenKey);
    }

    /// <summary>Null when no token is stored or the server no longer knows it.</summary>
    public async Task<CampusTeilnehmerViewModel> CurrentUserInfo()
    {
        if (string.IsNullOrEmpty(await localStorage.GetItemAsync<string>(UserTokenKey)))
        {
            return null;
        }
        var (_, teilnehmer) = await PostAsync<CampusTeilnehmerViewModel>(nameof(CurrentUserInfo));
        return teilnehmer;
    }
}
