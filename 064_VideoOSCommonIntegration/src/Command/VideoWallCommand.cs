using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command used to execute operations on Smart wall/video wall.
	/// </summary>
	[Serializable]
    public class VideoWallCommand : CommonCommandBase, ICommandWithSource
    {
	    #region Fields, properties

	    /// <summary>
		/// Type of operation need to be performed
		/// </summary>
        /// <value>The operation type.</value>
        public VideoWallOperation OperationType { get; private set; }

		/// <summary>
		/// Video wall Id
		/// </summary>
		public Guid VideoWallId { get; private set; }

		/// <summary>
		/// Monitor Id
		/// </summary>
		public Guid MonitorId { get; private set; }

		/// <summary>
		/// Preset Id
		/// </summary>
		public Guid PresetId { get; private set; }

		/// <summary>
		/// View Id
		/// </summary>
		public Guid ViewId { get; private set; }

		/// <summary>
		/// Layout Id
		/// </summary>
		public Guid LayoutId { get; private set; }

		/// <summary>
		/// View Position
		/// </summary>
		public int ViewPosition { get; private set; }

		/// <summary>
		/// Device Ids
		/// </summary>
		public Guid[] DeviceIds { get; private set; }

        /// <summary>
        /// Device group Ids
        /// </summary>
        public Guid[] DeviceGroupIds { get; private set; }

        /// <summary>
        /// Monitor text
        /// </summary>
        public string MonitorText { get; private set; }

        /// <summary>
        /// Command source id.
        /// </summary>
        /// <value>The source id.</value>
        public Guid SourceId
        {
            // The source id is the video wall id, so all commands for one wall share a source,
            // unlike the fixed Guids used by the configuration commands.
            get { return VideoWallId; }
        }

        #endregion Fields, properties

        #region Constructor

        /// <summary>
        /// Constructor to set the view
        /// </summary>
        /// <param name="operationType">The operation type.</param>
        /// <param name="videoWallId">Video wall identifier.</param>
        /// <param name="monitorId">The monitor identifier.</param>
        /// <param name="presetId">The preset identifier.</param>
        /// <param name="viewId">The view identifier.</param>
        /// <param name="layoutId">The layout identifier.</param>
        /// <param name="viewPosition">The view position.</param>
        /// <param name="deviceIds">The device identifiers.</param>
        /// <param name="deviceGroupIds">The device group identifiers.</param>
        /// <param name="monitorText">The monitor text</param>
        public VideoWallCommand(
                                VideoWallOperation operationType,
                                Guid videoWallId,
                                Guid monitorId,
                                Guid presetId,
                                Guid viewId,
                                Guid layoutId,
                                int viewPosition,
                                Guid[] deviceIds,
                                Guid[] deviceGroupIds,
                                string monitorText)
        {
            // This general constructor sets every field. The constructors below each set only the
            // fields their operation uses, and the rest keep their defaults: Guid.Empty, 0 or
            // null.
            OperationType = operationType;
            VideoWallId = videoWallId;
            MonitorId = monitorId;
            PresetId = presetId;
            ViewId = viewId;
            LayoutId = layoutId;
            ViewPosition = viewPosition;
            DeviceIds = deviceIds;
            DeviceGroupIds = deviceGroupIds;
            MonitorText = monitorText;
        }

        /// <summary>
        /// Constructor to set one of the predefined presets in VMS.
        /// </summary>
        /// <param name="videoWallId">Video wall identifier.</param>
        /// <param name="presetId">The preset identifier.</param>
        public VideoWallCommand(
                                Guid videoWallId,
                                Guid presetId)
        {
            // Here only the wall and preset ids are set. MonitorId and the other ids stay
            // Guid.Empty, and DeviceIds stays null.
            OperationType = VideoWallOperation.SetPreset;
            VideoWallId = videoWallId;
            PresetId = presetId;
        }

        /// <summary>
        /// Constructor to display monitor cameras.
        /// </summary>
        /// <param name="videoWallId">Video wall identifier.</param>
        /// <param name="monitorId">The monitor identifier.</param>
        /// <param name="layoutId">The layout identifier.</param>
        /// <param name="viewPosition">The view position.</param>
        /// <param name="deviceIds">The device identifiers.</param>
        /// <param name="deviceGroupIds">The device group identifiers.</param>
        public VideoWallCommand(
                                Guid videoWallId,
                                Guid monitorId,
                                Guid layoutId,
                                int viewPosition,
                                Guid[] deviceIds,
                                Guid[] deviceGroupIds)
        {
            // For this operation ViewId and PresetId stay Guid.Empty and MonitorText stays null.
            // The device arrays are stored as given and may be null.
            OperationType = VideoWallOperation.SetMonitorCameras;
            VideoWallId = videoWallId;
            MonitorId = monitorId;
            LayoutId = layoutId;
            ViewPosition = viewPosition;
            DeviceIds = deviceIds;
            DeviceGroupIds = deviceGroupIds;
        }

        /// <summary>
        /// Constructor to display monitor view.
        /// </summary>
        /// <param name="videoWallId">Video wall identifier.</param>
        /// <param name="monitorId">The monitor identifier.</param>
        /// <param name="viewId">The view identifier.</param>
        public VideoWallCommand(
                                Guid videoWallId,
                                Guid monitorId,
                                Guid viewId)
        {
            // Only the view is set here. Both device arrays stay null and ViewPosition stays 0.
            OperationType = VideoWallOperation.SetMonitorView;
            VideoWallId = videoWallId;
            MonitorId = monitorId;
            ViewId = viewId;
        }

        /// <summary>
        /// Constructor to set monitor text.
        /// </summary>
        /// <param name="videoWallId">Video wall identifier.</param>
        /// <param name="monitorId">The monitor identifier.</param>
        /// <param name="monitorText">The monitor text.</param>
        /// <param name="layoutId">The layout identifier.</param>
        /// <param name="viewPosition">The view position.</param>
        public VideoWallCommand(
                                Guid videoWallId,
                                Guid monitorId,
                                string monitorText,
                                Guid layoutId,
                                int viewPosition)
        {
            // This overload is told apart from the camera constructors by the string in the third
            // position, so argument order matters when calling it.
            OperationType = VideoWallOperation.SetMonitorText;
            VideoWallId = videoWallId;
            MonitorId = monitorId;
            MonitorText = monitorText;
            LayoutId = layoutId;
            ViewPosition = viewPosition;
        }

		/// <summary>
		/// Constructor to clear monitor view.
		/// </summary>
		/// <param name="videoWallId">Video wall identifier.</param>
		/// <param name="monitorId">The monitor identifier.</param>
		/// <param name="deviceIds">The device identifiers.</param>
		/// <param name="deviceGroupIds">The device group identifiers.</param>
		public VideoWallCommand(
								Guid videoWallId,
                                Guid monitorId,
                                Guid[] deviceIds,
                                Guid[] deviceGroupIds)
        {
            // This sets RemoveMonitorCameras, which needs no layout or position, so LayoutId stays
            // Guid.Empty and ViewPosition stays 0.
            OperationType = VideoWallOperation.RemoveMonitorCameras;
            VideoWallId = videoWallId;
            MonitorId = monitorId;
            DeviceIds = deviceIds;
            DeviceGroupIds = deviceGroupIds;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Invokes the <see cref="ICommandVisitor.Visit(VideoWallCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor fails with ArgumentNullException before dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            // The static type of this selects the VideoWallCommand overload of Visit.
            visitor.Visit(this);
        }
        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(VideoWallCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In the async method a null visitor faults the returned Task.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The visitor's Task is awaited so its failures reach the caller.
            await visitor.Visit(this);
        }

        #endregion Methods
    }
}
