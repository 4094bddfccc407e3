namespace VideoOS.Common.Integration.Command
{
    using System;
    /// <summary>
    /// Progress of a recorder's attach handshake, from NotAttached through AttachedPending to
    /// Attached.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum RecorderAttachStatus
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotAttached,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AttachedPending,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Attached,
        /// <summary>
        /// Not known yet, as for a recorder that registers and has not attached.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,
    }
}
