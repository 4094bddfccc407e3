namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Communication from recorders to servers
    /// </summary>
    public interface IServerRecorderConnection
    {
        /// <summary>
        /// Attach a recorder to the management server
        /// </summary>
        /// <param name="recorderID">Recorder ID</param>
        /// <returns>Returns a object of the type <see cref="IServerComm"/></returns>
        System.MarshalByRefObject AttachRecorder(System.Guid recorderID);

        /// <summary>
        /// Detach a recorder from the management server
        /// </summary>
        /// <param name="recorderID">Recorder ID</param>
        [System.Runtime.Remoting.Messaging.OneWay]
        void DetachRecorder(System.Guid recorderID);

        /// <summary>
        /// Communication object for server -> recoder communication.
        /// </summary>
        /// <param name="recorderID">Unique ID</param>
        /// <param name="recorderComm">Object of the type <see cref="IRecorderComm"/></param>
        void SetRecorderCommObject(System.Guid recorderID, System.MarshalByRefObject recorderComm);

        /// <summary>
        /// Update a recorder with server with recorder specific information.
        /// </summary>
        /// <param name="recorderID">Recorder ID</param>
        /// <param name="displayName">New service display name</param>
        /// <param name="hostName">Host name</param>
        /// <param name="webServerUri">Service URL</param>
        /// <param name="scanRanges">IP Addresses and masks</param>
        /// <param name="timeZone">Timezone the recorder server operates in</param>
        /// <param name="additionalInformation">Reserved for future</param>
        void SetRecorderInfomation(System.Guid recorderID, string displayName, string hostName, System.Uri webServerUri, string scanRanges, string timeZone, KeyValue[] additionalInformation);
	}
}
