/*
 * Renders a Blazor dialog body in which a participant picks an exam seminar (location and date)
 * and then a time slot, and books, reschedules or cancels it. The parent passes in the candidate
 * seminars, the `TeilnehmerLeistung` record and callbacks, and this component writes the selection
 * into that shared record before raising a callback. Choosing a seminar rebuilds the slot list
 * from that seminar's details and clears the slot. Choosing a slot asks `teilnehmerService`
 * whether the participant already has a booking at that time. Flags set along the way decide
 * whether the toolbar buttons are enabled.
 */
using System.Linq.Expressions;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Veranstaltung;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Classes;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace A1TeilnehmerLibrary.Shared;
#nullable disable
public class TeilnehmerKlausurBuchen : TeilnehmerComponentBaseClass
{

    /// <summary>
    /// Source for the location/date dropdown. The `SelectedSemEinheitId` setter uses
    /// `SingleOrDefault` on this list, so each `SeminarEinheitId` must appear at most once or it
    /// throws.
    /// </summary>
    [Parameter, EditorRequired]
    public List<TeilnehmerSeminarEinheitViewModel> PruefungsSeminare { get; set; }

    [Parameter, EditorRequired]
    public int ModulLzDetailId { get; set; }

    /// <summary>
    /// When set, slots whose `ExcludeModulIds` contain this id are hidden from the slot list. When
    /// null, no slot is excluded for module reasons.
    /// </summary>
    [Parameter, EditorRequired]
    public Guid? ModulId { get; set; }

    /// <summary>
    /// Shared with the parent by reference. Booking, rescheduling and the slot check all write the
    /// selection into it, so the parent sees those changes. Initialization and every action skip
    /// their work when it is null.
    /// </summary>
    [Parameter] public TeilnehmerLeistung TeilnehmerLeistung { get; set; }

    /// <summary>
    /// Slots offered for the selected seminar. The `SelectedSemEinheitId` setter fills it, and
    /// booking looks up the chosen slot here.
    /// </summary>
    private List<SeminarEinheitDetailViewModel> PruefungsTermine { get; set; }

    [Parameter, EditorRequired]
    public EventCallback OnCancel { get; set; }

    [Parameter, EditorRequired]
    public EventCallback<TeilnehmerLeistung> OnKlausurBuchen { get; set; }

    [Parameter, EditorRequired]
    public EventCallback<TeilnehmerLeistung> OnKlausurAendern { get; set; }

    [Parameter, EditorRequired]
    public EventCallback OnKlausurStornieren { get; set; }

    /// <summary>
    /// Switches the toolbar between booking mode (Buchen) and rescheduling mode (Termin ändern plus
    /// Stornieren).
    /// </summary>
    [Parameter] public bool TerminAendern { get; set; }

    /// <summary>
    /// When true, a consent checkbox is shown and must be ticked before the action buttons are
    /// enabled.
    /// </summary>
    [Parameter] public bool ShowHinweis { get; set; }
    /// <summary>
    /// Extra notice shown above the form. It stays empty unless initialization finds
    /// module-restricted slots.
    /// </summary>
    private string zusatzText { get; set; } = "";

    private bool HinweisChecked { get; set; }

    private bool isSmallDown { get; set; }

    /// <summary>
    /// Set when the slot check finds an existing booking at the same time. It disables the buttons
    /// until another slot passes the check.
    /// </summary>
    private bool isTerminBlock { get; set; }
    /// <summary>
    /// Mirrors the chosen slot's `IsVoll` flag. It shows a "fully booked" notice and disables the
    /// buttons.
    /// </summary>
    private bool isAusgebuchtBlock { get; set; }
    /// <summary>
    /// True while a book or reschedule action is running, so any render in that time shows the
    /// buttons disabled.
    /// </summary>
    private bool isBooking { get; set; }

    private int? selectedSeminarEinheitDetailId;
    private int? SelectedSeminarEinheitDetailId
    {
        get => selectedSeminarEinheitDetailId;
        set => selectedSeminarEinheitDetailId = value;
    }

