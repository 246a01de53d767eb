/*
 * Connects a remote auth API to Blazor's authentication state. Login and Logout call IAuthService,
 * then raise a state-change notification whose state comes from GetAuthenticationStateAsync. That
 * method loads the current participant through GetCurrentUser when none is cached, and builds
 * claims from it. The cached participant is the shared state, and Logout clears it so the next
 * state query fetches it again.
 */
using System.Net.Http.Json;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace A1TeilnehmerLibrary.Classes
{

    public class AuthenticationService : AuthenticationStateProvider
    {
        private readonly IAuthService api;

        /// <summary>
        /// Cached participant. Null means it is not loaded or the user is logged out, and the next
        /// state query then fetches it.
        /// </summary>
        private CampusTeilnehmerViewModel campusTeilnehmer;
        public AuthenticationService(IAuthService api)
        {
            this.api = api;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var identity = new ClaimsIdentity();

            try
            {
                if (campusTeilnehmer == null)
                    await GetCurrentUser();

                if (campusTeilnehmer != null)
                {
                    var claims = new[] {
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", campusTeilnehmer?.Vorname+" "+campusTeilnehmer?.Nachname),
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/sid", campusTeilnehmer?.Studid.ToString() ?? "")
              };

                    // A non-empty authentication type makes the identity report IsAuthenticated,
                    // while the empty identity created above stays anonymous.
                    identity = new ClaimsIdentity(claims, "Server authentication");
                }
            }
            catch (HttpRequestException ex)
            {
                // Only request failures are caught here, and they leave the anonymous identity in
                // place.
                Console.WriteLine("Request failed:" + ex.ToString());
            }

            return new AuthenticationState(new ClaimsPrincipal(identity));
        }

        public async Task<CampusTeilnehmerViewModel> GetCurrentUser()
        {
            campusTeilnehmer = await api.CurrentUserInfo();

            return campusTeilnehmer;
        }
        public async Task Logout()
        {
            await api.Logout();
            // Cleared before notifying so that the rebuilt state fetches the participant again
            // instead of reusing the old one.
            campusTeilnehmer = null;
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }

        public async Task Login(LoginViewModel loginParameters)
        {
            loginParameters.Expires = false;

            await api.Login(loginParameters);
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }

        public void NotifyAuthenticationStateChanged()
        {
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }
    }

    public interface IAuthService
    {
        Task Login(LoginViewModel loginRequest);
        Task Logout();
        Task<CampusTeilnehmerViewModel> CurrentUserInfo();
    }
}
