using System;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {
    /// <summary>
    /// Dispatch interface for recorder events. DispId 0x1005 is skipped, so existing numbers must
    /// stay fixed for bound hosts.
    /// </summary>
    [ComVisible(true)]
    [Guid("c10f49ec-bb4c-4eb2-9948-6752f060bcc6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRecorderEventArgs {

        #region Methods

        #region ToString

        /// <summary>
        /// String representation of the recorder event
        /// </summary>
        [DispId(0x0)]
        string ToString();
        #endregion
        #endregion

        #region Properties

        #region Result

        /// <summary>
        /// Gets the value of the event result
        /// </summary>
        [DispId(0x1000)]
        new object Result { get; }
        #endregion

        #region UserState

        /// <summary>
        /// Gets the value of the event state.
        /// </summary>
        [DispId(0x1001)]
        object UserState { get; }
        #endregion

        #region RecordingServerId
        /// <summary>
        /// Gets the recording server's id
        /// </summary>
        [DispId(0x1002)]
        string RecorderId { get; }
        #endregion

        #region CameraDeviceId

        /// <summary>
        /// Gets a value indicating the camera device id
        /// </summary>
        [DispId(0x1003)]
        string CameraId { get; }
        #endregion

        #region DeviceId

        /// <summary>
        /// Gets a value indicating the invoking device's id
        /// </summary>
        [DispId(0x1004)]
        string DeviceId { get; }
        #endregion

        #region EventProperties

        /// <summary>
        /// Gets a string dictionary containing the event properties and their values.
        /// </summary>
        [DispId(0x1006)]
        IPropertyDictionary EventProperties { get; }
        #endregion

        #region Time

        /// <summary>
        /// Gets the date time value of the action on the monitored event
        /// </summary>
        [DispId(0x1007)]
        DateTime Time { get; }
        #endregion

        #region EventCategory

        /// <summary>
        /// Gets the category of the calbevia event
        /// </summary>
        [DispId(0x1008)]
        string EventCategory { get; }
        #endregion
        #endregion
    }
}
