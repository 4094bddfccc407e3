/*
 * Names three choices for how exports treat multiple events.
 */
namespace VideoOS.Mobile.Management
{
    public enum ExportMultipleEventsConfigTypes
    {
        IgnoreMultipleEvents,
        CreateSingleExport,
        CreateMultipleExports
    }
}
