namespace VideoOS.Log
{
    public enum Authentication
    {
        NoAuthentication,
        BasicAuthentication,
        NTLMAuthentication,
        // Another scheme: the token that each entry carries (the event server's GIS map audit, 235)
        Other
    }

    /// <summary>
    /// Starts at 1, while the older service's ClearType starts at 0, so convert between them by
    /// name, not by casting.
    /// </summary>
    public enum ClearType { Time = 1, Count, Both }

    public struct LogMessageUserField
    {
        public string FieldName;
        public string Type;
        public string Value;
    }

    // Trace and Active: the names the event server's GIS map audit (235) writes its entries under;
    // info/closed (a finished operation) and High/Pending: those of the event server's generated log copy (026).
    // The log server knows no finer level than Debug and no other status than these three.
    public enum Severity { Error, Warning, Info, Debug, Trace = Debug, info = Info, High = Error }

    public enum Status { StatusQuo = 0, Success = 1, Failure = 2, Active = StatusQuo, closed = Success, Pending = StatusQuo }
}
