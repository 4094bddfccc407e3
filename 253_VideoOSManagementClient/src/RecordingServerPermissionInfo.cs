/*
 * Exposes the permission type held by the PermissionInfo base as a RecordingServerPermissionSet,
 * casting the base's internal value on each read.
 */
using System;

namespace VideoOS.Management.Client
{
    public sealed class RecordingServerPermissionInfo : PermissionInfo
    {
        #region instance properties
        /// <summary>
        /// Type of permission granted to VMO.
        /// </summary>
        public RecordingServerPermissionSet PermissionType
        {
            get { return (RecordingServerPermissionSet)this.PermissionTypeInternal; }
        }
        #endregion
    }
}
