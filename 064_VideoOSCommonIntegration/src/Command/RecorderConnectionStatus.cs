namespace VideoOS.Common.Integration.Command
{
    using System;
    /// <summary>
    /// ConnectionBroken differs from NotConnected in that a connection existed and was lost.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum RecorderConnectionStatus
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotConnected,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Connected,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ConnectionBroken,
        /// <summary>
        /// Not known yet, as for a recorder that registers and has not been reached.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,
        /// <summary>
        /// The name under which the server's recorder entries ask whether a recorder is connected.
        /// </summary>
        Online = Connected,
        /// <summary>
        /// A limited connection, which the admin add-in's hardware update check (080) accepts; appended with a value of
        /// its own (after Unknown), nothing in this version reports it.
        /// </summary>
        Limited = 4,
    }
}
