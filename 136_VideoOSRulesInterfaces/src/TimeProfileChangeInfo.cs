using System;
using System.Diagnostics;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Message that represents a notification of a time profile having performed a tranisition from 
    /// the active state to the inactive state or vice versa.
    /// </summary>
    [Serializable]
    public sealed class TimeProfileChangeInfo: ITimeProfileChangeInfo
    {
        private Guid timeProfileId;
        private TimeProfileState timeProfileState;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="timeProfileId">Time Profile Id that changed state.</param>
        /// <param name="timeProfileState">New time profile state.</param>
        public TimeProfileChangeInfo(Guid timeProfileId, TimeProfileState timeProfileState)
        {
            // Stored as given; the setters below let the id and state be changed later.
            this.timeProfileId = timeProfileId;
            this.timeProfileState = timeProfileState;
        }

        #region ITimeProfileChangeInfo Members

        /// <summary>
        /// TimeProfile Id
        /// </summary>
        public Guid Id
        {
            [DebuggerStepThrough]
            get { return this.timeProfileId; }
            [DebuggerStepThrough]
            set { this.timeProfileId = value; }
        }

        /// <summary>
        /// New time profile state.
        /// Active if transitions to a active state
        /// Going Active stating new 'TimeSpan Window'
        /// 
        /// Inactive if transistions from a active state to a in-active state.
        /// Going Inactive stating new 'non TimeSpan Window'.
        /// 
        /// None, in cases where state transition cannot be determined, e.g. NoTimeInformation available.
        /// </summary>
        public TimeProfileState TimeProfileState
        {
            [DebuggerStepThrough]
            get { return this.timeProfileState; }
            [DebuggerStepThrough]
            set { this.timeProfileState = value; }
        }
        #endregion
    }
}
