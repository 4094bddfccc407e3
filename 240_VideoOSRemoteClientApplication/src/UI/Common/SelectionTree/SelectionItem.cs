using System;

namespace VideoOS.RemoteClient.Application.UI.Common.SelectionTree
{
    /// <summary>
    /// Item chosen in the selection tree. Implementations decide whether view-item and device
    /// settings exist; members reading those settings should only be used when the matching Has
    /// flag is true.
    /// </summary>
    public abstract class SelectionItem
    {
        public abstract bool HasViewItemSettings { get; }

        public abstract bool HasDeviceSettings { get; }

        public abstract int OriginalViewItemIndex { get; set; }

        public abstract bool OriginatesFromCurrentView { get; set; }

        /// <summary>
        /// This property is not used externally. It is an identifier for local purposes only.
        /// </summary>
        public abstract string Id { get; }

        /// <summary>
        /// The DeviceId of this export item
        /// </summary>
        public abstract Guid DeviceId { get; }

        /// <summary>
        /// The DeviceName of this exportitem
        /// </summary>
        public abstract string DeviceName { get; }
    }
}
