/*
 * Declares the calendar calls: GetCalendars lists the calendars, and events are added one or many
 * at a time to one of those, each add returning a bool.
 */
using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

namespace lorvirex.AcademyOne.DomainLayer.Core.Services;

public partial interface IDocumentService
{
    /// <summary>The calendars that dates can be added to.</summary>
    Task<List<CalendarViewModel>> GetCalendars();
    Task<bool> AddCalendarEntry(TeilnehmerEvent termin, CalendarViewModel calendar);
    Task<bool> AddCalendarEntries(List<TeilnehmerEvent> termine, CalendarViewModel calendar);
}
