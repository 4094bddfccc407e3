#region Using directives

using System;
using System.Diagnostics;
using ObjectModel = VideoOS.Recorder.ObjectModel;
#endregion

namespace VideoOS.Recorder
{
  /// <summary>
  /// DeviceEventArgs class.
  /// </summary>
  internal sealed class DeviceEventArgs: EventArgs
  {
    #region Private fields

    /// <summary>
    /// The device object.
    /// </summary>
    private ObjectModel.IDevice device;
    #endregion

    #region Properties

    /// <summary>
    /// Gets the device.
    /// </summary>    
    public VideoOS.Recorder.ObjectModel.IDevice Device
    {
      // Returns the reference passed to the constructor; it may be null, since the constructor
      // does not check it.
      [DebuggerStepThrough]
      get { return device; }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a new instance of DeviceEventArgs class.
    /// </summary>
    /// <param name="device">The device object.</param>
    public DeviceEventArgs(ObjectModel.IDevice device)
    {
      // The reference is stored as given, not copied, and there is no setter.
      this.device = device;
    }
    #endregion
  }
}
