namespace VideoOS.Common.Integration.Login
{
    /// <summary>
    /// Reads back data that was protected for this machine or user.
    /// </summary>
    public interface IDataProtectionService
    {
        string Unprotect(string encrypted);
    }
}
