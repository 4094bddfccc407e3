using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Indicates that the implementing class has a save state, which is tracked while its data is saved.
    /// </summary>
    public interface ISaveState
    {
        SaveStates SaveState { get; }
    }
}
