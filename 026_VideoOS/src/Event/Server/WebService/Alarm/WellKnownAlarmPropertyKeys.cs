namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// The keys of an alarm's values that UpdateAlarmValues checks, as clients send them (the alarm SOAP API
    /// (007) and the alarm actions (170) use the same names).
    /// </summary>
    public static class WellKnownAlarmPropertyKeys
    {
        public const string State = "State";
        public const string StateInt = "StateInt";
        public const string ReasonCode = "ReasonCode";
        public const string Comment = "Comment";
    }
}
