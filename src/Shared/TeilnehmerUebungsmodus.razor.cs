/*
 * Lets a participant practise a question library. On first render, LoadData fetches the library's
 * questions and the participant's stored practice answers in parallel.
 * CheckAnsweredQuestionsForResults then sorts the catalogue into unanswered, wrongly answered and
 * correctly answered lists. BuildRenderTree shows one card per list with its count, plus a reset
 * button. Picking a card sets selectedFragenKatalog, which swaps the view for a
 * TeilnehmerUebungsQuiz. Closing the quiz clears that selection and runs LoadData again.
 */
using A1TeilnehmerLibrary.Classes;
using lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1LibraryApi;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace A1TeilnehmerLibrary.Shared;

/// <summary>
///  Übungsmode für die Teilnehmerapp
/// </summary>
public class TeilnehmerUebungsmodus : TeilnehmerComponentBaseClass
{
    /// <summary>
    /// ID der <see cref="LibraryViewModel"/>
    /// </summary>
    [Parameter, EditorRequired]
    public int? LibraryId { get; set; }

    /// <summary>
    /// Zugehörügen <see cref="PruefungViewModel"/>
    /// </summary>
    [Parameter, EditorRequired]
    public PruefungViewModel? Pruefungskatalog { get; set; }

    /// <summary>
    /// Event zur Schließen des Ümungsmodus
    /// </summary>
    [Parameter, EditorRequired]
    public EventCallback CloseUebungsModus { get; set; }

    /// <summary>
    /// Aktuell benutztes <see cref="LibraryViewModel"/>
    /// </summary>
    private LibraryViewModel? currentLibrary { get; set; }

    /// <summary>
    /// bool ob gerade geladen wird.
    /// </summary>
    private bool isLoading { get; set; }

    /// <summary>
    /// Zusammengesunkener Fragenkatalog aus den Antowrt, vormals unbealantowrteten und falschbeantwortenten Fragen.
    /// </summary>
    private List<FragenViewModel>? selectedFragenKatalog { get; set; }

