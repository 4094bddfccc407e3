using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace VideoOS.Common.Utilities.Globalization
{
  /// <summary>
  /// Provides information on a time zone.
  /// </summary>
  public class TimeZoneInformation
  {
    /// <summary>
    /// Registry path to the root of the timezones.
    /// </summary>
    private static readonly string TimeZonesRegistryKeyName = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones";

    /// <summary>
    /// The native time zone information.
    /// </summary>
    private NativeMethods.TimeZoneInformation nativeTimeZoneInformation;

    /// <summary>
    /// Name of timezone.
    /// </summary>
    private string name;

    /// <summary>
    /// Display name of timezone.
    /// </summary>
    private string displayName;

    /// <summary>
    /// Used for sorting the timezones.
    /// </summary>
    private int displayIndex;

    /// <summary>
    /// Gets an array of all the available time zones.
    /// </summary>
    /// <exception cref="TimeZoneException">If failed to initialize the <see cref="TimeZoneInformation"/> class.</exception>
    public static TimeZoneInformation[] GetAvailableTimeZones()
    {
      List<TimeZoneInformation> timeZones = new List<TimeZoneInformation>();

      try
      {
        // If the Time Zones key is absent, OpenSubKey returns null, and the resulting exception is
        // reported as a TimeZoneException.
        using (RegistryKey timezones = Registry.LocalMachine.OpenSubKey(TimeZonesRegistryKeyName, false))
        {
          // The result keeps the registry subkey enumeration order; nothing here sorts by
          // DisplayIndex.
          foreach (string timezone in timezones.GetSubKeyNames())
          {
            // Initialize time zone objects simple, no initialization of information (lazy initialized)
            timeZones.Add(new TimeZoneInformation(timezone));
          }

          timezones.Close();
        }
      } catch (TimeZoneException) {
        throw;
      } catch (OutOfMemoryException) {
        throw;
      } catch (Exception exception) {
        throw new TimeZoneException("Failed to initialize ", exception);
      }

      return timeZones.ToArray();
    }

    /// <summary>
    /// Gets the <see cref="TimeZoneInformation"/> by name of the timezone. Warning: method will not check that the timezone exists!
    /// </summary>
    /// <param name="timezoneName">Name of the timezone.</param>
    /// <exception cref="ArgumentNullException">If <paramref name="timezoneName"/> is <c>null</c>.</exception>
    public static TimeZoneInformation GetTimeZoneByName(string timezoneName)
    {
      if (timezoneName == null)
      {
        throw new ArgumentNullException("timezoneName");
      }

      TimeZoneInformation timeZoneInformation = new TimeZoneInformation(timezoneName);
      // Loading eagerly means a name without a registry key throws TimeZoneNotFoundException here,
      // and unreadable values throw TimeZoneException, rather than failing on a later property
      // access.
      timeZoneInformation.EnsureNativeTimeZoneInformationInitialized();
      return timeZoneInformation;
    }

    /// <summary>
    /// Gets the <see cref="TimeZoneInformation"/> that contains information about the current timezone.
    /// </summary>
    /// <exception cref="TimeZoneNotFoundException">If unable to find the current timezone.</exception>
    /// <exception cref="TimeZoneException">If unable to load the time zone information.</exception>
    public static TimeZoneInformation GetCurrentTimeZone()
    {
      // Initially try by just loading by name. This must be done, because there might be more than one timezone with
      // the same name (An example is "China Standard Time" which can appear twice). Microsoft uses the unique keys in
      // the registry - thus sucessively going through them should "match" on the correct time zone even if names are
      // the same - see http://msdn.microsoft.com/en-us/library/system.timezone.currenttimezone.aspx (Remarks, last
      // sentence)
      try
      {
        // The current zone's standard name is used as the registry key name. When no key has that
        // name, loading throws and the search below runs.
        return GetTimeZoneByName(TimeZone.CurrentTimeZone.StandardName);
      } catch (OutOfMemoryException) {
        throw;
      } catch { /* Ignore, if loading by name fails, continue to search...*/}

      // Unable to load by name, search timezones
      foreach (TimeZoneInformation timezone in GetAvailableTimeZones())
      {
        // A zone whose registry data cannot be loaded is skipped rather than ending the search.
        try
        {
          // This is a culture-sensitive, case-sensitive comparison against the registry Std value.
          // The first matching key in enumeration order wins.
          if (String.Compare(timezone.StandardName, TimeZone.CurrentTimeZone.StandardName)
             == 0)
          {
            return timezone;
          }
        } catch (OutOfMemoryException) {
          throw;
        } catch { /* Another time zone, as registry not present or values invalid */ }
      }

      // Reached only when no loadable key has a matching standard name.
      throw new TimeZoneNotFoundException(String.Format("Unable to find information about the current time zone. Name: {0}", TimeZone.CurrentTimeZone.StandardName));
    }

    /// <summary>
    /// Converts a DateTime in Utc time to local time zone specific time.
    /// </summary>
    /// <param name="utcTime">A DateTime in utc time.</param>
    /// <param name="timezoneInformation"><see cref="TimeZoneInformation"/> information to use for converting.</param>
    /// <returns>DateTime representing timezone specific time.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="timezoneInformation"/> is <code>null</code>.</exception>
    public static DateTime ConvertToTimeZoneSpecificLocalTime(DateTime utcTime, TimeZoneInformation timezoneInformation)
    {
      if (timezoneInformation == null)
      {
        throw new System.ArgumentNullException("timezoneInformation");
      }

      // Unspecified is accepted and treated as UTC; only Local is rejected.
      if (utcTime.Kind != DateTimeKind.Utc && utcTime.Kind != DateTimeKind.Unspecified)
      {
        throw new ArgumentException("Only utc times can be converted to timezone specific local time");
      }

      // Only whole milliseconds survive the round trip. For example, 12:00:00.1234567 is converted
      // as 12:00:00.123.
      NativeMethods.SystemTime sysTime = DateTimeToSysTime(utcTime);
      NativeMethods.SystemTime timezoneSysTime = NativeMethods.SystemTimeToTzSpecificLocalTime(sysTime, timezoneInformation.NativeTimeZoneInformation);

      // Kind (Unspecified) is lost as it is not contained in sysTime
      return SystimeToDateTime(timezoneSysTime, DateTimeKind.Unspecified);
    }

    /// <summary>
    /// Gets the native time zone information, initialized.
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
    /// Gets the name of the time zone.
    /// </summary>
    /// <value>The name of the time zone.</value>
    public string Name
    {
      get { return this.name; }
    }

    /// <summary>
    /// Gets the display name of the time zone.
    /// </summary>
    /// <value>The display name of the time zone.</value>
    public string DisplayName
    {
      get
      {
        EnsureNativeTimeZoneInformationInitialized();
        return displayName;
      }
    }

    /// <summary>
    /// Gets the display index use for sorting the time zones.
    /// </summary>
    /// <value>The display index.</value>
    public int DisplayIndex
    {
      get
      {
        EnsureNativeTimeZoneInformationInitialized();
        return displayIndex;
      }
    }

    /// <summary>
    /// Gets the current bias for local time translation on this computer.
    /// Bias is the difference, in minutes, between Coordinated Universal Time (UTC) and local time.
    /// All translations between UTC and local time are based on the following formula:
    /// UTC = local time + bias
    /// </summary>
    public int Bias
    {
      get
      {
        EnsureNativeTimeZoneInformationInitialized();
        // Example: a bias of -60 means local 13:00 corresponds to UTC 12:00, because UTC = 13:00 +
        // (-60 minutes).
        return nativeTimeZoneInformation.bias;
      }
    }

    /// <summary>
    /// Gets the bias value to be used during local time translations that occur during standard time. 
    /// This member is ignored if a value for the StandardDate member is not supplied.
    /// </summary>
    /// <value>The bias value to be used during local time translations that occur during standard time.This member is ignored if a value for the StandardDate member is not supplied.</value>
    /// <remarks>
    /// This value is added to the value of the Bias member to form the bias used during standard time. 
    /// In most time zones, the value of this member is zero.
    /// </remarks>
    public int StandardBias
    {
      get
      {
        EnsureNativeTimeZoneInformationInitialized();
        // For a Bias of -60 and a DaylightBias of -60, the bias in effect during daylight time is
        // -120 minutes.
        return nativeTimeZoneInformation.standardBias;
      }
    }

    /// <summary>
    /// Gets the daylight name of the timezone.
    /// </summary>
    public string DaylightName
    {
      get
      {
        EnsureNativeTimeZoneInformationInitialized();
        return nativeTimeZoneInformation.daylightName;
      }
    }

    /// <summary>
    /// Gets the standard name of the time zone. This property is not localized.
    /// </summary>
    /// <value>The standard name of the time zone.</value>
    public string StandardName
    {
      get
      {
        EnsureNativeTimeZoneInformationInitialized();
        return nativeTimeZoneInformation.standardName;
      }
    }

    /// <summary>
    /// Gets the bias value to be used during local time translations that occur during daylight saving time. 
    /// This member is ignored if a value for the DaylightDate member is not supplied.
    /// </summary>
    /// <value>The bias value to be used during local time translations that occur during daylight saving time.</value>
    /// <remarks>
    /// This value is added to the value of the Bias member to form the bias used during 
    /// daylight saving time. 
    /// In most time zones, the value of this member is –60
    /// </remarks>
    public int DaylightBias
    {
      get
      {
        EnsureNativeTimeZoneInformationInitialized();
        return nativeTimeZoneInformation.daylightBias;
      }
    }

    /// <summary>
    /// Converts a DateTime in Utc time to local time zone specific time.
    /// </summary>
    /// <param name="utcTime">A DateTime in utc time.</param>
    /// <returns>DateTime representing timezone specific time.</returns>
    public DateTime ConvertUtcTimeToLocalTime(DateTime utcTime)
    {
      return ConvertToTimeZoneSpecificLocalTime(utcTime, this);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeZoneInformation"/> class with specified timezone.
    /// The method will not load any further information - this will be lazy-loaded.
    /// </summary>
    /// <param name="name">The timezone.</param>
    private TimeZoneInformation(string name)
    {
      this.name = name;
    }

    /// <summary>
    /// Checks whether the object is initialized
    /// </summary>
    private bool IsInitialized
    {
      get
      {
        // A non-null displayName is the marker for a loaded zone. A missing Display value still
        // stores "", so the zone counts as initialized.
        return this.displayName != null;
      }
    }

    /// <summary>
    /// Ensures that the <see cref="nativeTimeZoneInformation"/> is initialized.
    /// </summary>
    /// <remarks>
    /// This method will lazy-load the time zone information upon calls to properties where retrieval requires further information.
    /// </remarks>
    private void EnsureNativeTimeZoneInformationInitialized()
    {
      // This is an unsynchronized fast path. The check is repeated inside the lock so that only
      // one thread reads the registry for this instance.
      if (IsInitialized)
      {
        // Does not touch any registry - already initialized
        return;
      }

      // Because the lock is taken on this, outside code locking the same instance also blocks
      // loading.
      lock (this)
      {
        if (IsInitialized)
        {
          return;
        }
        try
        {
          string timeZonePath = string.Format(@"{0}\{1}", TimeZonesRegistryKeyName, name);
          using (RegistryKey timezone = Registry.LocalMachine.OpenSubKey(timeZonePath, false))
          {
            if (timezone == null)
            {
              throw new TimeZoneNotFoundException(String.Format("Unable to find information about the time zone. Name: {0}",
                                                                name));
            }

            displayName = (string)timezone.GetValue("Display", "");
            // Index must be stored as a DWORD for the int cast; any other type ends up as a
            // TimeZoneException. A missing Index gives 0.
            displayIndex = (int)timezone.GetValue("Index", 0);
            // Std and Dlt become null when the values are absent.
            nativeTimeZoneInformation.standardName = (string)timezone.GetValue("Std");
            nativeTimeZoneInformation.daylightName = (string)timezone.GetValue("Dlt");

            // TZI is read as three 4-byte ints at offsets 0, 4 and 8 (Bias, StandardBias,
            // DaylightBias), then two 16-byte SystemTime blocks at 12 and 28, ending at byte 44. A
            // missing or shorter value throws and is reported as a TimeZoneException.
            byte[] tzInformation = (byte[])timezone.GetValue("TZI");
            nativeTimeZoneInformation.bias = BitConverter.ToInt32(tzInformation, 0);
            nativeTimeZoneInformation.standardBias = BitConverter.ToInt32(tzInformation, 4);
            nativeTimeZoneInformation.daylightBias = BitConverter.ToInt32(tzInformation, 8);
            nativeTimeZoneInformation.standardDate = ReadSystemTime(tzInformation, 12);
            nativeTimeZoneInformation.daylightDate = ReadSystemTime(tzInformation, 28);
          }
        }
        catch (TimeZoneNotFoundException exception)
        {
          throw exception;
        }
        catch (OutOfMemoryException)
        {
          throw;
        }
        catch (Exception exception)
        {
          // Every other failure, including bad casts, is wrapped so that callers see only
          // TimeZoneException or TimeZoneNotFoundException.
          throw new TimeZoneException("Failed to load the time zone information. See InnerException for additional information.", exception);
        }
      }
    }

    /// <summary>
    /// Reads the SystemTime structure from specified registry data array given a particular offset.
    /// </summary>
    /// <param name="data">Registry data value.</param>
    /// <param name="offset">The offset position.</param>
    private static NativeMethods.SystemTime ReadSystemTime(byte[] data, int offset)
    {
      // Eight consecutive UInt16 fields are read in SystemTime order, so offset 12 covers bytes 12
      // to 27 and offset 28 covers bytes 28 to 43.
      NativeMethods.SystemTime result;
      result.year = BitConverter.ToUInt16(data, offset + 0);
      result.month = BitConverter.ToUInt16(data, offset + 2);
      result.dayOfWeek = BitConverter.ToUInt16(data, offset + 4);
      result.day = BitConverter.ToUInt16(data, offset + 6);
      result.hour = BitConverter.ToUInt16(data, offset + 8);
      result.minute = BitConverter.ToUInt16(data, offset + 10);
      result.second = BitConverter.ToUInt16(data, offset + 12);
      result.milliseconds = BitConverter.ToUInt16(data, offset + 14);

      return result;
    }

    /// <summary>
    /// Converts the specified SystemTime struct to a DateTime.
    /// </summary>
    /// <param name="systime">SystemTime instance to convert.</param>
    private static DateTime SystimeToDateTime(NativeMethods.SystemTime systime)
    {
      return SystimeToDateTime(systime, DateTimeKind.Unspecified);
    }

    /// <summary>
    /// Converts the specified SystemTime struct to a DateTime.
    /// </summary>
    /// <param name="systime">SystemTime instance to convert.</param>
    /// <param name="kind">Kind of DateTime.</param>
    private static DateTime SystimeToDateTime(NativeMethods.SystemTime systime, DateTimeKind kind)
    {
      // The DateTime constructor throws ArgumentOutOfRangeException for a zero year, month or day,
      // as in a SystemTime that holds no date.
      return new DateTime(systime.year, systime.month, systime.day, systime.hour, systime.minute, systime.second, systime.milliseconds, kind);
    }

    /// <summary>
    /// Converts the specified object into SystemTime struct.
    /// </summary>
    /// <param name="datetime">A DateTime instance to convert.</param>
    private static NativeMethods.SystemTime DateTimeToSysTime(DateTime datetime)
    {
      NativeMethods.SystemTime sysTime;
      sysTime.year = (ushort)datetime.Year;
      sysTime.month = (ushort)datetime.Month;
      sysTime.day = (ushort)datetime.Day;
      sysTime.hour = (ushort)datetime.Hour;
      sysTime.minute = (ushort)datetime.Minute;
      sysTime.second = (ushort)datetime.Second;
      sysTime.milliseconds = (ushort)datetime.Millisecond;
      // DayOfWeek numbers Sunday as 0 through Saturday as 6, the same numbering SYSTEMTIME uses.
      sysTime.dayOfWeek = (ushort)datetime.DayOfWeek;

      return sysTime;
    }
  }
}
