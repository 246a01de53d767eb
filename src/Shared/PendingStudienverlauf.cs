// Compile placeholder, NOT the real component. Versandadressen (issue 11, profile) opens
// Studienverlauf (issue 8, course of study), whose first-commit files are still out of the build
// (they in turn open BuchbareTermine of issue 7). It renders nothing here. Delete this file when
// issue 8 brings Shared/Studienverlauf in (the build then reports this type as a duplicate).
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Studienverlauf;
using Microsoft.AspNetCore.Components;

namespace A1TeilnehmerLibrary.Shared;

public class Studienverlauf : ComponentBase
{
    [Parameter] public List<KontaktAdresseViewModel> KontaktAdressen { get; set; } = new();
    [Parameter] public bool CanEditVersandAdresse { get; set; }
    [Parameter] public EventCallback<List<StudienplanViewModel>> OnSaveStudienverlaufplan { get; set; }
}
