namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Operational state of an item.
    /// </summary>
    public enum OperationalState
    {
        /// <summary>The item is ok.</summary>
        Ok,
        /// <summary>The item has a warning.</summary>
        Warning,
        /// <summary>The item is disabled.</summary>
        Disabled,
        /// <summary>The item has an error.</summary>
        Error,
        /// <summary>The item is ok and active.</summary>
        OkActive,
        /// <summary>The item has no operational state to show.</summary>
        None,
    }
}
