namespace VideoOS.Management.Server
{
    /// <summary>
    /// How a client version forces its upgrade: at or below a version, or a specific version
    /// (ForceUpgrade reads "forcebeloworat" and "forcespecific"); the server engine holds the same.
    /// </summary>
    internal enum ForceType
    {
        Below,
        Specific
    }
}
