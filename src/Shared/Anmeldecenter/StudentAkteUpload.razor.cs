/*
 * Code-behind for a Blazor upload component that handles student record documents for one
 * requirement. It builds the upload and remove endpoint URLs from the participant service's base
 * address, and it adds the current user's bearer token to each upload request. It also turns the
 * allowed-extension pattern into readable text. Stored uploads are fetched by id: in a web
 * environment the file opens in a new browser tab, otherwise the document service loads it.
 * Failures show an alert dialog.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Linq;
using System.Net;
using lorvirex.AcademyOne.DomainLayer.Core;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;
using System.Collections.Generic;
using System.IO;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using System.Threading.Tasks;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using Telerik.Blazor;

namespace A1TeilnehmerLibrary.Shared.Anmeldecenter;

public partial class StudentAkteUpload : TeilnehmerComponentBaseClass
{
    [Parameter]
    public AktenVoraussetzung Voraussetzung { get; set; } = new AktenVoraussetzung();
    [Parameter] public bool CanUpload { get; set; }

    private bool isLoading { get; set; }
    private bool IsSmallDown { get; set; }

    #region Inject

    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] IAuthService authService { get; set; }
    [Inject] IServiceProvider serviceProvider { get; set; }

    #endregion

    public string SaveUrl => teilnehmerService.BaseAddress.TrimEnd('/') + "/api/teilnehmer/studentakte/upload";
    public string RemoveUrl => teilnehmerService.BaseAddress.TrimEnd('/') + "/api/teilnehmer/studentakte/remove";

    private async Task OnSuccessHandler(UploadSuccessEventArgs e)
    {
        // Writes the first file's name, the request status and the response text to the console,
        // then re-renders the component.
        Console.WriteLine($"Datei: {e.Files[0].Name} Status: {e.Request.Status}, Nachricht: {e.Request.ResponseText}");
        StateHasChanged();
    }

    /// <summary>
    /// Turns a pipe-separated pattern into display text. For example, "*.pdf|*.jpg|*.pdf" gives
    /// "PDF, JPG", because the HashSets drop duplicates. A null pattern gives "Alle".
    /// </summary>
    private string GetExtensions(string extension)
    {
        if (extension != null)
        {
            var allowedExtensions = new HashSet<string>(extension.Split('|'));
            if (allowedExtensions.Any())
            {
                var ext = new HashSet<string>();
                allowedExtensions.ToList().ForEach(x => ext.Add(x.Replace("*.", string.Empty).ToUpper()));

                return string.Join(", ", ext);
            }
        }

        return "Alle";
    }

    async Task OnUploadHandler(UploadEventArgs args)
    {
        // The token is fetched again for each upload and sent as a bearer Authorization header
        // with the upload request.
        var currentUser = await authService.CurrentUserInfo();
        args.RequestHeaders.Add("Authorization", $"Bearer {currentUser.Token}");
    }

    #region Download File

    /// <summary>
    /// documentService decides whether the file is opened in the browser or loaded externally.
    /// </summary>
    Task DownloadFile(int uploadId)
    {
        if (documentService.IsWebEnvironment())
        {
            return DownloadLocal(uploadId);
        }

        return DownloadExtern(uploadId);
    }

    async Task DownloadLocal(int uploadId)
    {
        var response = await teilnehmerService.GetAktenUpload(uploadId);
        if (response.Item1.IsSuccessStatusCode)
        {
            // Calls the browser's window.open with the returned value as a path under "material/",
            // opening it in a new tab.
            await JSRuntime.InvokeVoidAsync("open", new object[] { $"material/{response.Item2}", "_blank" });
        }
        else
        {
            await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst. Bitte versuchen Sie es später noch einmal.", "Fehler");
        }
    }

    async Task DownloadExtern(int uploadId)
    {
        var response = await teilnehmerService.GetAktenUploadDokument(uploadId);
        if (response.Item1.IsSuccessStatusCode)
        {
            // A successful status with no document still shows the same connection error as a
            // failed request.
            if (response.Item2 != null)
            {
                await documentService.LoadDokumentExtern(response.Item2);
            }
            else
            {
                await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst. Bitte versuchen Sie es später noch einmal.", "Fehler");
            }
        }
        else
        {
            await Dialogs.AlertAsync("Fehler bei der Verbindung zum Datendienst. Bitte versuchen Sie es später noch einmal.", "Fehler");
        }
    }

    #endregion
}
