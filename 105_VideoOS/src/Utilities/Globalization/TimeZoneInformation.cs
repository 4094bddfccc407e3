using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

using Microsoft.Win32;

namespace VideoOS.Utilities.Globalization
{
    /// <summary>
    /// Thrown when an exception occurs while manipulating time zones.
    /// </summary>
    public class TimeZoneException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the Exception class.
        /// </summary>
        public TimeZoneException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Exception class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public TimeZoneException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Exception class
        /// with a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason
        /// for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the
        /// current exception. If the innerException parameter is not a null
        /// reference, the current exception is raised in a catch block that handles
        /// the inner exception.</param>
        public TimeZoneException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Represents information about a time zone, typically one available 
    /// on the local computer.
    /// </summary>
    public class TimeZoneInformation
    {
        private static readonly string TimeZonesRegistryKeyName = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones";

        private NativeMethods.TimeZoneInformation nativeTimeZoneInformation;
        private string name;
        private string displayName;
        private int displayIndex;

        #region Class methods.

        /// <summary>
        /// Returns the available time zones on the local computer.
        /// </summary>
        /// <remarks>
        /// Available time zones are read from the registry. If this method
        /// fails to access the registry or the contents in the registry 
        /// is not as expected -- an exception is thrown.
        /// </remarks>
        /// <returns>The available time zones on the local computer.</returns>
        public static TimeZoneInformation[] GetAvailableTimeZones()
        {
            List<TimeZoneInformation> timeZones = new List<TimeZoneInformation>();
            try
            {
                // If the Time Zones key is missing, key is null. The exception raised on the next
                // line is then wrapped below as TimeZoneException.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TimeZonesRegistryKeyName, false))
                {

                    foreach (string subKeyName in key.GetSubKeyNames())
                    {
                        // Construction stores only the name. Each zone reads its own key on first
                        // property access, so a broken subkey is not detected here.
                        timeZones.Add(new TimeZoneInformation(subKeyName));
                    }

                    key.Close();
                }
            }
            catch (TimeZoneException)
            {
                throw;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new TimeZoneException("Failed to initialize ", exception);
            }

            return timeZones.ToArray();
        }

        /// <summary>
        /// Returns an object representing the time zone that corresponds to the
        /// given time zone name.
        /// </summary>
        /// <param name="timeZoneName">The name of the time zone to obtain.</param>
        /// <returns>An object representing the time zone that corresponds to
        /// the given time zone name.</returns>
        public static TimeZoneInformation GetTimeZoneByName(string timeZoneName)
        {
            if (timeZoneName == null)
            {
                throw new ArgumentNullException("timeZoneName");
            }

            TimeZoneInformation ret = new TimeZoneInformation(timeZoneName);
            // Loading at once makes an unknown name fail here with TimeZoneNotFoundException
            // instead of at the first property access.
            ret.EnsureNativeTimeZoneInformationInitialized();

            return ret;
        }

