using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Indicates that the implementing class has a state, which is tracked and can be used when saving/loading data.
    /// </summary>
    public interface ILoadState
    {
        /// <summary>
        /// Read by the save and load logic to tell whether the object's data is ready.
        /// </summary>
        LoadStates LoadState { get; }
    }
}
