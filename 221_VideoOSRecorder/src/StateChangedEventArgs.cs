#region Using directives

using System;
using System.Diagnostics;

#endregion

namespace VideoOS.Recorder
{
  /// <summary>
  /// StateChangedEventArgs class.
  /// </summary>
  internal abstract class StateChangedEventArgs : EventArgs
  {
    #region Private fields

    /// <summary>
    /// The device id.
    /// </summary>
    private Guid _id;
    /// <summary>
    /// The state changed.
    /// </summary>
    private bool _stateChanged;

    #endregion

    /// <summary>
    /// Constructs a new instance of StateChangedEventArgs class.
    /// </summary>    
    /// <param name="id">The device id.</param>
    /// <param name="stateChanged">It is true if the state was changed.</param>
    protected StateChangedEventArgs(Guid id, bool stateChanged)
    {
      // Stores the device or hardware id and the changed flag; subclasses read the id back through
      // the protected Id property.
      _id = id;
      // Derived types pass true only when an old state is present, so false marks a first state
      // report rather than a transition.
      _stateChanged = stateChanged;
    }

    #region Properties

    /// <summary>
    /// Gets or sets the device ID.
    /// </summary>            
    protected Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// Gets the information about state change.
    /// </summary>    
    public bool StateChanged
    {
      [DebuggerStepThrough]
      get { return _stateChanged; }
    }


    #endregion
  }
}
