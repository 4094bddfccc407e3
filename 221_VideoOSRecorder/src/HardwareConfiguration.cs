using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
  /// <summary>
  /// Class containing <see cref="ConfigurationDataSet.HardwareRow"/>, multiple <see cref="ConfigurationDataSet.DevicesRow"/>,
  /// <see cref="ConfigurationDataSet.RecordingStorageDeviceRow"/>, <see cref="ConfigurationDataSet.HostedHardwareRow"/> and <see cref="ConfigurationDataSet.HostingServerRow"/>.
  /// </summary>
  internal sealed class HardwareConfiguration: IDisposable
  {
    #region Private fields

    /// <summary>
    /// Private data set that owns every row loaded through the Load methods; rows are copied in by
    /// value, so later changes to the caller's rows are not seen here.
    /// </summary>
    private ConfigurationDataSet configurationDataSet;
    /// <summary>
    /// Tracks keyed by device id; each id can be added only once, because Dictionary.Add throws on
    /// a duplicate key.
    /// </summary>
    private Dictionary<Guid, IEnumerable<Track>> deviceTracks;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public HardwareConfiguration()
    {
      this.configurationDataSet = new ConfigurationDataSet();
      deviceTracks = new Dictionary<Guid, IEnumerable<Track>>();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a reference to the <see cref="ConfigurationDataSet.HardwareRow"/> row.
    /// </summary>
    public ConfigurationDataSet.HardwareRow HardwareRow
    {
      get
      {
        // Throws if no hardware row has been loaded yet; the Load methods allow at most one, so
        // index 0 is the only row.
        return (ConfigurationDataSet.HardwareRow) this.configurationDataSet.Hardware.Rows[0];
      }
    }

    /// <summary>
    /// Gets a reference to the <see cref="ConfigurationDataSet.HardwareDefinitionRow"/> row.
    /// </summary>
    public ConfigurationDataSet.HardwareDefinitionRow HardwareDefinitionRow
    {
      [DebuggerStepThrough]
      get
      {
        // Throws until LoadHardwareDefinitionRow has been called once.
        return (ConfigurationDataSet.HardwareDefinitionRow) this.configurationDataSet.HardwareDefinition.Rows[0];
      }
    }

    /// <summary>
    /// Gets a reference to the <see cref="ConfigurationDataSet.HardwareBlockRow"/> row.
    /// </summary>
    public IEnumerable<ConfigurationDataSet.HardwareBlockRow> HardwareBlockRows
    {
      get
      {
        // Cast is lazy, so callers see rows loaded after they took the sequence.
        return this.configurationDataSet.HardwareBlock.Rows.Cast<ConfigurationDataSet.HardwareBlockRow>();
      }
    }

    /// <summary>
    /// Gets a reference to the <see cref="ConfigurationDataSet.DevicesRow"/> row.
    /// </summary>
    public IEnumerable<ConfigurationDataSet.DevicesRow> DeviceRows
    {
      get
      {
        return this.configurationDataSet.Devices.Rows.Cast<ConfigurationDataSet.DevicesRow>();
      }
    }

    public IEnumerable<Track> GetDeviceTracks(Guid deviceId)
    {
      // Returns null, not an empty sequence, for a device with no tracks added.
      if (deviceTracks.TryGetValue(deviceId, out IEnumerable<Track> tracks))
        return tracks;
      return null;
    }

    /// <summary>
    /// Gets a reference to the <see cref="ConfigurationDataSet.RecordingStorageDeviceRow"/> row.
    /// </summary>
    public IEnumerable<ConfigurationDataSet.RecordingStorageDeviceRow> RecordingStorageDeviceRows
    {
      get
      {
        return this.configurationDataSet.RecordingStorageDevice.Rows.Cast<ConfigurationDataSet.RecordingStorageDeviceRow>();
      }
    }

    /// <summary>
    /// Gets a reference to the <see cref="ConfigurationDataSet.HostedHardwareRow"/> row.
    /// </summary>
    public ConfigurationDataSet.HostedHardwareRow HostedHardwareRow
    {
      get
      {
        // Hosted hardware is optional; null here means the unit is not hosted.
        if (this.configurationDataSet.HostedHardware.Rows.Count == 0)
        {
          return null;
        }
        return (ConfigurationDataSet.HostedHardwareRow)this.configurationDataSet.HostedHardware.Rows[0];
      }
    }

    /// <summary>
    /// Gets a reference to the <see cref="ConfigurationDataSet.HostingServerRow"/> row.
    /// </summary>
    public ConfigurationDataSet.HostingServerRow HostingServerRow
    {
      get
      {
        // Hosting server is optional; when it is present, the resolved address and credentials
        // come from it instead of the hardware row.
        if (this.configurationDataSet.HostingServer.Rows.Count == 0)
        {
          return null;
        }
        return (ConfigurationDataSet.HostingServerRow)this.configurationDataSet.HostingServer.Rows[0];
      }
    }

    /// <summary>
    /// The hosting server's internal address wins over the hardware URI. Throws UriFormatException
    /// if the chosen string is not an absolute URI.
    /// </summary>
    public Uri HardwareAddressResolved
    {
      get
      {
        if (HostingServerRow != null)
        {
          return new Uri(HostingServerRow.internal_address);
        }
        return new Uri(HardwareRow.URI);
      }
    }

    public string UserNameResolved
    {
      get
      {
        // Same precedence as the address: the hosting server's user name first, then the hardware
        // login.
        if (HostingServerRow != null)
        {
          return HostingServerRow.user_name;
        }
        return HardwareRow.LoginID;
      }
    }

    public string PasswordResolved
    {
      get
      {
        // Same precedence as the address and user name, written with the test reversed.
        if (HostingServerRow == null)
          return HardwareRow.EncryptedPassword;
        return HostingServerRow.password;
      }
    }

    public string CustomDriverDataResolved
    {
      get
      {
        // Stays empty unless a hosted hardware row exists; only then does the hosted row's user
        // name and password feed ResolveCameraData.
        string customDriverData = string.Empty;
        if (HostedHardwareRow != null)
        {
          string username = HostedHardwareRow.user_name;
          string password = HostedHardwareRow.password;
          customDriverData = HardwareRow.ResolveCameraData(username, password);
        }
        return customDriverData;
      }
    }

    #endregion

    #region Load Methods

    /// <summary>
    /// Loads the hardware row.
    /// </summary>
    /// <param name="row">The row.</param>
    public void LoadHardwareRow(ConfigurationDataSet.HardwareRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }
      // Only one hardware row may ever be loaded; a second call throws instead of replacing it.
      if (this.configurationDataSet.Hardware.Rows.Count > 0)
      {
        throw new InvalidOperationException("The class should only contain a single hardware row.");
      }

      // LoadDataRow with true accepts the changes, so the copied row is left Unchanged rather than
      // Added.
      this.configurationDataSet.Hardware.LoadDataRow(row.ItemArray, true);
    }

    /// <summary>
    /// Loads the hardware definition row.
    /// </summary>
    /// <param name="row">The row.</param>
    public void LoadHardwareDefinitionRow(ConfigurationDataSet.HardwareDefinitionRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }
      // Only one hardware definition row may ever be loaded.
      if (this.configurationDataSet.HardwareDefinition.Rows.Count > 0)
      {
        throw new InvalidOperationException("The class should only contain a single hardware definition row.");
      }

      this.configurationDataSet.HardwareDefinition.LoadDataRow(row.ItemArray, true);
    }

    /// <summary>
    /// Loads the hardware block row.
    /// </summary>
    /// <param name="row">The row.</param>
    public void LoadHardwareBlockRow(ConfigurationDataSet.HardwareBlockRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      // There is no count check, so any number of block rows may be loaded, one per call.
      this.configurationDataSet.HardwareBlock.LoadDataRow(row.ItemArray, true);
    }

    /// <summary>
    /// Loads the device row.
    /// </summary>
    /// <param name="row">The row.</param>
    public void LoadDeviceRow(ConfigurationDataSet.DevicesRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      // Any number of device rows may be loaded; the tracks for each are stored separately through
      // AddDeviceTracks.
      this.configurationDataSet.Devices.LoadDataRow(row.ItemArray, true);
    }

    /// <summary>
    /// Adds the tracks of a device.
    /// </summary>
    /// <param name="deviceId">The device id.</param>
    /// <param name="tracks">The tracks.</param>
    public void AddDeviceTracks(string deviceId, IEnumerable<Track> tracks)
    {
      // The Guid constructor throws on null or a badly formed string.
      AddDeviceTracks(new Guid(deviceId), tracks);
    }
    public void AddDeviceTracks(Guid deviceId, IEnumerable<Track> tracks)
    {
      // Throws ArgumentException if tracks were already added for this device; a null tracks value
      // is stored as given.
      deviceTracks.Add(deviceId, tracks);
    }

    /// <summary>
    /// Loads the recording storage device row.
    /// </summary>
    /// <param name="row">The row.</param>
    public void LoadRecordingStorageDeviceRow(ConfigurationDataSet.RecordingStorageDeviceRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      this.configurationDataSet.RecordingStorageDevice.LoadDataRow(row.ItemArray, true);
    }

    /// <summary>
    /// Loads the hosted hardware row.
    /// </summary>
    /// <param name="row">The row.</param>
    public void LoadHostedHardwareRow(ConfigurationDataSet.HostedHardwareRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }
      // Only one hosted hardware row may be loaded; its presence turns on
      // CustomDriverDataResolved.
      if (this.configurationDataSet.HostedHardware.Rows.Count > 0)
      {
        throw new InvalidOperationException("The class should only contain a single hosted hardware row.");
      }

      this.configurationDataSet.HostedHardware.LoadDataRow(row.ItemArray, true);
    }

    /// <summary>
    /// Loads the hosting server row.
    /// </summary>
    /// <param name="row">The row.</param>
    public void LoadHostingServerRow(ConfigurationDataSet.HostingServerRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }
      // Only one hosting server row may be loaded; its presence switches the resolved address and
      // credentials over to it.
      if (this.configurationDataSet.HostingServer.Rows.Count > 0)
      {
        throw new InvalidOperationException("The class should only contain a single hosting server row.");
      }

      this.configurationDataSet.HostingServer.LoadDataRow(row.ItemArray, true);
    }
    #endregion

    #region IDisposable
    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only the data set is disposed; the stored tracks are left untouched.
        this.configurationDataSet.Dispose();
      }
    }
    #endregion
  }
}
