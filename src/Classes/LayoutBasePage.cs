/*
 * Base layout for the learner campus that signs the user in, picks the current course and loads
 * notices, upcoming dates and settings before showing the page content. OnInitializedAsync accepts
 * a token from the address, loads the user, selects a course and fetches notices, dates and
 * settings once. OnValidSubmitHandler runs the same steps after a form login, and OnKursChanged
 * reloads them for another course. The user, settings, notices and dates live on the cascaded
 * TeilnehmerCampusCascadingParameter, while the chosen course key and theme flag are kept in
 * browser local storage. HasRendered is false while this work runs.
 */
using lorvirex.AcademyOne.Models.Core.Settings;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;
using lorvirex.AcademyOne.DomainLayer.Core.Services;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.Bildungspartner;
using Microsoft.AspNetCore.Components.Forms;
using System.Security.Claims;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.JSInterop;
using System.Net.Http;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Texte;

namespace A1TeilnehmerLibrary.Classes;

/// <summary>
/// Layout base class that derived layouts inherit; it subscribes to theme changes during
/// initialization and removes that handler in Dispose.
/// </summary>
public class LayoutBasePage : LayoutComponentBase, IDisposable
{
    public const string ServiceErrorMessage = "Fehler bei der Verbindung zum Datendienst! Bitte versuchen Sie es später noch einmal.";
    [CascadingParameter]
    public required DialogFactory Dialogs { get; set; }
    [CascadingParameter]
    public required TeilnehmerCampusCascadingParameter CascadingParameter { get; set; }

    /// <summary>
    /// Reads and writes go to the cascaded object, so a new value is seen by every component that
    /// receives that same object.
    /// </summary>
    public required CampusTeilnehmerViewModel Teilnehmer { get => CascadingParameter?.CampusTeilnehmer; set => CascadingParameter.CampusTeilnehmer = value; }
    public A1SettingsCollection A1Settings { get => CascadingParameter.A1Settings; set => CascadingParameter.A1Settings = value; }

    [CascadingParameter]
    public AppSettings? AppSettings { get; set; }

    [Inject]
    public required AuthenticationService AuthenticationServiceProvider { get; set; }
    [Inject]
    public required NavigationManager navigation { get; set; }
    [Inject]
    public required ITeilnehmerHttpClient TeilnehmerHttpClient { get; set; }
    [Inject]
    public required TexteHttpClient A1TexteHttpClient { get; set; }
    [Inject]
    public required ILocalStorageService localStorage { get; set; }
    [Inject]
    public required IDocumentService documentService { get; set; }
    [Inject]
    public required IJSRuntime JSInterOp { get; set; }

    public bool? IsDark { get; set; }
    public KursBaseViewModel? SelectedKurs { get; set; }

    public List<NotificationItemViewModel> Notifications { get => CascadingParameter.Notifications; set => CascadingParameter.Notifications = value; }
    public List<CampusStartseiteInfosNextTermineViewModel> NextTermine { get => CascadingParameter.NextTermine; set => CascadingParameter.NextTermine = value; }
    /// <summary>
    /// Per layout instance, unlike Notifications and NextTermine; it stops a second initialization
    /// of this instance from fetching notices and dates again.
    /// </summary>
    public bool NotificationLoaded { get; set; }

    public string Error { get; set; }

    /// <summary>
    /// Local storage key holding the KursKey of the selected course, so the choice survives a
    /// reload.
    /// </summary>
    public const string KursKeyStorageKey = "KursKeyStorageKey";
    public bool IsLoading { get; set; }
    public bool isLargeUp { get; set; }
    public bool HasRendered { get; set; }
    public bool ShowNotificationWindow { get; set; }
    public bool ShowTermineWindow { get; set; }
    public bool PasswortVergessenSuccess { get; set; }
    public DrawerMenu drawerMenu { get; set; }


