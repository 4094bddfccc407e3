namespace VideoOS.UI.Common.WPF.Utils.TimePicker
{
    /// <summary>
    /// Edits a time span of less than a day as hours, minutes and seconds, as the time picker does.
    /// </summary>
    public class TimePickerSpan : TimePickerTime
    {
    }
}
