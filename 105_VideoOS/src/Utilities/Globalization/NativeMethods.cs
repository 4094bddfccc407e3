using System.Runtime.InteropServices;

namespace VideoOS.Utilities.Globalization
{
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern int GetTimeZoneInformation(out TimeZoneInformation lpTimeZoneInformation);

        /// <summary>
        /// Sets the time zone
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern bool SetTimeZoneInformation([In] ref TimeZoneInformation lpTimeZoneInformation);

        /// <summary>
        /// Converts the UTC to local time according the to the time zone passed in
        /// if null is specified it will use the current time zone
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool SystemTimeToTzSpecificLocalTime([In] ref TimeZoneInformation lpTimeZoneInformation, [In] ref SystemTime lpUniversalTime, out SystemTime lpLocalTime);

        static void SetTimeZoneInformation(TimeZoneInformation tzi)
        {
            SetTimeZoneInformation(ref tzi);
        }

        static TimeZoneInformation GetTimeZoneInformation()
        {
            TimeZoneInformation tzi;
            GetTimeZoneInformation(out tzi);
            return tzi;
        }

        public static SystemTime SystemTimeToTzSpecificLocalTime (SystemTime utcTime, TimeZoneInformation timezonInformation)
        {
            SystemTime time;
            SystemTimeToTzSpecificLocalTime(ref timezonInformation, ref utcTime, out time);
            return time;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct SystemTime
        {
            public ushort year;
            public ushort month;
            public ushort dayOfWeek;
            public ushort day;
            public ushort hour;
            public ushort minute;
            public ushort second;
            public ushort milliseconds;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct TimeZoneInformation
        {
            public int bias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string standardName;
            public SystemTime standardDate;
            public int standardBias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string daylightName;
            public SystemTime daylightDate;
            public int daylightBias;
        }
    }
}