    /// <summary>
    /// Order matters: a token in the address is stored before the authentication check so that a
    /// link sign-in counts as signed in; the user must exist before SetSelectedKurs, and the course
    /// must be set before notices are loaded, because their filter uses the current course's text
    /// variant.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var uri = navigation.ToAbsoluteUri(navigation.Uri);
        // The token is stored under the platform name plus "_user_token"; with no AppSettings the
        // null prefix concatenates as empty, giving "_user_token". Afterwards the same path is
        // reopened without its query, so "/kurse?token=x" becomes "/kurse".
        var token = System.Net.Http.UriExtensions.ParseQueryString(uri)["token"];
        if (token is not null)
        {
            var userTokenStorageKey = AppSettings?.Plattform + "_user_token";
            await localStorage.SetItemAsync(userTokenStorageKey, token);
            AuthenticationServiceProvider.NotifyAuthenticationStateChanged();
            Teilnehmer = await AuthenticationServiceProvider.GetCurrentUser();

            var urlParts = uri.PathAndQuery.ToString().Split('?');
            string path = urlParts[0].TrimStart('/');
            navigation.NavigateTo("/" + path);
        }

        if ((await AuthenticationServiceProvider.GetAuthenticationStateAsync())?.User?.Identity?.IsAuthenticated == true)
        {
            if (Teilnehmer is null)
            {
                Teilnehmer = await AuthenticationServiceProvider.GetCurrentUser();
                // A valid session without a loadable user is logged out and sent home; the return
                // skips HasRendered and the theme subscription.
                if (Teilnehmer is null)
                {
                    await AuthenticationServiceProvider.Logout();
                    navigation.NavigateTo("/");
                    return;
                }
            }

            // NavigateTo does not end this method, so course selection and the settings fetch
            // still run for such users.
            if (Teilnehmer.IsAnmeldecenterOnly)
            {
                navigation.NavigateTo("/anmeldecenter");
            }

            await SetSelectedKurs();

            if (!NotificationLoaded && !Teilnehmer.IsAnmeldecenterOnly)
            {
                await LoadHinweisTexte();
                await LoadNextTermine();
                NotificationLoaded = true;
            }

            // Settings are fetched only when the cascaded object has none yet; on failure they
            // stay null and an alert is shown.
            if (A1Settings is null)
            {
                var (response, result) = await TeilnehmerHttpClient.GetA1SettingsAsync();
                if (response.IsSuccessStatusCode)
                {
                    A1Settings = result;
                }
                else
                {
                    await Dialogs.AlertAsync("Fehler bei Kommunikation mit dem Server.", "Fehler");
                }
            }
        }

        // Set for signed-out visitors too, so the login content can show.
        HasRendered = true;

        // The handler is only attached outside the web environment; Dispose removes it in every
        // case, which is harmless when it was never added.
        if (!documentService.IsWebEnvironment())
        {
            documentService.ThemeChanged += DocumentService_ThemeChanged;
        }