    private int? selectedSemEinheitId;
    /// <summary>
    /// Selecting a seminar also rebuilds the slot list and always clears the chosen slot, so a slot
    /// from another seminar can never stay selected.
    /// </summary>
    private int? SelectedSemEinheitId
    {
        get => selectedSemEinheitId;
        set
        {
            selectedSemEinheitId = value;
            // Clearing the dropdown sets this to null, so no seminar matches. `PruefungsTermine`
            // then keeps its current contents, while the slot id below is still reset.
            var a = PruefungsSeminare?
                        .SingleOrDefault(s => s.SeminarEinheitId == selectedSemEinheitId);

            if (a != null)
            {
                // Keeps only slots that are not full and, when `ModulId` has a value, are not
                // excluded for it. Example with `ModulId` = M: slot A (free, excludes none) is
                // kept, slot B (`IsVoll`) is dropped, and slot C (excludes M) is dropped.
                PruefungsTermine = a.SeminarDetails
                    .Where(s => s.IsVoll == false)
                    .Where(s => !ModulId.HasValue || !s.ExcludeModulIds.Contains(ModulId.Value))
                    .ToList();
            }
            SelectedSeminarEinheitDetailId = null;
        }
    }

    protected override async Task OnInitializedAsync()
    {
        if (TeilnehmerLeistung != null)
        {
            // Runs the seminar setter first, which fills `PruefungsTermine` and clears the slot
            // id. Only then is the existing slot id restored, so an existing booking shows
            // preselected. Swapping these two lines would leave the slot cleared.
            SelectedSemEinheitId = TeilnehmerLeistung.SeminarEinheitId;
            SelectedSeminarEinheitDetailId = TeilnehmerLeistung.SeminarEinheitDetail
                ?.SeminarEinheitDetailId;

            // True when any slot of any seminar excludes the current module. Also true when
            // `PruefungsSeminare` is null, because of the `?? true` fallback.
            var boolGesperrt = PruefungsSeminare?.Any(a => a.SeminarDetails.Any(d => d.ExcludeModulIds.Any(e => ModulId == e))) ?? true;

            // The notice only tells the user that booking is limited to certain times. It does not
            // change which slots are offered.
            zusatzText = boolGesperrt ? "Bitte beachte, dass Du Dich für dieses Modul nur zu bestimmten vorgegebenen Uhrzeiten anmelden kannst." : string.Empty;
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
    }

    private async Task KlausurBuchen()
    {
        // `BuildToolBarContent` reads this flag, so the buttons render disabled while the callback
        // below is awaited.
        isBooking = true;
        if (TeilnehmerLeistung != null)
        {
            // `WorkShopId` takes the chosen slot id, next to the seminar id, before the parent is
            // notified.
            TeilnehmerLeistung.SeminarEinheitId = SelectedSemEinheitId;
            TeilnehmerLeistung.WorkShopId = SelectedSeminarEinheitDetailId;
            // Without a chosen slot nothing is raised, and the only effect is the `isBooking`
            // toggle.
            if (SelectedSeminarEinheitDetailId.HasValue)
            {
                var pruefungsTermin = PruefungsTermine?
                    .FirstOrDefault(p => p.SeminarEinheitDetailId == SelectedSeminarEinheitDetailId.Value);

                // The callback fires only when the selected id is found in the current slot list.
                // The full slot model is attached so the parent receives the complete slot, not
                // just its id.
                if (pruefungsTermin != null)
                {
                    TeilnehmerLeistung.SeminarEinheitDetail = pruefungsTermin;
                    await OnKlausurBuchen.InvokeAsync(TeilnehmerLeistung);
                }
                // Re-renders after the booking attempt, whether or not the callback fired.
                await InvokeAsync(StateHasChanged);
            }
        }
        // Reached on every path, so the buttons become available again after the method returns.
        isBooking = false;
    }

    private async Task KlausurAendern()
    {
        isBooking = true;
        if (TeilnehmerLeistung != null)
        {
            // Sets only the seminar id and the slot model before `OnKlausurAendern`. `WorkShopId`
            // is left as the record already holds it.
            TeilnehmerLeistung.SeminarEinheitId = SelectedSemEinheitId;

            if (SelectedSeminarEinheitDetailId.HasValue)
            {
                var pruefungsTermin = PruefungsTermine?
                    .FirstOrDefault(p => p.SeminarEinheitDetailId == SelectedSeminarEinheitDetailId.Value);

                // As in booking, the parent is notified only for a slot present in
                // `PruefungsTermine`.
                if (pruefungsTermin != null)
                {
                    TeilnehmerLeistung.SeminarEinheitDetail = pruefungsTermin;
                    await OnKlausurAendern.InvokeAsync(TeilnehmerLeistung);
                }
            }
        }
        isBooking = false;
    }

    private async Task OnTerminChanged(object value)
    {
        // The dropdown's OnChange delivers an object. Only positive int ids are checked, so
        // cleared or placeholder values do nothing.
        if (value is int id)
        {
            if (id > 0)
            {
                // Looks the slot up by the backing field. `ValueChanged` has already stored the
                // new id there by the time OnChange runs.
                var pTermin = PruefungsTermine?
                    .SingleOrDefault(s => s.SeminarEinheitDetailId == selectedSeminarEinheitDetailId);

                if (pTermin != null)
                {
                    isAusgebuchtBlock = pTermin.IsVoll;

                    // The selection is written into the shared record before the check, because
                    // the service call takes that record as its input.
                    TeilnehmerLeistung.SeminarEinheitId = SelectedSemEinheitId;
                    TeilnehmerLeistung.WorkShopId = SelectedSeminarEinheitDetailId;

                    // The result is a pair: `Item1` exposes `IsSuccessStatusCode`, and `Item2` is
                    // a conflicting seminar with a `Titel`, or null when there is no conflict.
                    var r = await teilnehmerService.CheckKlausurBuchungExist(TeilnehmerLeistung);

                    var seminar = r.Item2;
                    // A conflict counts only when the call succeeded and returned a seminar. Any
                    // other outcome clears the block.
                    if (r.Item1.IsSuccessStatusCode && seminar != null)
                    {
                        isTerminBlock = true;
                        // Clears the chosen slot so the dropdown no longer shows the conflicting
                        // time.
                        SelectedSeminarEinheitDetailId = null;
                        // The message uses the slot's start time. Example: `Von` at 14:30 gives
                        // "um 14:30 Uhr", followed by the title of the seminar already booked.
                        await Dialogs.AlertAsync($"Du hast an diesem Termin um {pTermin.Von:HH:mm} Uhr bereits eine Buchung für {seminar.Titel}", "Termin nicht möglich");
                    }
                    else
                    {
                        isTerminBlock = false;
                    }
                }
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Tracks whether the viewport is at the small breakpoint. `isSmallDown` changes dropdown
        // widths, item templates and whether Cancel is visible.
        builder.OpenComponent<TelerikMediaQuery>(0);
        builder.AddComponentParameter(1, "Media", WindowBreakPoints.SmallDown);
        builder.AddComponentParameter(2, "OnChange", EventCallback.Factory.Create<bool>(this, matches => isSmallDown = matches));
        builder.CloseComponent();

        builder.OpenElement(3, "p");
        // The warning appears only when initialization produced text, which requires a
        // `TeilnehmerLeistung` and restricted slots.
        if (!string.IsNullOrEmpty(zusatzText))
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "alert k-bg-info k-text-warning rounded");
            builder.AddAttribute(6, "role", "alert");
            builder.AddContent(7, zusatzText);
            builder.CloseElement();
        }
        // Fixed markup inserted as-is, without encoding, on every render.
        builder.AddMarkupContent(8, "<div class=\"alert k-bg-info rounded\" role=\"alert\">Hiermit möchte ich mich zu u. a. Prüfungstermin verbindlich anmelden:</div>");
        builder.CloseElement();

        builder.OpenComponent<TelerikStackLayout>(9);
        builder.AddComponentParameter(10, "Width", "100%");
        builder.AddComponentParameter(11, "Orientation", StackLayoutOrientation.Vertical);
        builder.AddComponentParameter(12, "Spacing", "6px");
        // Passing the method as a `RenderFragment` makes the stack layout render
        // `BuildStackContent` as its child content.
        builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildStackContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers are fixed per position. Conditional blocks keep their own numbers so
    /// Blazor's diff stays stable whether they render or not.
    /// </summary>
    private void BuildStackContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<FontAwesomeIcon>(1);
        builder.AddComponentParameter(2, "IconClass", fontawesome.KalendarTage);
        builder.AddComponentParameter(3, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.H4);
        builder.AddComponentParameter(4, "MarginEnd", (int?)2);
        builder.CloseComponent();
        builder.OpenComponent<TelerikFloatingLabel>(5);
        builder.AddComponentParameter(6, "Text", "Ort");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildOrtDropDown);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.OpenComponent<FontAwesomeIcon>(9);
        builder.AddComponentParameter(10, "IconClass", fontawesome.KalendarUhrzeit);
        builder.AddComponentParameter(11, "Size", (FontAwesomeIcon.IconSize?)FontAwesomeIcon.IconSize.H4);
        builder.AddComponentParameter(12, "MarginEnd", (int?)2);
        builder.CloseComponent();
        builder.OpenComponent<TelerikFloatingLabel>(13);
        builder.AddComponentParameter(14, "Text", "Termin");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildTerminDropDown);
        builder.CloseComponent();
        builder.CloseElement();

