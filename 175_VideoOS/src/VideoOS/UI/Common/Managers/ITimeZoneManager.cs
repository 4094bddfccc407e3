using System;

namespace VideoOS.UI.Common.Managers
{
    /// <summary>
    /// The client's selected time zone, as common UI controls convert and show times in it (240's
    /// TimeZoneManagerAdapter hands it on).
    /// </summary>
    public interface ITimeZoneManager
    {
        event EventHandler TimeZoneChanged;

        TimeZoneInfo SelectedTimeZone { get; }

        string ConvertAndFormat(string formatPattern, DateTime input);

        string ConvertAndFormat(string formatPattern, DateTime input, bool injectMilliseconds, bool injectOffset);

        DateTime ParseAndConvertToLocal(string input);

        DateTime ParseAndConvertToUtc(string input);

        bool TryParseAndConvertToLocal(string input, out DateTime localTime);
    }
}