        IsDark = await localStorage.GetItemAsync<bool?>("isdark");
        await InvokeAsync(StateHasChanged);
    }

    public void NavigateToSettingsComponent() => navigation.NavigateTo("settings");

    /// <summary>
    /// Raised by the document service, so the render is marshalled through InvokeAsync rather than
    /// called directly.
    /// </summary>
    private async void DocumentService_ThemeChanged(object sender, ThemeChangedEventArgs e)
    {
        IsDark = e.IsDark;
        await InvokeAsync(StateHasChanged);
    }

    public async Task OnValidSubmitHandler(LoginAttributViewModel model)
    {
        // Clears a message from an earlier failed attempt.
        Error = "";
        try
        {
            // HasRendered false hides the page content while signing in and loading; it is set
            // back on success and on failure.
            HasRendered = false;
            await InvokeAsync(StateHasChanged);
            await AuthenticationServiceProvider.Login(model);

            Teilnehmer = await AuthenticationServiceProvider.GetCurrentUser();

            // A null user gives false here, so no redirect happens.
            if (Teilnehmer?.IsAnmeldecenterOnly == true)
            {
                navigation.NavigateTo("/anmeldecenter");
            }

            await SetSelectedKurs();

            // The notices and dates of a learner signed in before in this tab go, so a learner
            // who gets none loaded (an applicant) sees none of them.
            Notifications = [];
            NextTermine = [];

            // Comparing with false skips settings, notices and dates both for applicants and when
            // no user was returned.
            if (Teilnehmer?.IsAnmeldecenterOnly == false)
            {
                if (A1Settings is null)
                {
                    var (response, result) = await TeilnehmerHttpClient.GetA1SettingsAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        A1Settings = result;
                    }
                    else
                    {
                        await Dialogs.AlertAsync("Fehler bei der Kommunikation mit dem Server.", "Fehler");
                    }
                }

                await LoadHinweisTexte();
                await LoadNextTermine();
            }
            
            NotificationLoaded = true;
            HasRendered = true;
            await InvokeAsync(StateHasChanged);
        }
        catch (Exception ex)
        {
            HasRendered = true;
            // Network failures get a server message; any other exception from the steps above, not
            // only a rejected login, is reported as wrong login data.
            if (ex is HttpRequestException)
            {
                Error = "Fehler bei der Kommunikation mit dem Server.";
                return;
            }
            Error = "Die Login-Daten waren nicht korrekt";
        }
    }

    /// <summary>
    /// Only success changes PasswortVergessenSuccess; a failed request leaves it as it was and
    /// shows no message.
    /// </summary>
    public async Task OnPasswortVergessenSubmit(PasswortVergessenAttributViewModel model)
    {
        var resonse = await TeilnehmerHttpClient.RecoverPassword(model);
        if(resonse.IsSuccessStatusCode)
        {
            PasswortVergessenSuccess = true;
        }
    }

    /// <summary>
    /// A stored key picks the matching course, falling back to the first course; e.g. stored "K2"
    /// with courses K1 and K3 selects K1. With no stored key, the first course is chosen only if
    /// none is selected yet, and its key (or "" with no courses) is stored.
    /// </summary>
    private async Task SetSelectedKurs()
    {
        if (Teilnehmer is not null)
        {
            var kurskey = await localStorage.GetItemAsync<string>(KursKeyStorageKey);
            if (!string.IsNullOrEmpty(kurskey))
            {
                SelectedKurs = Teilnehmer.Kurse?.FirstOrDefault(k => k.KursKey == kurskey) ?? Teilnehmer.Kurse?.FirstOrDefault();
            }
            else if(SelectedKurs is null)
            {
                SelectedKurs = Teilnehmer.Kurse?.FirstOrDefault();
                await localStorage.SetItemAsStringAsync(KursKeyStorageKey, SelectedKurs?.KursKey ?? "");
            }

            // The chosen course is also recorded as campus activity, but only when one exists.
            Teilnehmer.CurrentKurs= SelectedKurs;

            if(Teilnehmer.CurrentKurs != null)
            {
                await TeilnehmerHttpClient.InsertOnlineCampusActivity(Teilnehmer.CurrentKurs.KursKey);
            }
        }
    }

    /// <summary>
    /// A null course or key is ignored. Otherwise content is hidden, the course is stored and
    /// recorded as activity, notices and dates are reloaded for it, and the content is shown again.
    /// </summary>
    public async Task OnKursChanged(KursBaseViewModel kurs)
    {
        if (Teilnehmer is not null)
        {
            if (kurs?.KursKey is not null)
            {
                HasRendered = false;
                await InvokeAsync(StateHasChanged);

                SelectedKurs = kurs;
                Teilnehmer.CurrentKurs = SelectedKurs;

                await InvokeAsync(StateHasChanged);

                await localStorage.SetItemAsStringAsync(KursKeyStorageKey, SelectedKurs.KursKey);
                await TeilnehmerHttpClient.InsertOnlineCampusActivity(SelectedKurs.KursKey);

                await LoadHinweisTexte();
                await LoadNextTermine();

                HasRendered = true;

                await InvokeAsync(StateHasChanged);
            }
        }
    }

    private async Task LoadNextTermine()
    {
        var tn = new BaseTeilnehmer(Teilnehmer);
        // Requests five upcoming dates; on a failed response the previous list is kept.
        var (response, result) = await TeilnehmerHttpClient.GetNextTermine(tn, 5);
        if (response.IsSuccessStatusCode)
        {
            NextTermine = result;
        }
    }

    private async Task LoadHinweisTexte()
    {
        // Applicants get no notices, even when called from OnKursChanged.
        if (Teilnehmer.IsAnmeldecenterOnly)
        {
            return;
        }

        var tn = new BaseTeilnehmer(Teilnehmer);

        // Any exception from here on is caught and dropped, leaving Notifications as far as it
        // got.
        try
        {
            var (responseNotification, notificationPayload) = await TeilnehmerHttpClient.GetNotifications(tn);
            if (responseNotification.IsSuccessStatusCode)
            {
                // Cleared before rebuilding so notices of an earlier course do not remain.
                Notifications = [];
                var ShowPopUp = false;
                List<string> TextKeys = new();

                #region Hochschulstatistik

                if (notificationPayload?.ShowHochschulstatistik == true)
                {
                    TextKeys.Add("TeilnehmerCampus_Hinweis_Hochschulstatistik");
                    var popUpShowed = await localStorage.GetItemAsync<DateTime?>("popuphstk");
                    // Parsed as (wants pop-up && no date stored) ? true : ShowPopUp, so each
                    // notice kind can only raise the flag; e.g. pop-up requested and "popuphstk"
                    // absent sets true, while a stored date keeps the earlier value.
                    ShowPopUp = notificationPayload.ShowHochschulstatistikPopUp && popUpShowed is null ? true : ShowPopUp;
                }

                #endregion

                #region Berufserfahrung

                if (notificationPayload?.ShowBerufserfahrung == true)
                {
                    TextKeys.Add("TeilnehmerCampus_Hinweis_Berufserfahrung");
                    var popUpShowed = await localStorage.GetItemAsync<DateTime?>("popupBerufserfahrung");
                    ShowPopUp = notificationPayload.ShowBerufserfahrungPopUp && popUpShowed is null ? true : ShowPopUp;
                }

                #endregion

                #region Sondermeldung

                if (notificationPayload?.ShowSondermeldung == true)
                {
                    TextKeys.Add("TeilnehmerCampus_Hinweis_Sondernachricht");
                    var popUpShowed = await localStorage.GetItemAsync<DateTime?>("popupSondermeldung");
                    ShowPopUp = notificationPayload.ShowSondermeldungPopUp && popUpShowed is null ? true : ShowPopUp;
                }

                #endregion

                #region Texte from TextKeys

                // Texts are fetched only when at least one notice kind is active.
                if (TextKeys.Count > 0)
                {
                    var (result, texte) = await A1TexteHttpClient.GetTexteFromTextKeyListAsync(TextKeys);
                    if (result.IsSuccessStatusCode && texte is not null)
                    {
                        
                        // Keeps non-empty texts that are either general (no Variante) or public
                        // and made for the current course's variant. Sorting matching variants
                        // first lets DistinctBy keep the course-specific text per TextKey; e.g. a
                        // general and a variant-3 Berufserfahrung text with course variant 3
                        // yields only the variant-3 one. Only the Hochschulstatistik notice gets a
                        // deep link.
                        Notifications = texte.Where(s => !string.IsNullOrEmpty(s.Text))
                                                   .Where(s => (s.Variante is null) || (s.Variante == Teilnehmer?.CurrentKurs?.TexteVarianteId && s.IsPublic == true))
                                                   .OrderByDescending(s => s.Variante == Teilnehmer?.CurrentKurs?.TexteVarianteId)
                                                   .DistinctBy(a => a.TextKey)
                                                   .Select(a => new NotificationItemViewModel { Text = a.Text, DeepLink = a.TextKey == "TeilnehmerCampus_Hinweis_Hochschulstatistik" ? "/hochschulstatistik" : "" })
                                                   .ToList();
                        // The window opens only when a pop-up was due and some notice survived the
                        // filter.
                        ShowNotificationWindow = ShowPopUp && Notifications.Any();
                    }
                }

                #endregion

                #region Zugangsanfrage

                // Waiting-list entries go before the text notices and open the window regardless
                // of the pop-up flags.
                if (notificationPayload?.TeilnehmerWartelisteViewModels?.Any() == true)
                {
                    ShowNotificationWindow = true;
                    Notifications.InsertRange(0, notificationPayload.TeilnehmerWartelisteViewModels);
                }

                #endregion
            }
            else
            {
                // A failed notification request leaves the list empty and shows an alert.
                await Dialogs.AlertAsync("Fehler bei der Kommunikation mit dem Server.", "Fehler");
            }
        }
        catch (Exception)
        {

        }
    }

    public void Dispose()
    {
        documentService.ThemeChanged -= DocumentService_ThemeChanged;
    }
}
