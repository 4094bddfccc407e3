// Stand-in for Infragistics UltraWinSchedule: the parts of a calendar that LoadFromXml reads.
namespace Infragistics.Win.UltraWinSchedule
{
    public enum CalendarInfoCategories
    {
        All
    }
}
