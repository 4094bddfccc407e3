namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A layer that the user selects as a whole (to move, scale or rotate it).
    /// </summary>
    public interface ISelectableMapLayer
    {
        bool IsSelected { get; set; }

        void OnWorkspaceStateChanged(bool isInSetupMode);
    }
}
