using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Map
{
    /// <summary>
    ///   Represents an unknown version of the GisMapBrowseData data contract (of which this class is a subclass).
    /// </summary>
    public class UnknownGisMapBrowseData : GisMapBrowseData, IUnknownClassData
    {
        #region IUnknownClassData Members

        /// <summary>
        ///   Gets/Sets the remote type name that could not be recognized.
        /// </summary>
        public string UnknownTypeName { get; set; }

        #endregion
    }
}
