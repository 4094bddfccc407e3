namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// The security compliance level an installed product was set up with; NA when no product is
    /// installed, V0 when it was installed before compliance levels were recorded, which is the
    /// level of a product that is not compliant (NotCompliant).
    /// </summary>
    public enum ProductComplianceVersion
    {
        NA = -1,
        V0 = 0,
        NotCompliant = V0,
    }

    /// <summary>
    /// The IP protocol of a firewall rule, by its protocol number; Any covers every protocol.
    /// </summary>
    public enum Protocol
    {
        Tcp = 6,
        Udp = 17,
        Any = 256,
    }

    /// <summary>
    /// Reports the current size of a watched directory tree against the expected size.
    /// </summary>
    public delegate void DirectoryPropergationDelegate(long currentSize, long maxSize);
}
