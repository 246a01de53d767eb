/*
 * Declares and implements the practice and quiz calls: loading quiz questions, recording practice
 * and quiz history, reading the grading scheme as an int? and the quiz results, and resetting
 * both. Each class method forwards to the inherited PostAsync<T> with nameof of itself and an
 * anonymous object of its parameters. The Update and Reset calls ask for a plain bool, while the
 * reads ask for a list or an int?.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.NSurvey;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels.Teilnehmer;

namespace lorvirex.AcademyOne.DomainLayer.Core.HttpClients.A1WebApi;

public partial interface ITeilnehmerHttpClient
{
    Task<(HttpResponseMessage, List<FragenViewModel>?)> GetUebungsQuizDaten(TeilnehmerQuizFragenViewModel quizDaten);
    Task<(HttpResponseMessage, bool)> UpdateUebungsHistory(TeilnehmerQuizFragenViewModel quizDaten);
    /// <summary>
    /// These reset calls name the learner by studid and kursKey instead of a BaseTeilnehmer; a null
    /// kursKey or libraryId goes into the argument object as it is.
    /// </summary>
    Task<(HttpResponseMessage, bool)> ResetUebungsfragen(int studid, string? kursKey, int? libraryId);
    Task<(HttpResponseMessage, int?)> GetBewertungsschema(int pruefungsId);
    Task<(HttpResponseMessage, bool)> UpdateQuizHistory(TeilnehmerQuizFragenViewModel quizDaten);
    Task<(HttpResponseMessage, List<TeilnehmerUebungsQuizErgebnisseViewModel>?)> GetQuizHistory(int studid, string? kursKey, int pruefungsId, bool isModulpruefung);
    Task<(HttpResponseMessage, bool)> ResetQuizErgebnisse(int studid, string? kursKey, int pruefungsId);
}

public partial class TeilnehmerHttpClient
{
    public Task<(HttpResponseMessage, List<FragenViewModel>?)> GetUebungsQuizDaten(TeilnehmerQuizFragenViewModel quizDaten) => PostAsync<List<FragenViewModel>>(nameof(GetUebungsQuizDaten), new { quizDaten });
    public Task<(HttpResponseMessage, bool)> UpdateUebungsHistory(TeilnehmerQuizFragenViewModel quizDaten) => PostAsync<bool>(nameof(UpdateUebungsHistory), new { quizDaten });
    public Task<(HttpResponseMessage, bool)> ResetUebungsfragen(int studid, string? kursKey, int? libraryId) => PostAsync<bool>(nameof(ResetUebungsfragen), new { studid, kursKey, libraryId });
    public Task<(HttpResponseMessage, int?)> GetBewertungsschema(int pruefungsId) => PostAsync<int?>(nameof(GetBewertungsschema), new { pruefungsId });
    public Task<(HttpResponseMessage, bool)> UpdateQuizHistory(TeilnehmerQuizFragenViewModel quizDaten) => PostAsync<bool>(nameof(UpdateQuizHistory), new { quizDaten });
    /// <summary>
    /// GetQuizHistory is the only call here taking isModulpruefung; ResetQuizErgebnisse takes the
    /// same studid, kursKey and pruefungsId without it.
    /// </summary>
    public Task<(HttpResponseMessage, List<TeilnehmerUebungsQuizErgebnisseViewModel>?)> GetQuizHistory(int studid, string? kursKey, int pruefungsId, bool isModulpruefung) => PostAsync<List<TeilnehmerUebungsQuizErgebnisseViewModel>>(nameof(GetQuizHistory), new { studid, kursKey, pruefungsId, isModulpruefung });
    public Task<(HttpResponseMessage, bool)> ResetQuizErgebnisse(int studid, string? kursKey, int pruefungsId) => PostAsync<bool>(nameof(ResetQuizErgebnisse), new { studid, kursKey, pruefungsId });
}