        // Set only by `OnTerminChanged`, so the notice reflects the most recently checked slot.
        if (isAusgebuchtBlock)
        {
            builder.AddMarkupContent(16, "<div class=\"alert text-danger\">Der Termin ist bereits ausgebucht.</div>");
        }

        // Consent block. Ticking the box updates `HinweisChecked`, which `BuildToolBarContent`
        // requires when `ShowHinweis` is true.
        if (ShowHinweis)
        {
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "d-flex gap-2 my-3");
            builder.OpenComponent<TelerikCheckBox<bool>>(19);
            builder.AddComponentParameter(20, "Id", "cbHinweis");
            builder.AddComponentParameter(21, "Class", "mt-2");
            builder.AddComponentParameter(22, "Value", HinweisChecked);
            builder.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => HinweisChecked = value));
            builder.AddComponentParameter(24, "ValueExpression", (Expression<Func<bool>>)(() => HinweisChecked));
            builder.CloseComponent();
            builder.AddMarkupContent(25, "<label for=\"cbHinweis\">Mit der Anmeldung zu dieser Prüfung erklärst Du Dich mit einer Aufzeichnung einverstanden. Die Aufnahmen werden nicht an Dritte weitergegeben und nach Ablauf eines Jahres gelöscht. Wenn Du dies ausdrücklich nicht möchtest und stattdessen neben der prüfenden Person von einem:einer Beisitzer:in beaufsichtigt werden möchtest, kontaktiere uns bitte per E-Mail an <a href=\"mailto:pruefung@campus.example\">pruefung@campus.example</a>. Wir versuchen dann, an dem von Dir gewünschten Termin eine Aufsichtsperson zu beauftragen.</label>");
            builder.CloseElement();
        }

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "mt-2");
        builder.OpenComponent<TelerikToolBar>(28);
        builder.AddComponentParameter(29, "Size", "sm");
        builder.AddAttribute(30, "ChildContent", (RenderFragment)BuildToolBarContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds the seminar dropdown. Its selected value is the `SeminarEinheitId`, and choosing one
    /// runs the `SelectedSemEinheitId` setter.
    /// </summary>
    private void BuildOrtDropDown(RenderTreeBuilder builder)
    {
        RenderFragment<TeilnehmerSeminarEinheitViewModel> itemTemplate = pruefungsSeminar => itemBuilder =>
        {
            if (pruefungsSeminar != null)
            {
                // On small screens each item shows date and location in a single truncated line,
                // with the full text as a tooltip. Larger screens show the full text directly.
                if (isSmallDown)
                {
                    itemBuilder.OpenElement(0, "div");
                    itemBuilder.AddAttribute(1, "title", pruefungsSeminar.DatumOrtAnmeldeFrist);
                    itemBuilder.AddAttribute(2, "class", "text-truncate");
                    itemBuilder.OpenElement(3, "span");
                    itemBuilder.AddAttribute(4, "class", "me-1 fw-semibold");
                    itemBuilder.AddContent(5, pruefungsSeminar.DatumsAngabe);
                    itemBuilder.CloseElement();
                    itemBuilder.OpenElement(6, "span");
                    itemBuilder.AddContent(7, pruefungsSeminar.OrtsName);
                    itemBuilder.CloseElement();
                    itemBuilder.CloseElement();
                }
                else
                {
                    itemBuilder.OpenElement(8, "div");
                    itemBuilder.AddContent(9, pruefungsSeminar.DatumOrtAnmeldeFrist);
                    itemBuilder.CloseElement();
                }
            }
        };

        // The closed dropdown shows only the date and location, e.g. "date location", without the
        // registration deadline.
        RenderFragment<TeilnehmerSeminarEinheitViewModel> valueTemplate = pruefungsSeminar => valueBuilder =>
        {
            if (pruefungsSeminar != null)
            {
                valueBuilder.AddContent(0, $"{pruefungsSeminar.DatumsAngabe} {pruefungsSeminar.OrtsName}");
            }
        };

        RenderFragment dropDownSettings = settingsBuilder =>
        {
            settingsBuilder.OpenComponent<DropDownListPopupSettings>(0);
            settingsBuilder.AddComponentParameter(1, "Height", "300px");
            settingsBuilder.CloseComponent();
        };

        // `TelerikDropDownList` is typed as item model and nullable int value, so clearing it
        // yields null rather than 0.
        builder.OpenComponent<TelerikDropDownList<TeilnehmerSeminarEinheitViewModel, int?>>(0);
        builder.AddComponentParameter(1, "Data", PruefungsSeminare);
        builder.AddComponentParameter(2, "DefaultText", "Wähle einen Ort und Datum");
        builder.AddComponentParameter(3, "ClearButton", true);
        builder.AddComponentParameter(4, "FilterOperator", StringFilterOperator.Contains);
        builder.AddComponentParameter(5, "ItemHeight", 35m);
        builder.AddComponentParameter(6, "PageSize", 25);
        builder.AddComponentParameter(7, "ScrollMode", DropDownScrollMode.Virtual);
        builder.AddComponentParameter(8, "TextField", "DatumOrtAnmeldeFrist");
        // The value is the `SeminarEinheitId`, which is the key the property setter uses to find
        // the seminar.
        builder.AddComponentParameter(9, "ValueField", "SeminarEinheitId");
        builder.AddComponentParameter(10, "Id", "pruefungsseminar");
        builder.AddComponentParameter(11, "Width", isSmallDown ? "330px" : "600px");
        builder.AddComponentParameter(12, "Adaptive", AdaptiveMode.None);
        builder.AddComponentParameter(13, "Value", SelectedSemEinheitId);
        // Assigning through the property, not the field, is what triggers the slot-list rebuild.
        builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => SelectedSemEinheitId = value));
        builder.AddComponentParameter(15, "ValueExpression", (Expression<Func<int?>>)(() => SelectedSemEinheitId));
        builder.AddComponentParameter(16, "ItemTemplate", itemTemplate);
        builder.AddComponentParameter(17, "ValueTemplate", valueTemplate);
        builder.AddComponentParameter(18, "DropDownListSettings", dropDownSettings);
        builder.CloseComponent();
    }

    private void BuildTerminDropDown(RenderTreeBuilder builder)
    {
        RenderFragment dropDownSettings = settingsBuilder =>
        {
            settingsBuilder.OpenComponent<DropDownListPopupSettings>(0);
            settingsBuilder.AddComponentParameter(1, "Height", "auto");
            settingsBuilder.CloseComponent();
        };

        builder.OpenComponent<TelerikDropDownList<SeminarEinheitDetailViewModel, int?>>(0);
        builder.AddComponentParameter(1, "Data", PruefungsTermine);
        // `null > 0` is false, so the slot dropdown stays disabled until a seminar is chosen.
        builder.AddComponentParameter(2, "Enabled", SelectedSemEinheitId > 0);
        builder.AddComponentParameter(3, "DefaultText", "Wähle einen Termin");
        builder.AddComponentParameter(4, "TextField", "UhrzeitMitFreiePlaetze");
        builder.AddComponentParameter(5, "ValueField", "SeminarEinheitDetailId");
        builder.AddComponentParameter(6, "Id", "pruefungstermin");
        builder.AddComponentParameter(7, "Width", isSmallDown ? "330px" : "600px");
        builder.AddComponentParameter(8, "Adaptive", AdaptiveMode.None);
        // OnChange runs the availability check. The separate `ValueChanged` handler stores the id,
        // which the check then reads.
        builder.AddComponentParameter(9, "OnChange", EventCallback.Factory.Create<object>(this, OnTerminChanged));
        builder.AddComponentParameter(10, "Value", SelectedSeminarEinheitDetailId);
        builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => SelectedSeminarEinheitDetailId = value));
        builder.AddComponentParameter(12, "ValueExpression", (Expression<Func<int?>>)(() => SelectedSeminarEinheitDetailId));
        builder.AddComponentParameter(13, "DropDownListSettings", dropDownSettings);
        builder.CloseComponent();
    }

    private void BuildToolBarContent(RenderTreeBuilder builder)
    {
        // All conditions must hold: a seminar and a slot are chosen, there is no time conflict, no
        // action is running, the slot is not full, and consent is given when required. Example:
        // with `ShowHinweis` true and `HinweisChecked` false, both buttons stay disabled.
        var buttonsEnabled = SelectedSemEinheitId.HasValue && SelectedSeminarEinheitDetailId.HasValue && !isTerminBlock && !isBooking && !isAusgebuchtBlock && (ShowHinweis ? HinweisChecked : true);

        builder.OpenComponent<ToolBarButton>(0);
        builder.AddComponentParameter(1, "ThemeColor", "primary");
        builder.AddComponentParameter(2, "Enabled", buttonsEnabled);
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, KlausurBuchen));
        // Buchen and Termin ändern share `buttonsEnabled` but are mutually visible through
        // `TerminAendern`, so only one of them shows.
        builder.AddComponentParameter(4, "Visible", !TerminAendern);
        builder.AddComponentParameter(5, "Icon", fontawesome.KlausurBuchen);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Buchen")));
        builder.CloseComponent();

        builder.OpenComponent<ToolBarButton>(7);
        builder.AddComponentParameter(8, "ThemeColor", "primary");
        builder.AddComponentParameter(9, "Enabled", buttonsEnabled);
        builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, KlausurAendern));
        builder.AddComponentParameter(11, "Visible", TerminAendern);
        builder.AddComponentParameter(12, "Icon", fontawesome.KlausurTerminAendern);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Termin ändern")));
        builder.CloseComponent();

        builder.OpenComponent<ToolBarButton>(14);
        // Cancellation of the booking is delegated entirely to the parent. It is available in
        // rescheduling mode, independent of `buttonsEnabled`.
        builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnKlausurStornieren.InvokeAsync()));
        builder.AddComponentParameter(16, "Visible", TerminAendern);
        builder.AddComponentParameter(17, "Icon", fontawesome.KlausurStornieren);
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Stornieren")));
        builder.CloseComponent();

        builder.OpenComponent<ToolBarButton>(19);
        builder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
        builder.AddComponentParameter(21, "Title", "Abbrechen");
        builder.AddComponentParameter(22, "Icon", fontawesome.Abbrechen);
        // The cancel button is hidden on small screens.
        builder.AddComponentParameter(23, "Visible", !isSmallDown);
        builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Abbrechen")));
        builder.CloseComponent();
    }
}