    /// <summary>
    /// Baut die Oberfläche des Übungsmodus auf.
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null selection means the overview is shown. Any non-null list, even an empty one,
        // switches to the quiz view below.
        if (selectedFragenKatalog == null)
        {
            builder.OpenComponent<ClosableHeader>(0);
            // A null library gives the title "Üben: " with nothing after it.
            builder.AddComponentParameter(1, "Titel", "Üben: " + currentLibrary?.Titel);
            // Wraps the parent's callback with this component as receiver, so invoking it also
            // re-renders this component.
            builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, CloseUebungsModus));
            builder.CloseComponent();

            // While loading, a skeleton replaces the cards, so stale counts are not shown.
            if (!isLoading)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "container");

                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "id", "divcards");
                builder.AddAttribute(7, "class", "row overflow-y-auto overflow-x-hidden");
                builder.AddAttribute(8, "style", "max-width:1280px;");

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "col d-sm-flex flex-wrap pb-3");

                builder.OpenComponent<QuizKatalogCard>(11);
                // Count stays nullable; the three counts come from the lists that
                // CheckAnsweredQuestionsForResults fills.
                builder.AddComponentParameter(12, "Count", vormalsUnbeantworteteFragen?.Count);
                builder.AddComponentParameter(13, "IconCssClass", fontawesome.Fragenkatalog);
                // The lambda passes the enum value, which UebungStarten receives as object and
                // pattern-checks.
                builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<object>(this, () => UebungStarten(UebenModus.Unbeantwortet)));
                builder.AddComponentParameter(15, "Titel", "Unbeantwortet");
                builder.CloseComponent();

                builder.OpenComponent<QuizKatalogCard>(17);
                builder.AddComponentParameter(18, "Count", vormalsFalschBeantworteteFragen?.Count);
                builder.AddComponentParameter(19, "IconCssClass", fontawesome.Fragenkatalog);
                builder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<object>(this, () => UebungStarten(UebenModus.Falschbeantwortet)));
                builder.AddComponentParameter(21, "Titel", "Falsch beantwortet");
                builder.CloseComponent();

                builder.OpenComponent<QuizKatalogCard>(23);
                builder.AddComponentParameter(24, "Count", gesamterFragenkatalog?.Count);
                builder.AddComponentParameter(25, "IconCssClass", fontawesome.Fragenkatalog);
                builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<object>(this, () => UebungStarten(UebenModus.Alle)));
                builder.AddComponentParameter(27, "Titel", "Alle Fragen");
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "row mt-3");

                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "col");

                builder.OpenComponent<TelerikButton>(33);
                builder.AddComponentParameter(34, "FillMode", "outline");
                builder.AddComponentParameter(35, "ThemeColor", "primary");
                builder.AddComponentParameter(36, "Size", "lg");
                builder.AddComponentParameter(37, "Icon", (object)fontawesome.Zuruecksetzen);
                // Resetting deletes the stored results on the server and then reloads everything.
                builder.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ResetBisherigeUebungsergebnisse()));
                builder.AddComponentParameter(39, "Title", "Übungsfragen zurücksetzen");
                builder.AddAttribute(40, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.AddMarkupContent(41, "Übungsfragen zurücksetzen");
                }));
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<GridSkeleton>(42);
                builder.AddComponentParameter(43, "ColumnsCount", 1);
                builder.AddComponentParameter(44, "RowsCount", 5);
                builder.CloseComponent();
            }
        }
        else
        {
            // The quiz gets the selected list and the library context; its close callback routes
            // back to CloseUebungsQuiz.
            builder.OpenComponent<TeilnehmerUebungsQuiz>(45);
            builder.AddComponentParameter(46, "CloseUebungsQuiz", EventCallback.Factory.Create(this, CloseUebungsQuiz));
            builder.AddComponentParameter(47, "FragenKatalog", selectedFragenKatalog);
            builder.AddComponentParameter(48, "FragenkatalogTitel", currentLibrary?.Titel);
            builder.AddComponentParameter(49, "Lernmodus", LernModus.Uebung);
            builder.AddComponentParameter(50, "LibraryId", LibraryId);
            builder.AddComponentParameter(51, "Pruefungskatalog", Pruefungskatalog);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Lädt dei benötigten Daten
    /// </summary>
    /// <returns></returns>
    protected override async Task OnInitializedAsync()
    {
        // The first load happens once on init; later reloads go through CloseUebungsQuiz and
        // ResetBisherigeUebungsergebnisse.
        await LoadData();
    }

    /// <summary>
    /// Lädt dei Daten.
    /// </summary>
    /// <returns></returns>
    private async Task LoadData()
    {
        // Set before both requests start, so the skeleton shows during the whole load, not just
        // one half.
        isLoading = true;

        // The two requests write different fields (gesamterFragenkatalog and beantworteteFragen),
        // so they can run at the same time.
        Task loadFragenTask = LoadAndSetUpQuizfragen();
        Task getAnswers = LoadExistingResults(CampusTeilnehmer.Studid, CampusTeilnehmer.KursKey);

        // Classification needs both the catalogue and the answers, so it must wait for both tasks.
        await Task.WhenAll(loadFragenTask, getAnswers);
        await CheckAnsweredQuestionsForResults();

        isLoading = false;
    }

    /// <summary>
    /// Lädt der Fragenkatalog aus der Datenbank
    /// </summary>
    /// <returns></returns>
    private async Task LoadAndSetUpQuizfragen()
    {
        // Without a LibraryId nothing is fetched, and gesamterFragenkatalog keeps its previous
        // value.
        if (LibraryId.HasValue)
        {
            isLoading = true;

            var (response, result) = await libraryClient.GetLibrary(LibraryId.Value);

            if (response.IsSuccessStatusCode)
            {
                // When result is null, this comparison is false and the else branch runs, which
                // sets currentLibrary to null and the catalogue to an empty list.
                if (result?.Fragen.Count == 0)
                {
                    // For an empty library, only the alert runs; currentLibrary and the catalogue
                    // keep their earlier values.
                    await Dialogs.AlertAsync("Dieser Katalog ist derzeit nicht hinterlegt.", "Fehler");
                }
                else
                {
                    currentLibrary = result;
                    gesamterFragenkatalog = result?.Fragen ?? [];
                }
            }
            else
            {
                await Dialogs.AlertAsync("Fehler bei der Ermittlung der Pruefungskataloge.", "Fehler");
            }
        }
    }

    /// <summary>
    /// Lädt die existierenden Resultate.
    /// </summary>
    /// <returns></returns>
    private async Task LoadExistingResults(int studid, string kurskey)
    {
        // The request is keyed by participant, course and library, so results from other libraries
        // are not mixed in.
        var (result, response) = await teilnehmerService.GetUebungsQuizDaten(new() { STUDID = studid, KURSKEY = kurskey, LibraryId = LibraryId });

        if (result.IsSuccessStatusCode)
        {
            // Each returned FragenViewModel stands for one answered question; its Antworten carry
            // the FrageId and the checked state.
            beantworteteFragen = response;
        }
        else
        {
            // On failure, beantworteteFragen keeps its previous contents (an empty list on first
            // load). With an empty list, every question is then treated as unanswered.
            await Dialogs.AlertAsync("Alte Übungsdaten konnten nicht geladen werden/Es existieren keine alten Übungsdaten", "Fehler");
        }
    }

    /// <summary>
    /// Überprüft welche Fragen:
    /// <list type="bullet">
    ///     <item>
    ///     Richtig Beantwortet wurden.
    ///     </item>
    ///     <item>
    ///     Falsch beantwortet wurden.
    ///     </item>
    ///     <item>
    ///     nicht beantwortet wurden.
    ///     </item>
    /// </list>
    /// </summary>
    /// <returns></returns>
    private async Task CheckAnsweredQuestionsForResults()
    {
        var fragenkatalog = gesamterFragenkatalog;

        // Sets of question IDs collected from the answer records, used to tell the categories
        // apart.
        HashSet<int?> antwortetShowedFragen = [];
        HashSet<int?> unanswertedFragen = [];
        HashSet<int?> falschanswertedFragen = [];
        // The two result lists are rebuilt from scratch on every call, so repeat loads don't add
        // duplicates.
        vormalsFalschBeantworteteFragen = [];
        vormalsKorrektBeantworteteFragen = [];

        // No stored answers means the whole catalogue counts as unanswered; the wrong and correct
        // lists stay empty.
        if (beantworteteFragen?.Count == 0)
        {
            vormalsUnbeantworteteFragen = fragenkatalog;
            return;
        }

        foreach (var show in beantworteteFragen!)
        {
            // A record is identified by the FrageId of its first answer; a record with no answers
            // yields null here.
            if (!antwortetShowedFragen.Contains(show.Antworten.FirstOrDefault()?.FrageId))
            {
                antwortetShowedFragen.Add(show.Antworten.FirstOrDefault()?.FrageId);
            }
        }

        foreach (var show in beantworteteFragen!)
        {
            int antwortenCheckCount = 0;
            // A question counts as wrong if any option's checked state differs from its correct
            // state. Example: options (Richtig=true, IsChecked=false) and (Richtig=false,
            // IsChecked=false) give a count of 1, so the question is wrong.
            foreach (var antwort in show.Antworten!)
            {
                if (antwort.Richtig != antwort.IsChecked)
                {
                    antwortenCheckCount++;
                }
            }

            // The check is keyed by FrageId, so several wrong records for one question add its ID
            // only once.
            if (antwortenCheckCount > 0 && !falschanswertedFragen.Contains(show.Antworten.FirstOrDefault().FrageId))
            {
                falschanswertedFragen.Add(show.Antworten.FirstOrDefault().FrageId);
            }
        }


        // Catalogue entries that match no answer record are collected as unanswered by ID; matched
        // ones are added to the answered-ID set.
        foreach (var vergleich in fragenkatalog!)
        {
            if (vergleich != null)
            {
                bool imShow = false;
                foreach (var Show in beantworteteFragen)
                {
                    if (vergleich.FrageId == Show.Antworten.FirstOrDefault()?.FrageId)
                    {
                        imShow = true;
                    }
                }
                if (!imShow)
                {
                    unanswertedFragen.Add(vergleich.FrageId);
                }
                else if (!antwortetShowedFragen.Contains(vergleich.FrageId))
                {
                    antwortetShowedFragen.Add(vergleich.FrageId);
                }

                imShow = false;
            }
        }

        // Records with no answers are skipped, because they carry no FrageId to look up.
        foreach (var frage in beantworteteFragen.Where(a=> a.Antworten.Count > 0).ToList())
        {
            // The decision is made per FrageId, not per record. If a question has one wrong and
            // one correct record, every record with that ID lands in the wrong list.
            if (falschanswertedFragen.Contains(frage.Antworten.FirstOrDefault().FrageId))
            {
                // The catalogue entry is looked up by FrageId. One entry is kept per question.
                vormalsFalschBeantworteteFragen.Add(fragenkatalog.Where(s=> s.FrageId == frage.Antworten.FirstOrDefault().FrageId).FirstOrDefault());
            }
            else
            {
                vormalsKorrektBeantworteteFragen.Add(fragenkatalog.Where(s => s.FrageId == frage.Antworten.FirstOrDefault().FrageId).FirstOrDefault());
            }
        }
        // Nulls come from records whose FrageId is not in the current catalogue. Distinct merges
        // repeat hits on the same catalogue entry.
        vormalsFalschBeantworteteFragen = vormalsFalschBeantworteteFragen.Where(f => f != null).Distinct().ToList();
        vormalsKorrektBeantworteteFragen = vormalsKorrektBeantworteteFragen.Where(f => f != null).Distinct().ToList();

        // Unanswered means the question's FrageId appears in no answer of any record. This does
        // not depend on the ID sets built above.
        vormalsUnbeantworteteFragen = fragenkatalog.Where(s => !beantworteteFragen.Any(v => v.Antworten.Any(x => x.FrageId == s.FrageId))).ToList();


        // The method does no awaited I/O and completes synchronously.
        await Task.FromResult(vormalsUnbeantworteteFragen);
    }

    /// <summary>
    /// Öffnet entsprechenden <see cref="TeilnehmerUebungsQuiz"/>.
    /// </summary>
    /// <param name="uebenModus"></param>
    private async Task UebungStarten(object uebenModus)
    {
        // Any argument that is not an UebenModus is ignored, and the view stays on the overview.
        if (uebenModus is UebenModus)
        {
            UebenModus enumUebenModus = (UebenModus)uebenModus;
            selectedFragenKatalog = vormalsUnbeantworteteFragen;


            switch (enumUebenModus)
            {
                case UebenModus.Unbeantwortet:
                    {
                        selectedFragenKatalog = vormalsUnbeantworteteFragen;
                        break;
                    }
                case UebenModus.Falschbeantwortet:
                    {
                        selectedFragenKatalog = vormalsFalschBeantworteteFragen;
                        break;
                    }
                // Covers UebenModus.Alle and any other value: the full catalogue.
                default:
                    {
                        selectedFragenKatalog = gesamterFragenkatalog;
                        break;
                    }
            }

            // Assigning a non-null list is what switches BuildRenderTree to the quiz view.
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Schließt den Übungsmodus.
    /// </summary>
    /// <returns></returns>
    private async Task CloseUebungsQuiz()
    {
        // Cleared first, so the next render shows the overview again.
        selectedFragenKatalog = null;
        // Reloads the catalogue and results so the card counts are recomputed from what the server
        // now holds.
        await LoadData();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Setzt die bisherigen Übungsergebnisse zurück.
    /// </summary>
    /// <returns></returns>
    private async Task ResetBisherigeUebungsergebnisse()
    {
        // Only the stored results for this participant, course and library are reset.
        var (response, result) = await teilnehmerService.ResetUebungsfragen(CampusTeilnehmer.Studid, CampusTeilnehmer.KursKey, LibraryId);

        if (response.IsSuccessStatusCode)
        {
            // Lists are emptied before reloading, so nothing from before the reset survives if a
            // reload step fails. LoadData sets isLoading to false itself; the extra assignment
            // after it leaves the same state.
            isLoading = true;
            gesamterFragenkatalog = [];
            beantworteteFragen = [];
            vormalsKorrektBeantworteteFragen = [];
            vormalsUnbeantworteteFragen = [];
            vormalsFalschBeantworteteFragen = [];

            await LoadData();
            isLoading = false;
        }
        else
        {
            // On failure, no local state is touched and the previous classification stays visible.
            await Dialogs.AlertAsync("Alte Übungsdaten konnten nicht gelöscht werden.", "Fehler");
        }
    }

    /// <summary>
    /// Injected <see cref="LibraryHttpClient"/>
    /// </summary>
    [Inject]
    private LibraryHttpClient libraryClient { get; set; }

    /// <summary>
    /// Gesamter Fragenkatalog der Library.
    /// </summary>
    private List<FragenViewModel> gesamterFragenkatalog { get; set; } = [];

    /// <summary>
    /// Bisher beantwortete Fragen aus dem Übungsmodus.
    /// </summary>
    private List<FragenViewModel> beantworteteFragen { get; set; } = [];

    /// <summary>
    /// Vormals korrekt beantwortete Fragen.
    /// </summary>
    private List<FragenViewModel> vormalsKorrektBeantworteteFragen { get; set; } = [];

    /// <summary>
    /// Vormals unbeantwortete Fragen.
    /// </summary>
    private List<FragenViewModel> vormalsUnbeantworteteFragen { get; set; } = [];

    /// <summary>
    /// Vormals falsch beantwortete Fragen.
    /// </summary>
    private List<FragenViewModel> vormalsFalschBeantworteteFragen { get; set; } = [];
}
