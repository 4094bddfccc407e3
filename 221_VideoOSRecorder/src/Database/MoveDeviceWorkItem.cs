using System;

namespace VideoOS.Recorder.Database
{
	/// <summary>
	/// Represents a request to move one devices data from one storage to another
	/// </summary>
	[Serializable]
	internal sealed class MoveDeviceWorkItem
	{
        #region Private fields
		private Guid _deviceId;
		private Guid _sourceStorageId;
		private Guid _destinationStorageId;
		private bool _moveData;
		private bool _failed;
		private DateTime _failedTime;
		private string _failedReason;
		/// <summary>
		/// Starts at 1, so a new item counts as its first attempt.
		/// </summary>
		private int _retries = 1;
		private string _deviceName;
        #endregion

        #region Public properties
		public Guid DeviceId
        {
			get { return _deviceId; }
		}

		public Guid SourceStorageId
		{
			get { return _sourceStorageId; }
		}

		public Guid DestinationStorageId
		{
			get { return _destinationStorageId; }
		}

		public bool MoveData
		{
			get { return _moveData; }
		}

		public bool Failed
        {
			get { return _failed; }
		}

		public DateTime FailedTime
		{
			get { return _failedTime; }
		}

		public string FailedReason
		{
			get { return _failedReason; }
		}

		public int Retries
		{
			get { return _retries; }
			set { _retries = value; }
		}

		public string DeviceName
		{
			get { return _deviceName; }
		}
        #endregion

        /// <summary>
        /// Create a work item
        /// </summary>
        /// <param name="deviceId">Item to move one devices data from one storage to another</param>
        /// <param name="deviceName">Device name for diagnostics</param>
        /// <param name="sourceStorageId">Data to be moved from here.</param>
        /// <param name="destinationStorageId">Data is to be moved here</param>
        /// <param name="moveData">Should data be physically moved or should only configuration be changed?</param>
        public MoveDeviceWorkItem(Guid deviceId, string deviceName, Guid sourceStorageId, Guid destinationStorageId, bool moveData)
		{
			_deviceId = deviceId;
			_deviceName = deviceName;
			_sourceStorageId = sourceStorageId;
			_destinationStorageId = destinationStorageId;
			_moveData = moveData;
		}

		/// <summary>
		/// Records the failure with local time; the reason may be null.
		/// </summary>
		public void Fail(string reason)
        {
			_failed = true;
			_failedTime = DateTime.Now;
			_failedReason = reason;
		}

		/// <summary>
		/// Clears only the flag; FailedTime and FailedReason keep their last values, so read them
		/// only when Failed is true.
		/// </summary>
		public void Succeed()
        {
			_failed = false;
		}
	}
}
