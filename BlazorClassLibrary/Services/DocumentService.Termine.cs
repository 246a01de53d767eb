/*
 * Turns appointments into an iCalendar file and hands it to the browser as a download.
 */
using System.Text;
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;

public partial class DocumentService
{
    /// <summary>The browser has no calendars of its own: its one "calendar" is an .ics download.</summary>
    public Task<List<CalendarViewModel>> GetCalendars() => Task.FromResult(new List<CalendarViewModel> { new() { Id = "ics", Name = "Kalenderdatei (.ics)" } });

    public Task<bool> AddCalendarEntry(TeilnehmerEvent termin, CalendarViewModel calendar) => AddCalendarEntries([termin], calendar);

    public async Task<bool> AddCalendarEntries(List<TeilnehmerEvent> termine, CalendarViewModel calendar)
    {
        // Every line ends in CRLF, as iCalendar requires.
        var ics = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Online-Campus//DE\r\n");
        // Appointments without DatumVon are skipped, and a missing DatumBis makes DTEND equal
        // DTSTART.
        foreach (var termin in termine.Where(t => t.DatumVon.HasValue))
        {
            // DTSTAMP is UTC with a Z, while DTSTART and DTEND carry no zone and so are read as
            // floating local times.
            ics.Append($"BEGIN:VEVENT\r\nUID:{termin.SeminarEinheitId}@online-campus\r\nDTSTAMP:{DateTime.UtcNow:yyyyMMdd'T'HHmmss'Z'}\r\n")
               .Append($"DTSTART:{termin.DatumVon:yyyyMMdd'T'HHmmss}\r\nDTEND:{termin.DatumBis ?? termin.DatumVon:yyyyMMdd'T'HHmmss}\r\n")
               .Append($"SUMMARY:{termin.Titel}\r\nLOCATION:{termin.SeminarOrt?.VolleAnschrift}\r\nEND:VEVENT\r\n");
        }
        ics.Append("END:VCALENDAR\r\n");
        // Count is taken before the DatumVon filter. One appointment, dated or not, gives
        // "{SeminarEinheitId}.ics", and none or several give OC_Termine.ics.
        await SaveFile(termine.Count == 1 ? $"{termine[0].SeminarEinheitId}.ics" : "OC_Termine.ics", "text/calendar", Encoding.UTF8.GetBytes(ics.ToString()), false);
        return true;
    }
}
