using System;
using System.ComponentModel;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Provides a localized DisplayName for an attribute.
    /// </summary>
    internal sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string resourceName;

        public LocalizedDisplayNameAttribute(string resourceName)
        {
            this.resourceName = resourceName;
        }

        /// <summary>
        /// A resource name with no matching entry gives a null caption.
        /// </summary>
        public override string DisplayName => EvidenceLock.EvidenceLockResource.ResourceManager.GetString(resourceName);
    }

    /// <summary>
    /// Evidence lock definition that will be used in "EvidenceLockGrid".
    /// </summary>
    public class ClientEvidenceLock
    {
        /// <summary>
        /// Get or set the Header.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_Header")]
        public string Header { get; set; }

        /// <summary>
        /// Get or set the ReferenceId.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_RefId")]
        public string ReferenceId { get; set; }

        /// <summary>
        /// Get or set the StartDate.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_StartDate")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Get or set the EndDate.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_EndDate")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Get or set the ExpiryDate.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_ExpiryDate")]
        public string ExpireDate { get; set; }

        /// <summary>
        /// Get or set the Camera.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_Camera")]
        public string Camera { get; set; }

        /// <summary>
        /// Get or set the RecServer.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_RecSer")]
        public string RecordingServerName { get; set; }

        /// <summary>
        /// Get or set the StorageCont.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_StorageCont")]
        public string StorageContainer { get; set; }

        /// <summary>
        /// Get or set the Size.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_Size")]
        public string Size { get; set; }

        /// <summary>
        /// Get or set the Owner.
        /// </summary>
        [LocalizedDisplayNameAttribute("GridCaption_Owner")]
        public string Owner { get; set; }

        /// <summary>
        /// Get or set the Description.
        /// </summary>
        public string Description { get; set; }
    }
}
