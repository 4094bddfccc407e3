#region Using directives

using System;
using System.Diagnostics;

using VideoOS.Recorder.ObjectModel;
#endregion

namespace VideoOS.Recorder
{
  /// <summary>
  /// DeviceStateChanged class.
  /// </summary>
  internal sealed class DeviceStateChangedEventArgs : StateChangedEventArgs
  {
    #region Private Fields

    /// <summary>
    /// The device type.
    /// </summary>
    private string _deviceType;    
    /// <summary>
    /// The device state.
    /// </summary>
    private DeviceState _state;    
    /// <summary>
    /// The device old state.
    /// </summary>
    private DeviceState _oldState;
    /// <summary>
    /// The device name.
    /// </summary>
    private string _deviceName;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a new instance of DeviceStateChangedEventArgs class.
    /// </summary>
    /// <param name="deviceID">The device id.</param>
    /// <param name="deviceType">The device type.</param>
    /// <param name="deviceName">The device name.</param>
    /// <param name="state">The device state.</param>
    /// <param name="oldState">The device old state.</param>
    public DeviceStateChangedEventArgs
      (Guid deviceID, string deviceType, string deviceName, DeviceState state, DeviceState oldState):
      base(deviceID, oldState != null)
    {      
      // The type, name and both states are stored as given; none of them is checked for null.
      _deviceType = deviceType;
      _state = state;
      // A null old state made the base record StateChanged as false. Setting OldState later does
      // not update that flag.
      _oldState = oldState;
      _deviceName = deviceName;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the device id.
    /// </summary>
    public Guid DeviceID
    {
      // Exposes the protected base Id under a public, device-specific name.
      [DebuggerStepThrough]
      get { return Id; }
    }

    /// <summary>
    /// Gets the device type.
    /// </summary>
    public string DeviceType
    {
      [DebuggerStepThrough]
      get { return _deviceType; }
    }

    /// <summary>
    /// Gets the device name.
    /// </summary>
    public string DeviceName
    {
      [DebuggerStepThrough]
      get { return _deviceName; }
    }

    /// <summary>
    /// Gets or sets the device state.
    /// </summary>
    public DeviceState State
    {
      [DebuggerStepThrough]
      get { return _state; }
      // The setter can change the state after the event is raised; StateChanged keeps the value it
      // was given at construction.
      [DebuggerStepThrough]
      set { _state = value; }
    }

    /// <summary>
    /// Gets or sets the device old state.
    /// </summary>
    public DeviceState OldState
    {
      [DebuggerStepThrough]
      get { return _oldState; }
      [DebuggerStepThrough]
      set { _oldState = value; }
    }

    #endregion
  }
}
