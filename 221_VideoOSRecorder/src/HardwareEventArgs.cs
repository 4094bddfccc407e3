#region Using directives

using System;
using System.Diagnostics;

using ObjectModel = VideoOS.Recorder.ObjectModel;

#endregion

namespace VideoOS.Recorder
{
  /// <summary>
  /// HardwareEventArgs class.
  /// </summary>
  internal sealed class HardwareEventArgs: EventArgs
  {
    #region Private fields

    /// <summary>
    /// The hardware object.
    /// </summary>
    private ObjectModel.Hardware hardware;
    #endregion

    #region Properties
    /// <summary>
    /// Gets the hardware.
    /// </summary>    
    public VideoOS.Recorder.ObjectModel.Hardware Hardware
    {
      // Returns the reference passed to the constructor; it may be null, since the constructor
      // does not check it.
      [DebuggerStepThrough]
      get { return hardware; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs a new instance of HardwareEventArgs class.
    /// </summary>
    /// <param name="hardware">The hardware object.</param>
    public HardwareEventArgs(ObjectModel.Hardware hardware)
    {
      // The reference is stored as given, not copied, and cannot be replaced afterwards.
      this.hardware = hardware;
    }
    #endregion
  }
}