        /// <summary>
        /// Returns an object representing the time zone of the local computer.
        /// </summary>
        /// <returns>An object representing the local time zone.</returns>
        /// <exception cref="TimeZoneNotFoundException">Thrown if this method is unable to find
        /// information about the local time zone.</exception>
        public static TimeZoneInformation GetCurrentTimeZone()
        {
            try
            {
                // This fast path works only when a registry key is named exactly like the
                // computer's standard name. Any failure other than out-of-memory falls through to
                // the scan below.
                return GetTimeZoneByName(TimeZone.CurrentTimeZone.StandardName);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch { /* Ignore any other exceptions at this point */}

            // The scan matches each zone's Std value. One unreadable zone is skipped, but a
            // failure to list the zones is not caught here and escapes as TimeZoneException rather
            // than TimeZoneNotFoundException.
            foreach (TimeZoneInformation timeZone in TimeZoneInformation.GetAvailableTimeZones())
            {
                try
                {
                    // String.Compare here is case-sensitive and uses the current culture.
                    if (String.Compare(timeZone.StandardName, TimeZone.CurrentTimeZone.StandardName) == 0)
                    {
                        return timeZone;
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch { /* Ignore any other exceptions at this point */}
            }

            throw new TimeZoneNotFoundException(
                String.Format(CultureInfo.InvariantCulture,
                 "Unable to find information about the current time zone. Name: {0}",
                 TimeZone.CurrentTimeZone.StandardName));
        }

        /// <summary>
        /// Converts a coordinated universal time (UTC) to the time zone specific local time.
        /// </summary>
        /// <param name="utcTime">An UTC time.</param>
        /// <param name="timeZoneInformation">Time zone information retrieved using
        /// <see cref="GetTimeZoneByName"/> or <see cref="GetCurrentTimeZone"/>
        /// </param>
        /// <returns>Local time at the timeZoneInformation</returns>
        public static DateTime ConvertToTimeZoneSpecificLocalTime(DateTime utcTime,
            TimeZoneInformation timeZoneInformation)
        {
            if (timeZoneInformation == null)
            {
                throw new ArgumentNullException("timeZoneInformation");
            }

            // An Unspecified kind is accepted and taken as UTC; Local times are rejected.
            if ((utcTime.Kind != DateTimeKind.Utc) &&
                (utcTime.Kind != DateTimeKind.Unspecified))
            {
                throw new ArgumentException(
                    "Only utc times can be converted to timezone specific local time");
            }

            // SYSTEMTIME only goes down to milliseconds, so sub-millisecond ticks are dropped. For
            // example, 12:00:00.1234567 converts as 12:00:00.123.
            NativeMethods.SystemTime utcSystime = DateTimeToSysTime(utcTime);
            NativeMethods.SystemTime localSystime = NativeMethods.SystemTimeToTzSpecificLocalTime(utcSystime,
                timeZoneInformation.NativeTimeZoneInformation);
            // The result is Unspecified because it is local to the given zone, not to this
            // computer.
            return SystimeToDateTime(localSystime, DateTimeKind.Unspecified);
        }

        #endregion Class methods.

        #region Properties.

        /// <summary>
        /// Reading this property loads the registry data on first use, so a conversion can throw
        /// TimeZoneNotFoundException or TimeZoneException.
        /// </summary>
        private NativeMethods.TimeZoneInformation NativeTimeZoneInformation
        {
            get
            {
                EnsureNativeTimeZoneInformationInitialized();
                return this.nativeTimeZoneInformation;
            }
        }

        /// <summary>
        /// The time zone name, which corresponds to the name of the time zone's
        /// registry key.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }
        /// <summary>
        /// Display text that describes this time zone, which is typically a
        /// combination of the bias and the <see cref="StandardName" />.
        /// </summary>
        public string DisplayName
        {
            get
            {
                EnsureNativeTimeZoneInformationInitialized();
                return this.displayName;
            }
        }

        /// <summary>
        /// Returns the display order index of this time zone relative to
        /// other time zones.
        /// </summary>
        public int DisplayIndex
        {
            get
            {
                EnsureNativeTimeZoneInformationInitialized();
                return this.displayIndex;
            }
        }

        /// <summary>
        /// The difference, in minutes, between UTC time and the local os time.
        /// This does not include <see cref="DaylightBias"/>.
        /// </summary>
        public int Bias
        {
            get
            {
                EnsureNativeTimeZoneInformationInitialized();
                return this.nativeTimeZoneInformation.bias;
            }
        }

        /// <summary>
        /// The bias value to be used during local time translations that occur during 
        /// standard time.  
        /// This member is ignored if a value for the StandardDate member is not supplied.
        /// This value is added to the value of the Bias member to
        /// form the bias used during standard time.  In most time zones, the value of this member is zero.
        /// </summary>
        public int StandardBias
        {
            get
            {
                EnsureNativeTimeZoneInformationInitialized();
                return this.nativeTimeZoneInformation.standardBias;
            }
        }

        /// <summary>
        /// The description for daylight time. 
        /// This name is not suitable for display to users. For more information, see the <see cref="DisplayName"/>
        /// property.
        /// </summary>
        public string DaylightName
        {
            get
            {
                EnsureNativeTimeZoneInformationInitialized();
                return this.nativeTimeZoneInformation.daylightName;
            }
        }

        /// <summary>
        /// The description for standard time. 
        /// This name is not suitable for display to users. For more information, see the <see cref="DisplayName"/>
        /// property.
        /// </summary>
        public string StandardName
        {
            get
            {
                EnsureNativeTimeZoneInformationInitialized();
                return this.nativeTimeZoneInformation.standardName;
            }
        }

        /// <summary>
        /// The bias value to be used during local time translations that occur during daylight
        /// saving time.  
        /// This member is ignored if a value for the DaylightDate member is not supplied.
        /// This value is added to the value of the Bias member to form the bias used during daylight
        /// time. In most time zones, the value of this member is -60.
        /// </summary>
        public int DaylightBias
        {
            get
            {
                EnsureNativeTimeZoneInformationInitialized();
                return this.nativeTimeZoneInformation.daylightBias;
            }
        }

        #endregion Properties.

        #region Instance methods.

        /// <summary>
        /// Converts a coordinated universal time (UTC) to the time zone specific local time.
        /// </summary>
        /// <param name="utcTime">An UTC time.</param>
        /// <returns>Local time at the timeZoneInformation</returns>
        public DateTime ConvertUtcTimeToLocalTime(DateTime utcTime)
        {
            return ConvertToTimeZoneSpecificLocalTime(utcTime, this);
        }

        #endregion Instance methods.

        #region Initialization methods.

        /// <summary>
        /// Only the registry key name is set. Everything else is loaded lazily by
        /// EnsureNativeTimeZoneInformationInitialized.
        /// </summary>
        private TimeZoneInformation(string name)
        {
            this.name = name;
        }

        private bool IsInitialized
        {
            get
            {
                return this.displayName != null;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "InnerException")]
        private void EnsureNativeTimeZoneInformationInitialized()
        {
            // The unlocked check avoids taking the lock once data is loaded. The second check
            // inside the lock stops two threads from both reading the registry.
            if (IsInitialized)
            {
                return;
            }

            lock (this)
            {
                if (IsInitialized)
                {
                    return;
                }

                try
                {
                    string keyName = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}",
                        TimeZonesRegistryKeyName,
                        this.name);

                    using (RegistryKey tz = Registry.LocalMachine.OpenSubKey(keyName, false))
                    {
                        if (tz == null)
                        {
                            throw new TimeZoneNotFoundException(
                                String.Format(CultureInfo.InvariantCulture,
                                "Unable to find information about the time zone. Name: {0}",
                                this.name));
                        }

                        // The empty-string default keeps displayName non-null when Display is
                        // absent, because IsInitialized treats null as not yet loaded.
                        this.displayName = (string)tz.GetValue("Display", "");
                        // Index must be stored as a DWORD; any other type fails the int cast and
                        // becomes TimeZoneException. When Index is absent, the value is 0.
                        this.displayIndex = (int)tz.GetValue("Index", 0);
                        // Std and Dlt stay null when absent, without an exception.
                        this.nativeTimeZoneInformation.standardName = (string)tz.GetValue("Std");
                        this.nativeTimeZoneInformation.daylightName = (string)tz.GetValue("Dlt");

                        // TZI is a binary value read in a fixed layout: three Int32 biases at
                        // bytes 0, 4 and 8, then two 16-byte SYSTEMTIME blocks at bytes 12 and 28,
                        // for 44 bytes in all. If the value is null or shorter than that,
                        // BitConverter throws, and the exception is wrapped below as
                        // TimeZoneException.
                        byte[] timeZoneInformation = (byte[])tz.GetValue("TZI");
                        // Under the Win32 convention, local time equals UTC minus the bias in
                        // minutes. A bias of -60 gives UTC+1, and a bias of 300 gives UTC-5.
                        this.nativeTimeZoneInformation.bias = BitConverter.ToInt32(timeZoneInformation, 0);
                        this.nativeTimeZoneInformation.standardBias = BitConverter.ToInt32(timeZoneInformation, 4);
                        this.nativeTimeZoneInformation.daylightBias = BitConverter.ToInt32(timeZoneInformation, 8);

                        this.nativeTimeZoneInformation.standardDate = ReadSystemTime(timeZoneInformation, 12);
                        this.nativeTimeZoneInformation.daylightDate = ReadSystemTime(timeZoneInformation, 28);
                    }
                }
                catch (TimeZoneNotFoundException)
                {
                    // TimeZoneNotFoundException does not derive from TimeZoneException, so it is
                    // rethrown as is rather than wrapped. Callers must catch both types.
                    throw;
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is always passed on unwrapped, here and in the other catch
                    // blocks.
                    throw;
                }
                catch (Exception exception)
                {
                    throw new TimeZoneException("Failed to load the time zone information. See InnerException for additional information.", exception);
                }
            }
        }

        /// <summary>
        /// Reads one SYSTEMTIME as eight UInt16 values at offset+0 through offset+14. The order is
        /// year, month, dayOfWeek, day, hour, minute, second, milliseconds, so dayOfWeek comes
        /// before day.
        /// </summary>
        private static NativeMethods.SystemTime ReadSystemTime(byte[] data, int offset)
        {
            NativeMethods.SystemTime sysTime;
            sysTime.year = BitConverter.ToUInt16(data, offset);
            sysTime.month = BitConverter.ToUInt16(data, offset + 2);
            sysTime.dayOfWeek = BitConverter.ToUInt16(data, offset + 4);
            sysTime.day = BitConverter.ToUInt16(data, offset + 6);
            sysTime.hour = BitConverter.ToUInt16(data, offset + 8);
            sysTime.minute = BitConverter.ToUInt16(data, offset + 10);
            sysTime.second = BitConverter.ToUInt16(data, offset + 12);
            sysTime.milliseconds = BitConverter.ToUInt16(data, offset + 14);
            return sysTime;
        }

        #endregion Initialization methods.

        #region Private methods.

        private static DateTime SystimeToDateTime(NativeMethods.SystemTime systime)
        {
            return SystimeToDateTime(systime, DateTimeKind.Unspecified);
        }

        private static DateTime SystimeToDateTime(NativeMethods.SystemTime systime, DateTimeKind kind)
        {
            // Throws ArgumentOutOfRangeException if any field lies outside DateTime's ranges; this
            // exception is not wrapped.
            return new DateTime(systime.year,
                systime.month,
                systime.day,
                systime.hour,
                systime.minute,
                systime.second,
                systime.milliseconds,
                kind);
        }

        private static NativeMethods.SystemTime DateTimeToSysTime(DateTime datetime)
        {
            NativeMethods.SystemTime sysTime;

            // DateTime.Year is at most 9999, so these casts cannot overflow ushort.
            sysTime.year = (ushort)datetime.Year;
            sysTime.month = (ushort)datetime.Month;
            sysTime.day = (ushort)datetime.Day;
            sysTime.hour = (ushort)datetime.Hour;
            sysTime.minute = (ushort)datetime.Minute;
            sysTime.second = (ushort)datetime.Second;
            sysTime.milliseconds = (ushort)datetime.Millisecond;
            // DayOfWeek numbers Sunday as 0, which matches the numbering of the SYSTEMTIME
            // day-of-week field.
            sysTime.dayOfWeek = (ushort)datetime.DayOfWeek;

            return sysTime;
        }

        #endregion Private methods.
    }
}
