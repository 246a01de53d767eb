/*
 * Code-behind state for a Blazor component that shows podcast study materials, taking the list,
 * campus role and settings as parameters from its parent and an icon class set by injection.
 */
using Microsoft.AspNetCore.Components;
using lorvirex.AcademyOne.DomainLayer.Core.Constants;
using lorvirex.AcademyOne.DomainLayer.Core.Enums;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Settings;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

public partial class TeilnehmerStudienverlaufPodcastList : ComponentBase
{
    /// <summary>
    /// EditorRequired only raises an editor warning when the parameter is omitted, so this list can
    /// still be null at runtime.
    /// </summary>
    [Parameter, EditorRequired]
    public List<TeilnehmerStudienmaterialViewModel>? Podcasts { get; set; }

    [Parameter, EditorRequired]
    public CampusRolle Rolle { get; set; }

    [Parameter, EditorRequired] 
    public A1SettingsCollection? Settings { get; set; }

    public string? CurrentVirtualFilePath { get; set; }

    private bool isMediumDown { get; set; }

    [Inject] private FontAwesomeIconClasses fontawesome { get; set; } = null!;

    /// <summary>
    /// Starts true, so the component counts as loading until some code sets it false.
    /// </summary>
    public bool IsLoading { get; set; } = true;
    
}
