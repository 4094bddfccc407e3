using System;

namespace VideoOS.AccessControl.Plugin
{
    /// <summary>
    /// Ids of the access control admin plug-in that the management client and the other plug-ins
    /// know it by.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The plug-in definition's id; its security actions are checked under it.
        /// </summary>
        internal static readonly Guid AccessControlAdminPluginId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");

        /// <summary>
        /// The kind of the access control systems node (the management client treats this kind
        /// specially).
        /// </summary>
        internal static readonly Guid AccessControlSystemsKind = new Guid("B71FD628-E593-42FC-B528-5A927EA9BDA4");
    }
}
