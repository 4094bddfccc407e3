namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The level of a user account on a hardware device; the first three are the levels that a
    /// user can be added with, in this order.
    /// </summary>
    public enum HardwareUserLevel
    {
        Administrator = 0,
        Operator = 1,
        User = 2,
        Unknown = 3
    }
}
