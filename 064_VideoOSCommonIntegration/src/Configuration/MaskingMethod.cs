using System.Xml.Serialization;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Immutable after construction: the private setter means the motion-detection flag is fixed by
    /// the constructor and cannot change later.
    /// </summary>
    public class MaskingMethod
    {
        /// <summary>
        /// Indicates whether this masking method is included in motion detection calculations.
        /// </summary>
        public bool IncludedInMotionDetection { get; private set; }
        
        /// <summary>
        /// Creates a new <see cref="MaskingMethod"/> instance.
        /// </summary>
        public MaskingMethod(bool includeInMotionDetection)
        {
            // Stored as given; no default applies, so callers must choose explicitly.
            this.IncludedInMotionDetection = includeInMotionDetection;
        }
    }
}
