namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IDisableMapItem
    {
        /// <summary>
        /// Gets a value indicating whether this MapItem is disabled.
        /// </summary>
        bool IsDisabled { get; }

        /// <summary>
        /// Disables this MapItem.
        /// </summary>
        void Disable();

        /// <summary>
        /// Enables this MapItem.
        /// </summary>
        void Enable();
    }
}
