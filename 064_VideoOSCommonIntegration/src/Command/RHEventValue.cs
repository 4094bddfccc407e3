using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Identifies an event - used as part of ReplaceHardwareCommand
	/// </summary>
    [Serializable]
	[DataContract]
    public class RHEventValue
    {
	    #region Fields, properties

	    /// <summary>
        /// Hardware id of device whose event is replaced
        /// </summary>
        [DataMember]
        public string DeviceHWId { get; private set; }

        /// <summary>
        /// Device name of device whose event is replaced
        /// </summary>
        [DataMember]
        public string DeviceName { get; private set; }

        /// <summary>
        /// HWId/ID of event to be replaced
        /// </summary>
        [DataMember]
        public string EventHWId { get; private set; }

        /// <summary>
        /// Event name id of event to be replaced
        /// </summary>
        [DataMember]
        public Guid EventNameId { get; private set; }

        #endregion Fields, properties

        #region Constructor

        /// <summary>
        /// Initializes an instance of <see cref="RHEventValue" />.
        /// </summary>
        /// <param name="deviceHWId"><see cref="DeviceHWId" /></param>
        /// <param name="deviceName"><see cref="DeviceName" /></param>
        /// <param name="eventHWId"><see cref="EventHWId" /></param>
        /// <param name="eventNameId"><see cref="EventNameId" /></param>
        public RHEventValue(
                            string deviceHWId,
                            string deviceName,
                            string eventHWId,
                            Guid eventNameId)
        {
            // Nothing is validated. EventNameId can be Guid.Empty, and the string ids can be null.
            this.DeviceHWId = deviceHWId;
            this.DeviceName = deviceName;
            this.EventHWId = eventHWId;
            // EventNameId is the Guid used to match an inherited event with a newly added one.
            this.EventNameId = eventNameId;
        }
        #endregion Constructor
    }
}
