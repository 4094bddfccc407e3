using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Item
{
    /// <summary>
    /// Represents an unknown version of the MapItemData data contract (of which this class is a subclass).
    /// </summary>
    public class UnknownMapItemData : MapItemData, IUnknownClassData
    {
        #region IUnknownClassData Members

        /// <summary>
        /// Gets/Sets the remote type name that could not be recognized.
        /// </summary>
        public string UnknownTypeName { get; set; }

        #endregion
    }
}
