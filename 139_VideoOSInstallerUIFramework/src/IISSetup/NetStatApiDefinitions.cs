namespace VideoOS.Installer.UI.Framework.IISSetup
{
    /// <summary>
    /// Interop constants for iResult tcp/ip stats
    /// </summary>
    public enum TCP_TABLE_CLASS : int
    {
        /// <summary>
        /// Members take implicit values 0 to 8 by position, so inserting or reordering a member
        /// changes every later value.
        /// </summary>
        TCP_TABLE_BASIC_LISTENER,
        TCP_TABLE_BASIC_CONNECTIONS,
        TCP_TABLE_BASIC_ALL,
        TCP_TABLE_OWNER_PID_LISTENER,
        TCP_TABLE_OWNER_PID_CONNECTIONS,
        TCP_TABLE_OWNER_PID_ALL,
        TCP_TABLE_OWNER_MODULE_LISTENER,
        TCP_TABLE_OWNER_MODULE_CONNECTIONS,
        TCP_TABLE_OWNER_MODULE_ALL
    }

    /// <summary>
    /// Interop constant for iResult udp table sate
    /// </summary>
    public enum UDP_TABLE_CLASS : int
    {
        /// <summary>
        /// Implicit values 0 to 2 by position. Reordering changes them.
        /// </summary>
        UDP_TABLE_BASIC,
        UDP_TABLE_OWNER_PID,
        UDP_TABLE_OWNER_MODULE
    }

    /// <summary>
    /// IP protocols used in the managed and unmanaged environments
    /// </summary>
    public enum Protocol
    {
        /// <summary>
        /// Values are explicit, so adding members elsewhere does not shift these.
        /// </summary>
        TCP = 0,
        UDP = 1,
        None = 2
    }

    #region ipstats


    /// <summary>
    /// Ip TCP information structure, is not in use, however is left here for the future requirements.
    /// </summary>
    public struct MIB_TCPSTATS
    {
        /// <summary>
        /// Fifteen consecutive 32-bit fields, 15 × 4 = 60 bytes. Field order and count define the
        /// layout, so fields must not be added, removed or reordered.
        /// </summary>
        public int dwRtoAlgorithm;      // RTO calculation algorithm
        public int dwRtoMin;            // Minimum timout value
        public int dwRtoMax;            // Maximum timout value
        public int dwMaxConn;           // number of active and passive TCP connections
        public int dwActiveOpens;       // number of active TCP connections
        public int dwPassiveOpens;      // number of passive TCP connections
        public int dwAttemptFails;      // failed connections or number of CLOSED -> SYN-SENT + SYN-SENT -> CLOSED
        public int dwEstabResets;       // resets to CLOSED state
        public int dwCurrEstab;         // ESTABLISHED and CLOSED-WAIT states
        public int dwInSegs;            // number of in-segments, excluding errors
        public int dwOutSegs;           // number of out-segments, excluding errors
        public int dwRetransSegs;       // number of retransmissions
        public int dwInErrs;            // number of in errors
        public int dwOutRsts;           // number of out-segments with RST flag set
        public int dwNumConns;          // number of TCP-connection table entries
    }

    /// <summary>
    /// Ip UDP stats structure documentation not available on it
    /// </summary>
    public struct MIB_UDPSTATS
    {
        /// <summary>
        /// Five consecutive 32-bit fields, 5 × 4 = 20 bytes. Order and count define the layout.
        /// </summary>
        public int dwInDatagrams;
        public int dwNoPorts;
        public int dwInErrors;
        public int dwOutDatagrams;
        public int dwNumAddrs;
    }


    #endregion

}
