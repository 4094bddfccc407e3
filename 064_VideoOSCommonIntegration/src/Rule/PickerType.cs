/*
 * Every member has an explicit number, 0 to 34 with none skipped. A stored value therefore keeps
 * meaning the same member however the lines are ordered.
 */
namespace VideoOS.Common.Integration.Rule
{
    public enum PickerType
    {
        Event = 0,
        TimeOfDay = 1,
        DayOfWeek = 2,
        RelativeTime = 3,
        TimeRange = 4,
        LogEntry = 5,
        Notification = 6,
        Devices = 7,
        DevicesEventDependent = 8,
        StateOnOff = 9,
        PatrollingProfile = 10,
        Preset = 11,
        RuleVariable = 12,
        TimeProfile = 13,
        DeviceSettings = 14,
        Recorder = 15,
        Plugins = 16,
        Framerate = 17,
        Matrix = 18,
        String = 19,
        VideoWall = 20,
        VideoWallMonitor = 21,
        VideoWallPreset = 22,
        Layout = 23,
        Archives = 24,
        Integer = 25,
        Site = 26,
        UserDefinedEvents = 27,
        Bookmark = 28,
        DRARIVEL = 29,
        Server = 30,
        File = 31,
        RecurringTime = 32,
        /// <summary>
        /// A new member needs an unused number. A repeated number would make two names aliases of
        /// one value.
        /// </summary>
        Hardware = 33,
        /// <summary>
        /// Value the administration add-in (080) uses: the audio message of a play-sound action.
        /// </summary>
        AudioMessage = 34,
    }
}
