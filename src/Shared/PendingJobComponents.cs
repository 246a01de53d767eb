// Compile placeholder, NOT the real component. TeilnehmerModulContent (issue 5, modules) opens
// TeilnehmerTermineList (issue 7, dates), whose first-commit file is still out of the build. They render nothing here. Delete this file
// when those jobs bring their files in (the build then reports these types as duplicates).
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared;

public class TeilnehmerTermineList : ComponentBase
{
    [Parameter] public Guid? TeilnehmerModulId { get; set; }
    [Parameter] public bool ShowDatumFilter { get; set; }
    [Parameter] public bool ShowToolbar { get; set; }
}
