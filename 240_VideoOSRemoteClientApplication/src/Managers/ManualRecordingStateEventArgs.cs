using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// ManualRecordingState carries an ID for a camera and a value of recording state.
    /// </summary>
    public class ManualRecordingState
    {
        /// <summary>
        /// Constructor taking a camera id and a recording state value
        /// </summary>
        /// <param name="cameraId">Camera ID</param>
        /// <param name="state">Manual recording state</param>
        public ManualRecordingState(Guid cameraId, ManualRecordingStateValue state)
        {
            // Both values are fixed after construction because the setters are private.
            CameraId = cameraId;
            State = state;
        }

        /// <summary>
        /// Camera ID
        /// </summary>
        public Guid CameraId { get; private set; }
        /// <summary>
        /// Manual recording state
        /// </summary>
        public ManualRecordingStateValue State { get; private set; }
        
    }

    /// <summary>
    /// The event arguments used for the ManualRecordingStatesChanged event carry an IEnumerable of ManualRecordingState.
    /// </summary>
    public class ManualRecordingStatesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor taking data of the IEnumerable type
        /// </summary>
        /// <param name="manualRecordingStates">Data</param>
        public ManualRecordingStatesChangedEventArgs(IEnumerable<ManualRecordingState> manualRecordingStates)
        {
            // The sequence is stored as given, not copied; a lazy sequence is evaluated each time
            // a handler enumerates it.
            ManualRecordingStates = manualRecordingStates;
        }

        /// <summary>
        /// Data of the IEnumerable type.
        /// In case of a partial state replacement, the event's source is only supposed to set the recording state of the cameras listed.
        /// Using an IEnumerable type is the most generic way of providing data of arbitrary length and type.
        /// </summary>
        public IEnumerable<ManualRecordingState> ManualRecordingStates { get; private set; }
    }
}
