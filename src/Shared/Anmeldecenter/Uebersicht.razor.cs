/*
 * Code-behind for a Blazor component that lists a participant's file entries together with a
 * choice of admission route. On initialization it loads the admission routes and the file entries
 * through teilnehmerService, then decides whether the list can be shown right away or a route must
 * be picked first. Picking a route sets ZulassungswegId and SelectedZulassungsweg.
 * SetZulassungsweg then copies the yes/no answer about enrollment at another university onto that
 * route, saves it, and shows the list.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Anmeldecenter;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace A1TeilnehmerLibrary.Shared.Anmeldecenter;
public partial class Uebersicht : TeilnehmerComponentBaseClass
{
    [Parameter] public EventCallback<AktenInfo> StudentenAkteChanged { get; set; }
    [Parameter] public EventCallback<int?> OnOpenVertragsEditor { get; set; }
    [Inject] private IServiceProvider serviceProvider { get; set; } = default!;

    /// <summary>
    /// Die Liste der Akten Informationen für den studenten.
    /// </summary>
    private List<AktenInfo> AktenInfos { get; set; } = new();

    /// <summary>
    /// Liste der Zulassungswege (können aus der Datenbank geladen werden)
    /// </summary>
    private List<ZulassungswegItem> ZulassungswegItems { get; set; } = new();

    private bool isLoading { get; set; } = true;

    protected override async Task OnInitializedAsync()
    {
        // Liste der Zulssungswege laden
        if (!ZulassungswegItems.Any())
        {
            (_, (ZulassungswegItems)) = await teilnehmerService.GetZulassungswege();
        }

        // Liste der StudentenAkten-Informationen laden
        if (!AktenInfos.Any())
        {
            (_, AktenInfos) = await teilnehmerService.GetStudentAktenInformationen();

            // Falls nur eine Akten Information vorhanden ist, soll diese direkt geöffnet dargestellt werden
            if (AktenInfos?.Count == 1)
            {
                ExpandedItems = new List<AktenInfo>() { AktenInfos.First() };
            }

            // The list is shown when any entry has both its route and its other-university flag
            // set, or when no routes exist to choose from; for example, a single entry with route
            // 3 but a null flag gives false, so the selection appears first.
            ShowaktenInfos = AktenInfos?.Any(a => (a.ZulassungswegId.HasValue && a.ImmatrikulationAndereHS.HasValue)) == true || !ZulassungswegItems.Any();

            // Uses the first entry's route, or -1 when there is no entry or it has no route.
            ZulassungswegId = AktenInfos?.FirstOrDefault()?.ZulassungswegId ?? -1;
            SelectedZulassungsweg = ZulassungswegItems?.FirstOrDefault(f => f.Id == this.ZulassungswegId);
            if (SelectedZulassungsweg != null)
            {
                // A route already stored on the first entry locks the selection.
                this.ZulassungswegDisabled = true;
            }
        }

        this.isLoading = false;

    }

    protected async Task ZulassungswegChangedHandler(int zulassungsweg)
    {
        var zulassungwegItem = ZulassungswegItems.FirstOrDefault(f => f.Id == zulassungsweg);
        this.ZulassungswegId = zulassungsweg;
        _ = await Task.Run(() => this.SelectedZulassungsweg = zulassungwegItem);
    }

    private async Task SetZulassungsweg()
    {
        // Requires a selected route; an unanswered yes/no question is stored as false.
        SelectedZulassungsweg!.ImmatrikulationOtherHS = SelectedImmatrikulationAndereHochschule!.GetValueOrDefault();
        await teilnehmerService.SetZulassungswege(SelectedZulassungsweg!);
        ShowaktenInfos = true;
    }

    public ZulassungswegItem? SelectedZulassungsweg { get; set; }


    private int ZulassungswegId { get; set; }

    private bool ZulassungswegDisabled { get; set; }

    private bool ShowaktenInfos { get; set; }

    /// <summary>
    /// Label and value pairs for the yes/no question about enrollment at another university.
    /// </summary>
    private List<KeyValuePair<string, bool>> HochschulImmatruklationData { get; set; } = new()
    {
        new KeyValuePair<string, bool>("Ja", true),
        new KeyValuePair<string, bool>("Nein", false)
    };

    private bool? SelectedImmatrikulationAndereHochschule { get; set; }

    /// <summary>
    /// Entries shown expanded in the view; set from the initialization step when only one entry
    /// exists.
    /// </summary>
    public IEnumerable<object> ExpandedItems { get; set; } = new List<object>();
}
