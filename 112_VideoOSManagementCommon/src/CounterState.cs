#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Counter severity. Values rise with severity, so comparisons such as &gt;= Warning work.
    /// Undefined is 0.
    /// </summary>
    public enum CounterState
    {
        Undefined = 0,
        Normal = 1,
        Warning = 2,
        Critical = 3,
        // Other names of the values above, which the data collector service uses: a removed
        // rule's state is no longer available.
        Ok = Normal,
        NotAvailable = Undefined
    }
}
#pragma warning restore
