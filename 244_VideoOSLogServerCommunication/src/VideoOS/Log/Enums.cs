namespace VideoOS.Log
{
    public enum Authentication
    {
        NoAuthentication,
        BasicAuthentication,
        NTLMAuthentication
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

    public enum Severity { Error, Warning, Info, Debug }

    public enum Status { StatusQuo = 0, Success = 1, Failure = 2 }
}
