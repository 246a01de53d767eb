/*
 * Shows a participant's achievements (Leistungen), grouped by their Lernzielform into categories,
 * as a panel bar on small screens and as a tab strip otherwise. OnInitializedAsync loads the
 * achievements once through teilnehmerService and calls InitContentList, which derives one
 * ContentTemplateItem per category from the filtering properties. It also uses the optional View
 * slug to choose the panel or tab that opens first. BuildRenderTree reads the shared state
 * (IsLoading, isSmallDown, contentTemplateItems, ExpandedItems, ActiveTabIndex). It hands every
 * category list to TeilnehmerLeistungenContent, and each of those lists is recomputed from
 * teilnehmerLeistungen on every read.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.Models.Core.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;
using static A1TeilnehmerLibrary.Classes.TeilnehmerComponentBaseClass;

namespace A1TeilnehmerLibrary.Shared;

/// <summary>
/// Besides its own members, the component uses teilnehmerService, baseTeilnehmer, A1Settings,
/// Dialogs, ServiceErrorMessage, isHochschule and fontawesome, which it reaches through the base
/// class or the static using of TeilnehmerComponentBaseClass.
/// </summary>
public class TeilnehmerLeistungenUebersicht : TeilnehmerComponentBaseClass
{
    /// <summary>
    /// The media query is emitted before the branch, so it is present in every state and
    /// isSmallDown keeps tracking the window even while the skeleton shows. Each call site has its
    /// own fixed sequence number so the renderer's diff can match frames between renders. When
    /// adding parameters, give them new, unique numbers instead of renumbering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<TelerikMediaQuery>(0);
        // The callback is created with this component as receiver, so after isSmallDown is set
        // Blazor re-renders this component and the layout switches between panel bar and tab
        // strip.
        __builder.AddComponentParameter(1, "Media", (object)WindowBreakPoints.SmallDown);
        __builder.AddComponentParameter(2,
            "OnChange",
            EventCallback.Factory.Create(this, (bool matches) => isSmallDown = matches));
        __builder.CloseComponent();
        // IsLoading is set to true before the first await in OnInitializedAsync, so the first
        // render shows the skeleton instead of an empty list.
        if (IsLoading)
        {
            __builder.OpenComponent<TabStripSkeleton>(3);
            __builder.CloseComponent();
        }
        else if (isSmallDown)
        {
            // Small-screen layout: one panel per visible category. Several panels may be open at
            // once, and the open set is bound both ways through ExpandedItems.
            __builder.OpenComponent<TelerikPanelBar>(4);
            // A new filtered and sorted list is built on every render. Only categories with at
            // least one entry appear, plus the Hochschule item when isHochschule is set.
            __builder.AddComponentParameter(5,
                "Data",
                contentTemplateItems.Where((ContentTemplateItem c) => c.Visible)
                    .OrderBy((ContentTemplateItem k) => k.Id)
                    .ToList());
            __builder.AddComponentParameter(6, "ExpandMode", (object)PanelBarExpandMode.Multiple);
            __builder.AddComponentParameter(7, "ExpandedItems", ExpandedItems);
            __builder.AddComponentParameter(8,
                "ExpandedItemsChanged",
                EventCallback.Factory.Create<IEnumerable<object>>(this,
                    __value => ExpandedItems = __value));
            __builder.AddAttribute(9,
                "PanelBarBindings",
                (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<PanelBarBinding>(10);
                    __builder2.AddAttribute(11,
                        "HeaderTemplate",
                        (RenderFragment<object>)((context) =>
                            (__builder3) =>
                            {
                                // The binding templates receive the data item typed as object. The
                                // pattern match turns it back into ContentTemplateItem, and any
                                // other object renders an empty header.
                                if (context is ContentTemplateItem contentTemplateItem)
                                {
                                    __builder3
                                        .OpenComponent<PanelBarHeaderTemplate>(12);
                                    __builder3.AddComponentParameter(13,
                                        "Title",
                                        (object)contentTemplateItem.Title);
                                    __builder3.AddComponentParameter(14,
                                        "IconCssClass",
                                        (object)contentTemplateItem.IconCssClass);
                                    __builder3.AddComponentParameter(15,
                                        "Anzahl",
                                        (object)contentTemplateItem.Count);
                                    __builder3.CloseComponent();
                                }
                            }));
                    __builder2.AddAttribute(16,
                        "ContentTemplate",
                        (RenderFragment<object>)((context) =>
                            (__builder3) =>
                            {
                                if (context is ContentTemplateItem contentTemplateItem2)
                                {
                                    // Every category list is passed, not just the one matching the
                                    // item, so each property access re-runs its LINQ filter over
                                    // teilnehmerLeistungen for every expanded panel.
                                    __builder3
                                        .OpenComponent<TeilnehmerLeistungenContent>(17);
                                    __builder3.AddComponentParameter(18,
                                        "contentTemplateItem",
                                        (object)contentTemplateItem2);
                                    __builder3.AddComponentParameter(19,
                                        "Abschlussarbeiten",
                                        Abschlussarbeiten);
                                    __builder3.AddComponentParameter(20,
                                        "AngemeldeteLeistungen",
                                        AngemeldeteLeistungen);
                                    __builder3.AddComponentParameter(21,
                                        "Ausbildungsnachweise",
                                        Ausbildungsnachweise);
                                    __builder3.AddComponentParameter(22,
                                        "Einsendearbeiten",
                                        Einsendearbeiten);
                                    __builder3.AddComponentParameter(23,
                                        "Fallstudien",
                                        Fallstudien);
                                    __builder3.AddComponentParameter(24,
                                        "Hausarbeiten",
                                        Hausarbeiten);
                                    __builder3.AddComponentParameter(25,
                                        "Klausuren",
                                        Klausuren);
                                    __builder3.AddComponentParameter(26,
                                        "Lehrprobe",
                                        Lehrprobe);
                                    __builder3.AddComponentParameter(27,
                                        "Lizenzen",
                                        Lizenzen);
                                    __builder3.AddComponentParameter(28,
                                        "MuendlichePruefungen",
                                        MuendlichePruefungen);
                                    __builder3.AddComponentParameter(29,
                                        "Praesentationen",
                                        Praesentationen);
                                    __builder3.AddComponentParameter(30,
                                        "Praxisphasen",
                                        Praxisphasen);
                                    __builder3.AddComponentParameter(31,
                                        "Projektarbeiten",
                                        Projektarbeiten);
                                    __builder3.AddComponentParameter(32,
                                        "Uebungsklausuren",
                                        Uebungsklausuren);
                                    __builder3.AddComponentParameter(33,
                                        "Unterrichtsentwuerfe",
                                        Unterrichtsentwuerfe);
                                    __builder3.AddComponentParameter(34,
                                        "UsePruefungsAnmeldung",
                                        UsePruefungsAnmeldung);
                                    __builder3.AddComponentParameter(35,
                                        "Webpruefungen",
                                        Webpruefungen);
                                    __builder3.AddComponentParameter(36,
                                        "Webtests",
                                        Webtests);
                                    __builder3.AddComponentParameter(37,
                                        "Zertifikate",
                                        Zertifikate);
                                    __builder3.CloseComponent();
                                }
                            }));
                    __builder2.CloseComponent();
                }));
            __builder.CloseComponent();
        }
        else
        {
            // Wide-screen layout: one tab per visible category, with the selected tab bound both
            // ways through ActiveTabIndex.
            __builder.OpenComponent<TelerikTabStrip>(38);
            __builder.AddComponentParameter(39, "PersistTabContent", (object)true);
            // ActiveTabIndex counts visible tabs only. OnInitializedAsync computes it the same
            // way, as an index into the visible items.
            __builder.AddComponentParameter(40, "ActiveTabIndex", (object)ActiveTabIndex);
            __builder.AddComponentParameter(41,
                "ActiveTabIndexChanged",
                EventCallback.Factory.Create<int>(this,
                    __value => ActiveTabIndex = __value));
            __builder.AddAttribute(42,
                "ChildContent",
                (RenderFragment)((__builder2) =>
                {
                    // InitContentList adds the items in ascending Id order, so ordering by Id
                    // keeps that order. It also keeps the tab positions consistent with the
                    // IndexOf in OnInitializedAsync.
                    foreach (var item in (from t in contentTemplateItems
                                          where t.Visible
                                          orderby t.Id
                                          select t).ToList())
                    {
                        __builder2.OpenComponent<TabStripTab>(43);
                        __builder2.AddComponentParameter(44, "Title", item.Title);
                        // This is always true, because the loop only yields visible items.
                        __builder2.AddComponentParameter(45, "Visible", (object)item.Visible);
                        __builder2.AddAttribute(46,
                            "HeaderTemplate",
                            (RenderFragment)((__builder3) =>
                            {
                                __builder3
                                    .OpenComponent<TabStripHeaderTemplate>(47);
                                __builder3.AddComponentParameter(48,
                                    "Title",
                                    (object)item.Title);
                                __builder3.AddComponentParameter(49,
                                    "IconCssClass",
                                    (object)item.IconCssClass);
                                __builder3.AddComponentParameter(50,
                                    "Anzahl",
                                    (object)item.Count);
                                __builder3.CloseComponent();
                            }));
                        __builder2.AddAttribute(51,
                            "Content",
                            (RenderFragment)((__builder3) =>
                            {
                                // As in the panel bar, every category list is handed over and the
                                // content component picks what it shows from contentTemplateItem.
                                __builder3
                                    .OpenComponent<TeilnehmerLeistungenContent>(52);
                                __builder3.AddComponentParameter(53,
                                    "contentTemplateItem",
                                    (object)item);
                                __builder3.AddComponentParameter(54,
                                    "Abschlussarbeiten",
                                    Abschlussarbeiten);
                                __builder3.AddComponentParameter(55,
                                    "AngemeldeteLeistungen",
                                    AngemeldeteLeistungen);
                                __builder3.AddComponentParameter(56,
                                    "Ausbildungsnachweise",
                                    Ausbildungsnachweise);
                                __builder3.AddComponentParameter(57,
                                    "Einsendearbeiten",
                                    Einsendearbeiten);
                                __builder3.AddComponentParameter(58,
                                    "Fallstudien",
                                    Fallstudien);
                                __builder3.AddComponentParameter(59,
                                    "Hausarbeiten",
                                    Hausarbeiten);
                                __builder3.AddComponentParameter(60,
                                    "Klausuren",
                                    Klausuren);
                                __builder3.AddComponentParameter(61,
                                    "Lehrprobe",
                                    Lehrprobe);
                                __builder3.AddComponentParameter(62,
                                    "Lizenzen",
                                    Lizenzen);
                                __builder3.AddComponentParameter(63,
                                    "MuendlichePruefungen",
                                    MuendlichePruefungen);
                                __builder3.AddComponentParameter(64,
                                    "Praesentationen",
                                    Praesentationen);
                                __builder3.AddComponentParameter(65,
                                    "Praxisphasen",
                                    Praxisphasen);
                                __builder3.AddComponentParameter(66,
                                    "Projektarbeiten",
                                    Projektarbeiten);
                                __builder3.AddComponentParameter(67,
                                    "Uebungsklausuren",
                                    Uebungsklausuren);
                                __builder3.AddComponentParameter(68,
                                    "Unterrichtsentwuerfe",
                                    Unterrichtsentwuerfe);
                                __builder3.AddComponentParameter(69,
                                    "UsePruefungsAnmeldung",
                                    UsePruefungsAnmeldung);
                                __builder3.AddComponentParameter(70,
                                    "Webpruefungen",
                                    Webpruefungen);
                                __builder3.AddComponentParameter(71,
                                    "Webtests",
                                    Webtests);
                                __builder3.AddComponentParameter(72,
                                    "Zertifikate",
                                    Zertifikate);
                                __builder3.CloseComponent();
                            }));
                        // Keying each tab by the category Id lets Blazor keep an existing tab's
                        // component when other categories appear or disappear, rather than
                        // matching tabs by position.
                        __builder2.SetKey(item.Id);
                        __builder2.CloseComponent();
                    }
                }));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// This is a slug such as "klausuren" that picks the initially opened category. It is compared
    /// with the transformed titles and cleared once it has been applied.
    /// </summary>
    [Parameter]
    public string? View { get; set; }

    /// <summary>
    /// This is passed unchanged to the service call and may be null.
    /// </summary>
    [Parameter]
    public Guid? TeilnehmerModulId { get; set; }

    /// <summary>
    /// This is only forwarded to TeilnehmerLeistungenContent; the component itself does not
    /// evaluate it.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public bool UsePruefungsAnmeldung { get; set; }

    /// <summary>
    /// It stays null until a successful load returns a non-null list. While it is null, every
    /// category property yields an empty list.
    /// </summary>
    private List<TeilnehmerLeistung>? teilnehmerLeistungen { get; set; }

    /// <summary>
    /// InitContentList replaces this list as a whole. It starts empty, so the layouts render no
    /// categories before loading.
    /// </summary>
    private List<ContentTemplateItem> contentTemplateItems { get; set; } = new List<ContentTemplateItem>();

    /// <summary>
    /// These are the open panels of the small-screen layout. The items are objects because the
    /// panel bar binds to object.
    /// </summary>
    private IEnumerable<object> ExpandedItems { get; set; } = new List<object>();

    /// <summary>
    /// This starts false, so a wide layout is assumed until the media query reports a match.
    /// </summary>
    private bool isSmallDown { get; set; } = false;

    private int ActiveTabIndex { get; set; } = 0;

    /// <summary>
    /// This and the other category properties below filter teilnehmerLeistungen afresh and return a
    /// new list on each read. Without loaded data they return an empty list instead of null.
    /// </summary>
    private List<TeilnehmerLeistung> Abschlussarbeiten =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Abschlussarbeit)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    /// <summary>
    /// Registered achievements whose event date is already fixed and lies on or before today plus
    /// A1Settings.MinFristTageAbmeldungKlausur days. Only exams (Klausur) and bookable entries
    /// qualify. This list has no tab of its own and is only handed to the content component.
    /// </summary>
    private List<TeilnehmerLeistung> AngemeldeteLeistungen =>
        teilnehmerLeistungen?
            .Where(delegate(TeilnehmerLeistung tl)
            {
                if (tl.Angemeldet)
                {
                    DateTime? datumVeranstaltung = tl.DatumVeranstaltung;
                    // This is the cutoff. With today the 10th and a setting of 7, the cutoff is
                    // the 17th at 00:00: an event on the 15th is kept, while one on the 20th is
                    // not. Because DateTime.Today has no time of day, an event on the 17th at
                    // 09:00 is already past the cutoff. Without settings the offset is 0 and the
                    // cutoff is today at midnight.
                    DateTime dateTime = DateTime.Today.AddDays(A1Settings?.MinFristTageAbmeldungKlausur ?? 0);
                    // An entry without an event date never qualifies, whatever its form or Buchbar
                    // flag.
                    if ((datumVeranstaltung.HasValue ? (datumVeranstaltung.GetValueOrDefault() <= dateTime) : false) &&
                        ((tl.LernzielForm == Lernzielform.Klausur) || tl.Buchbar))
                    {
                        return true;
                    }
                }
                return false;
            })
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Ausbildungsnachweise =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Ausbildungsnachweis)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    /// <summary>
    /// HomeWork entries go here. Einsendeaufgabe entries are counted under Hausarbeiten instead.
    /// </summary>
    private List<TeilnehmerLeistung> Einsendearbeiten =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.HomeWork)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Fallstudien =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Fallstudie)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    /// <summary>
    /// This combines two forms, so the Hausarbeiten count includes Einsendeaufgabe entries.
    /// </summary>
    private List<TeilnehmerLeistung> Hausarbeiten =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Hausarbeit || tl.LernzielForm == Lernzielform.Einsendeaufgabe)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Klausuren =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Klausur)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Lehrprobe =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Lehrprobe)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Lizenzen =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Lizenz)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> MuendlichePruefungen =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) =>
                tl.LernzielForm == Lernzielform.MuendlichPruefung)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Praesentationen =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Praesentation)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Praxisphasen =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Praxisphase)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Projektarbeiten =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Projektarbeit)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    /// <summary>
    /// MockupKlausur entries are kept apart from Klausuren and get their own category, Id 16.
    /// </summary>
    private List<TeilnehmerLeistung> Uebungsklausuren =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.MockupKlausur)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Unterrichtsentwuerfe =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) =>
                tl.LernzielForm == Lernzielform.Unterrichtsentwurf)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Webpruefungen =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Webpruefung)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Webtests =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Webtest)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    private List<TeilnehmerLeistung> Zertifikate =>
        teilnehmerLeistungen?
            .Where((TeilnehmerLeistung tl) => tl.LernzielForm == Lernzielform.Zertifikat)
            .ToList() ??
        new List<TeilnehmerLeistung>();

    /// <summary>
    /// This is true only while OnInitializedAsync runs, and it switches the render tree to the
    /// skeleton.
    /// </summary>
    private bool IsLoading { get; set; } = default(bool);

    /// <summary>
    /// Runs once per component instance. The order is: load the achievements, build the category
    /// items from them, then choose the initially open panel or tab. Loading ends even when the
    /// service call fails.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        IsLoading = true;

        (HttpResponseMessage? httpResponseMessage, List<TeilnehmerLeistung>? leistungen) = await teilnehmerService.GetTeilnehmerLeistungenAsync(baseTeilnehmer, TeilnehmerModulId);

        if (httpResponseMessage.IsSuccessStatusCode)
        {
            // A null result leaves teilnehmerLeistungen unchanged, so the categories are built
            // from empty lists and none of the data categories becomes visible.
            if (leistungen is not null)
                teilnehmerLeistungen = leistungen;

            // This must run after teilnehmerLeistungen is assigned, because every Count and
            // Visible value is read from the category properties at this moment.
            InitContentList();

            // InitContentList creates new item instances, so a previously expanded item is swapped
            // for the item with the same Id from the new list.
            if (ExpandedItems.Any() && ExpandedItems.First() is ContentTemplateItem expandItem)
                ExpandedItems = new List<object>() { contentTemplateItems.FirstOrDefault(a => a.Id == expandItem.Id)! };
            else if (!string.IsNullOrEmpty(View))
            {
                // The title is turned into a slug: it is lowercased, spaces become hyphens, and ä,
                // ü and ö become ae, ue and oe. That result is compared with the lowercased View.
                // For example, "mündliche Prüfungen" becomes "muendliche-pruefungen", and
                // "Übungsklausuren" becomes "uebungsklausuren" because lowercasing happens first.
                if (contentTemplateItems.FirstOrDefault(a => a.Title.ToLower().Replace(" ", "-")
                                                                .Replace("ä", "ae")
                                                                .Replace("ü", "ue")
                                                                .Replace("ö", "oe") == View.ToLower()) is
                    ContentTemplateItem item)
                {
                    // One match sets both layouts, so the right panel is open or the right tab is
                    // active whichever layout the media query later picks.
                    ExpandedItems = new List<object>() { item };
                    // This is the position among visible items in list order. With only Klausuren
                    // (Id 0) and Hausarbeiten (Id 2) visible, View "hausarbeiten" gives index 1. A
                    // match on a hidden category gives -1 from IndexOf.
                    ActiveTabIndex = contentTemplateItems.Where(s => s.Visible).ToList().IndexOf(item);
                }
                // Clearing View means the slug is applied only on this first load.
                View = null;
            }
        }
        else
            await Dialogs.AlertAsync(ServiceErrorMessage, "Fehler");

        // Reached on both the success path and the error path, after any alert has been awaited,
        // so the skeleton never stays up.
        IsLoading = false;
    }

    /// <summary>
    /// Builds a fixed set of 18 categories with Ids 0 to 17. The Id sets the display order in both
    /// layouts, Count is the number of matching entries, and Visible is true when the category has
    /// at least one entry. Each category property is read twice here, so each filter runs twice.
    /// </summary>
    private void InitContentList()
    {
        List<ContentTemplateItem> cList = new List<ContentTemplateItem>();
        // Titles double as the source of the View slug. Renaming a title changes which View value
        // selects the category.
        cList.Add(new ContentTemplateItem()
        {
            Id = 0,
            Count = Klausuren.Count,
            Title = "Klausuren",
            IconCssClass = fontawesome.Klausuren,
            Visible = Klausuren?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 1,
            Count = MuendlichePruefungen.Count,
            Title = "mündliche Prüfungen",
            IconCssClass = fontawesome.MuendlichePruefung,
            Visible = MuendlichePruefungen?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 2,
            Count = Hausarbeiten.Count,
            Title = "Hausarbeiten",
            IconCssClass = fontawesome.Hausarbeit,
            Visible = Hausarbeiten?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 3,
            Count = Einsendearbeiten.Count,
            Title = "Einsendearbeiten",
            IconCssClass = fontawesome.Einsendearbeit,
            Visible = Einsendearbeiten?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 4,
            Count = Fallstudien.Count,
            Title = "Fallstudien",
            IconCssClass = fontawesome.Fallstudie,
            Visible = Fallstudien?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 5,
            Count = Projektarbeiten.Count,
            Title = "Projektarbeiten",
            IconCssClass = fontawesome.Projektarbeit,
            Visible = Projektarbeiten?.Any() ?? false
        });

        // The title "Tests" belongs to the Webtests list, so View "tests" selects this item. The
        // Webpruefungen item below is titled "Webtests" and is selected by View "webtests".
        cList.Add(new ContentTemplateItem()
        {
            Id = 6,
            Count = Webtests.Count,
            Title = "Tests",
            IconCssClass = fontawesome.WebTest,
            Visible = Webtests?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 7,
            Count = Webpruefungen.Count,
            Title = "Webtests",
            IconCssClass = fontawesome.WebTest,
            Visible = Webpruefungen?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 8,
            Count = Lehrprobe.Count,
            Title = "Lehrproben",
            IconCssClass = fontawesome.Lehrprobe,
            Visible = Lehrprobe?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 9,
            Count = Unterrichtsentwuerfe.Count,
            Title = "Unterrichtsentwürfe",
            IconCssClass = fontawesome.Unterrichtsentwurf,
            Visible = Unterrichtsentwuerfe?.Any() ?? false
        });

        // This reuses the Lehrprobe icon, so Präsentationen and Lehrproben look alike in the
        // headers.
        cList.Add(new ContentTemplateItem()
        {
            Id = 10,
            Count = Praesentationen.Count,
            Title = "Präsentationen",
            IconCssClass = fontawesome.Lehrprobe,
            Visible = Praesentationen?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 11,
            Count = Lizenzen.Count,
            Title = "Lizenzen",
            IconCssClass = fontawesome.Lizenz,
            Visible = Lizenzen?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 12,
            Count = Zertifikate.Count,
            Title = "Zertifikate",
            IconCssClass = fontawesome.Zertifikat,
            Visible = Zertifikate.Any()
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 13,
            Count = Praxisphasen.Count,
            Title = "Praxisphasen",
            IconCssClass = fontawesome.Praxisphasen,
            Visible = Praxisphasen?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 14,
            Count = Abschlussarbeiten.Count,
            Title = "Abschlussarbeiten",
            IconCssClass = fontawesome.Abschlussarbeit,
            Visible = Abschlussarbeiten?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 15,
            Count = Ausbildungsnachweise.Count,
            Title = "Ausbildungsnachweise",
            IconCssClass = fontawesome.Ausbildungsnachweise,
            Visible = Ausbildungsnachweise?.Any() ?? false
        });

        cList.Add(new ContentTemplateItem()
        {
            Id = 16,
            Count = Uebungsklausuren.Count,
            Title = "Übungsklausuren",
            IconCssClass = fontawesome.Klausuren,
            Visible = Uebungsklausuren?.Any() ?? false
        });

        //Anzeige nur für Hochschule
        cList.Add(new ContentTemplateItem()
        {
            Id = 17,
            Title = "Rücktritt von Prüfungsleistungen",
            IconCssClass = fontawesome.Abschlussarbeit,
            Visible = isHochschule
        });

        // The list is assigned only after all items are built, so renders always see a complete
        // set. The last item, Id 17, has no Count set and no data list behind it: its visibility
        // depends only on isHochschule.
        contentTemplateItems = cList;
    }
}
