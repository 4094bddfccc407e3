namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Retrieves a list of profile descriptions for ImmerVision Lenses.
    /// </summary>
    public class ImmerVisionLensDescription
    {
        /// <summary>
        /// Both fields are set once in the constructor and never changed afterwards, so an instance
        /// is read-only.
        /// </summary>
        private string _rpl;
        private string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImmerVisionLensDescription"/> class.
        /// </summary>
        /// <param name="name">Product Name of the product for the profile</param>
        /// <param name="regPanLens">ImageRPL Profile</param>
        public ImmerVisionLensDescription(string name, string regPanLens)
        {
            // Null values are stored as given; MergeProfiles compares them with == so two nulls
            // count as equal.
            _name = name;
            _rpl = regPanLens;
        }

        /// <summary>
        /// Gets the RegPanLens for the Lens Profile
        /// </summary>
        public string LensProfile
        {
            get
            {
                return _rpl;
            }
        }

        /// <summary>
        /// Gets the Name for the Lens Profile
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }
    }
}
