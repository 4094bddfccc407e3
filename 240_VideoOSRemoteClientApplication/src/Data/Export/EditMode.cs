namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// This class specifies the edit modes.
    /// </summary>
    public enum EditMode
    {
        /// <summary>
        /// Optional edit mode.
        /// </summary>
        Optional,
        /// <summary>
        /// Required edit mode.
        /// </summary>
        Required,
        /// <summary>
        /// Readonly edit mode.
        /// </summary>
        ReadOnly
    }
}
