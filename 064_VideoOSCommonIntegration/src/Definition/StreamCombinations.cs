using System;
using System.Diagnostics;
using System.Globalization;

using VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Access to combinations of different stream types, which can be used concurrently.
    /// </summary>
    public class StreamCombinations
    {
        #region Private fields

        private DeviceDefinition deviceDefinition;
        private supportedstreamtypeType supportedStreams;

        #endregion

        #region Constructor and destructor

        internal StreamCombinations(DeviceDefinition deviceDefinition, supportedstreamtypeType supportedStreams)
        {
            this.deviceDefinition = deviceDefinition;
            this.supportedStreams = supportedStreams;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the MainDefinition.
        /// </summary>
        /// <value>The MainDefinition.</value>
        public MainDefinition MainDefinition
        {
            get
            {
                return deviceDefinition.MainDefinition;
            }
        }

        /// <summary>
        /// Gets the device definition.
        /// </summary>
        /// <value>The device definition.</value>
        public DeviceDefinition DeviceDefinition
        {
            [DebuggerStepThrough]
            get { return deviceDefinition; }
        }

        /// <summary>
        /// Gets the XML-serializable base object.
        /// </summary>
        /// <value>The base.</value>
        public supportedstreamtypeType Base
        {
            [DebuggerStepThrough]
            get { return supportedStreams; }
        }

        /// <summary>
        /// Gets the stream type id.
        /// </summary>
        /// <value>The stream type id.</value>
        public Guid StreamTypeId
        {
            // Parsed on every read; this is also the collection key, so a malformed reference id
            // fails when the item is added.
            [DebuggerStepThrough]
            get { return new Guid(supportedStreams.referenceid); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Finds the maximum number of streams of the specified stream type, which this driver supports in the streaming mode.
        /// </summary>
        /// <param name="streamTypeId">The stream type id.</param>
        /// <returns>Maximum number of concurrent streams.</returns>
        public int FindStreamMaxCount(Guid streamTypeId)
        {
            // Zero means the stream type is not listed.
            int ret = 0;
            // Throws if the allowedconcurrent array is null.
            foreach (streamcountType streamList in supportedStreams.allowedconcurrent)
            {
                // Every entry is visited and the last match overwrites earlier ones, so with
                // duplicate stream types the last listed count wins.
                if (new Guid(streamList.streamtype) == streamTypeId)
                {
                    // Invariant parsing; a non-integer count throws FormatException instead of
                    // being skipped.
                    ret = int.Parse(streamList.value, NumberFormatInfo.InvariantInfo);
                }
            }
            return ret;
        }
        #endregion
    }
}
