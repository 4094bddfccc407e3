#region Using directives

using System.Diagnostics;
using VideoOS.Recorder.ObjectModel;

#endregion

namespace VideoOS.Recorder
{
  /// <summary>
  /// HardwareStateChanged class.
  /// </summary>
  internal sealed class HardwareStateChangedEventArgs : StateChangedEventArgs
  {
    #region Private Fields

    /// <summary>
    /// The hardware state.
    /// </summary>
    private HardwareState _state;
    /// <summary>
    /// The hardware old state.
    /// </summary>
    private HardwareState _oldState;
    #endregion

    #region Constructors
    
    /// <summary>
    /// Constructs a new instance of HardwareStateChangedEventArgs class.
    /// </summary>
    /// <param name="hardwareId">The hardware id.</param>
    /// <param name="state">The hardware state.</param>
    /// <param name="oldState">The hardware old state.</param>
    public HardwareStateChangedEventArgs
      (System.Guid hardwareId, HardwareState state, HardwareState oldState):
      base(hardwareId, oldState != null)
    {
      // Both states are stored as given; only oldState being null affects the base flag.
      _state = state;
      // StateChanged is fixed at construction as oldState != null; assigning OldState later does
      // not change it.
      _oldState = oldState;
    }
    
    #endregion

    #region Properties
    
    /// <summary>
    /// Gets the hardware id.
    /// </summary>
    public System.Guid HardwareId
    {
      // Public name for the base Id; on this type it holds the hardware id.
      [DebuggerStepThrough]
      get { return Id; }
    }

    /// <summary>
    /// Gets or sets the hardware state.
    /// </summary>
    public HardwareState State
    {
      [DebuggerStepThrough]
      get { return _state; }
      [DebuggerStepThrough]
      set { _state = value; }
    }

    /// <summary>
    /// Gets or sets the hardware old state.
    /// </summary>
    public HardwareState OldState
    {
      [DebuggerStepThrough]
      get { return _oldState; }
      [DebuggerStepThrough]
      set { _oldState = value; }
    }

    #endregion
  }
}
