/*
 * Handles the layout's participant profile and its swipe through notifications. After a render
 * where the participant and current course are known, the profile is fetched once, guarded by a
 * flag. Saving joins the alumni campus, marks the course as alumni and reloads the profile.
 * Swiping moves a one-based page index across the notifications.
 */
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Navigation;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels.Bildungspartner;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Primitives;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

[Layout(typeof(TelerikLayout))]
public partial class LayoutStudieninstitut
{
    bool isMediumDown { get; set; }
    bool isExtraLarge { get; set; }

    private async Task ShowNotifications()
    {
        ShowNotificationWindow = true;
    }

    [Inject] private FontAwesomeIconClasses fontawesome { get; set; }

    #region Swipe

    private SwipeDirection swipeDirection { get; set; }

    private int currentPage { get; set; } = 1;

    #endregion Swipe

    #region Profil

    private string? ProfilBildUploadSaveUrl { get; set; }

    private TeilnehmerProfilViewModel TeilnehmerProfil { get; set; } = new TeilnehmerProfilViewModel();
    /// <summary>
    /// Runs after every render, but the flag is set before the first await, so later renders never
    /// start a second load; loading needs status "m", or status "o" without alumni.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (Teilnehmer != null && Teilnehmer.CurrentKurs != null && !Loaded)
        {
            Loaded = true;
            if (Teilnehmer.CurrentKurs.StatusId == "m" ||
                (Teilnehmer.CurrentKurs.StatusId == "o" && !Teilnehmer.CurrentKurs.IsAlumni))
            {
                await LoadProfil();
            }
        }
    }

    private bool Loaded;

    private void OnSwipe(SwipeDirection direction)
    {
        swipeDirection = direction;
        // Left stops at page 1 and right advances only while below the notification count, so with
        // 3 notifications page 3 stays 3; a null list leaves the page unchanged because the lifted
        // comparison is false.
        currentPage = direction switch
        {
            SwipeDirection.Left => currentPage != 1 ? currentPage - 1 : currentPage,
            SwipeDirection.Right => currentPage < Notifications?.Count ? currentPage + 1 : currentPage,
            _ => currentPage
        };
        StateHasChanged();
    }

    private async Task LoadProfil()
    {
        ProfilBildUploadSaveUrl = TeilnehmerHttpClient.BaseAddress + "api/upload/profilbild/save";
        IsLoading = true;
        // Re-renders before the request so the loading state shows while waiting.
        await InvokeAsync(StateHasChanged);

        var teilnehmer = new BaseTeilnehmer(Teilnehmer);
        var (response, profil) = await TeilnehmerHttpClient.GetTeilnehmerProfil(teilnehmer);
        if (response.IsSuccessStatusCode)
        {
            TeilnehmerProfil = profil;
        }
        else
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        IsLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    private async Task OnSaveProfilClickedHandler(TeilnehmerProfilViewModel profil)
    {
        var (response, profilNew) = await TeilnehmerHttpClient.JoinAlumniCampus(profil);
        if (!response.IsSuccessStatusCode)
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        else
        {
            HasRendered = false;
            Teilnehmer.CurrentKurs.IsAlumni = true;
            await InvokeAsync(StateHasChanged);

        }
        // Reloads the profile whether or not joining succeeded; HasRendered is cleared only on
        // success but set true again in both cases.
        await LoadProfil();
        HasRendered = true;
        await InvokeAsync(StateHasChanged);
    }

    #endregion Profil

}
