using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Mark data reference class
    /// </summary>
    public sealed class MarkedDataReference
    {
        /// <summary>
        /// All properties read through to this object. Nothing is copied or validated here.
        /// </summary>
        private readonly IMarkedDataReference _apiMarkedDataReference;

        /// <summary>
        /// Reference for the mark data
        /// </summary>
        public string Reference => _apiMarkedDataReference.Reference;

        /// <summary>
        /// Time when mark data was created
        /// </summary>
        public System.DateTime Time => _apiMarkedDataReference.Time;
        
        /// <summary>
        /// No null check. A null argument fails with a NullReferenceException on the first property
        /// read.
        /// </summary>
        public MarkedDataReference(IMarkedDataReference apiMarkedDataReference)
        {
            _apiMarkedDataReference = apiMarkedDataReference;
        }
    }
}
