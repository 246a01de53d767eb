/*
 * Shows a participant's web-test results in a Telerik grid and runs the web-test workflow through
 * teilnehmerService. Starting a test creates it on the server. Saving sends the answers back and
 * updates the matching grid row in place. Viewing a result fetches a stored test by voter id. Each
 * handler stores the returned view model in TeilnehmerWebtest, sets ShowWebtest and
 * ShowWebtestLoesungen for the markup to read, and then requests a rerender; on failure it shows
 * an alert dialog instead.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Webtest;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public partial class TeilnehmerWebpruefungen : TeilnehmerComponentBaseClass
{   
    /// <summary>
    /// These are the grid's rows; the save handler changes these objects directly, so the parent's
    /// list also sees the new pass state and attempt count.
    /// </summary>
    [Parameter, EditorRequired]
    public List<TeilnehmerLeistung>? Leistungen { get; set; }
    [Parameter]
    public DateTime DatumVon { get; set; }
    [Parameter]
    public EventCallback<object> OnDateValueChanged { get; set; }
    [Parameter]
    public bool ShowDatumFilter { get; set; }

    private TeilnehmerWebtestViewModel? TeilnehmerWebtest { get; set; }

    public bool IsSmallDown { get; set; }
    public bool IsMediumDown { get; set; }
    public bool IsLargeDown { get; set; }

    public bool IsMediumUp { get; set; }
    public bool IsLargeUp { get; set; }

    public bool isLoading { get; set; }
    public bool ShowWebtest { get; set; }
    public bool ShowWebtestLoesungen { get; set; }


    /// <summary>
    /// Passed rows get the success text class; other rows keep the default styling.
    /// </summary>
    public void OnRowRenderHandler(GridRowRenderEventArgs args)
    {
        if (args.Item is TeilnehmerLeistung leistung && leistung.Bestanden)
            args.Class = "k-text-success";
    }

    private async Task OnShowErgebnis(int voterId)
    {
        // Rendering here lets a loading state appear before the request; the flag is cleared after
        // either outcome.
        isLoading = true;
        await InvokeAsync(StateHasChanged);

        (var msg, TeilnehmerWebtestViewModel webtest) = await teilnehmerService.GetWebtest(voterId);

        if (msg.IsSuccessStatusCode)
        {
            TeilnehmerWebtest = webtest;
            ShowWebtest = true;
            // Solutions are shown because this path opens a test that was already submitted.
            ShowWebtestLoesungen = true;
        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage,"Fehler");
        }

        isLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    private async Task OnSaveWebtestHandler(TeilnehmerWebtestViewModel teilnehmerWebtest)
    {
        (var msg, var webtest) = await teilnehmerService.SaveWebtest(teilnehmerWebtest);

        if (msg.IsSuccessStatusCode)
        {
            // Finds the row by ModulLZDetailId when the saved test has one, and otherwise by
            // StudiumLZId; if neither is set or nothing matches, no row is updated, but the result
            // is still shown.
            var leistung = webtest.ModulLZDetailId.HasValue ? Leistungen?.FirstOrDefault(s => s.ModulLzDetailId == webtest.ModulLZDetailId) 
                : (webtest.StudiumLZId.HasValue ? Leistungen?.FirstOrDefault(s => s.StudiumLzId == webtest.StudiumLZId) : null);

            if (leistung != null)
            {
                leistung.Bestanden = webtest.Bestanden.GetValueOrDefault();
                leistung.VoterId = webtest.VoterId;
                // A missing attempt count becomes 1; otherwise it goes up by one, so 2 becomes 3.
                leistung.Versuch = leistung.Versuch == null ? 1 : (leistung.Versuch == null ? null : leistung.Versuch + 1);
            }

            this.TeilnehmerWebtest = webtest;
            ShowWebtest = true;
            ShowWebtestLoesungen = true;
        }
        else
        {
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
        }

        await InvokeAsync(StateHasChanged);
    }

    private async Task OnStateInitHandler(GridStateEventArgs<TeilnehmerLeistung> args)
    {
        // The grid starts sorted by LzDatum, then by Titel for rows with the same date.
        var gridState = new GridState<TeilnehmerLeistung>()
        {
            SortDescriptors = new List<Telerik.DataSource.SortDescriptor>()
                    {
                        new() { Member = "LzDatum", SortDirection = Telerik.DataSource.ListSortDirection.Ascending },
                        new() { Member = nameof(TeilnehmerLeistung.Titel), SortDirection = Telerik.DataSource.ListSortDirection.Ascending }
                    }
        };
        args.GridState = gridState;
    }
    private async Task OnStartWebtestHandler(TeilnehmerLeistung leistung)
    {
        // Only the identifying keys are copied from the row; the server returns the test to fill
        // in.
        var teilnehmerWebtest = new TeilnehmerWebtestViewModel()
        {
            STUDID = leistung.Studid,
            KURSKEY = leistung.KursKey,
            ModulLZDetailId = leistung.ModulLzDetailId,
            StudiumLZId = leistung.StudiumLzId
        };

        (var msg, var webtest) = await teilnehmerService.CreateWebtest(teilnehmerWebtest);

        if (msg.IsSuccessStatusCode)
        {
            TeilnehmerWebtest = webtest;
            ShowWebtest = true;
            // Solutions stay hidden while a newly created test is being answered.
            ShowWebtestLoesungen = false;
        }
        else
        {
            // A 404 from the create call gets its own message asking the participant to contact
            // their advisor; other failures get the generic service error.
            if(msg.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                await Dialogs.AlertAsync("Der Webtest kann aktuell nicht durchgeführt werden. Bitte wende Dich an Deinen Studienbetreuer.", "Fehler");
            }
            else
            {
                await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");
            }
        }

        await InvokeAsync(StateHasChanged);
    }
}
