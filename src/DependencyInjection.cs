/*
 * Registers the participant library's services on an IServiceCollection and returns the same
 * collection so calls can be chained. The authentication service is registered once and exposed
 * under two types. Telerik components, local storage, a memory cache, settings and navigation are
 * added alongside it.
 */
using A1TeilnehmerLibrary.Classes;
using A1TeilnehmerLibrary.Services;
using Blazored.LocalStorage;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Localization;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Blazor.Services;

namespace A1TeilnehmerLibrary
{
    public static class DependencyInjection
    {
        public static IServiceCollection AddTeilnehmerLibrary(this IServiceCollection services)
        {
            services.AddScoped<AuthenticationService>();
            // The factory resolves the scoped AuthenticationService, so both types return the same
            // instance within one scope.
            services.AddScoped<AuthenticationStateProvider>(s => s.GetRequiredService<AuthenticationService>());

            services.AddTelerikBlazor();

            services.AddCascadingAuthenticationState();

            services.AddSingleton<NavigationService>();

            services.AddAuthorizationCore();

            services.AddMemoryCache();

            services.AddSingleton<IA1SettingsService, A1SettingsService>();

            services.AddBlazoredLocalStorage();

            services.AddSingleton<TelerikService>();

            services.AddSingleton<ITelerikStringLocalizer, TelerikLocalizer>();

            return services;
        }
}
}
