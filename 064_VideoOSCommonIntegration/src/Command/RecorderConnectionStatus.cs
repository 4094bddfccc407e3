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
    }
}
