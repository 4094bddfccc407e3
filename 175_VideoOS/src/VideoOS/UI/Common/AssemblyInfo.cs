using System.Reflection;

namespace VideoOS.UI.Common
{
    /// <summary>
    /// A class to hold constant parameters for the assembly
    /// </summary>
    internal abstract class AssemblyInfo
    {
        /// <summary>
        /// Internal versioning of assembly, format 8.1.151.1
        /// </summary>
        internal const string AssemblyVersion = "1.0.0.0";

        /// <summary>
        /// Name of the product. Example: VideoOS
        /// </summary>
        internal const string ProductName = "VideoOS";

        /// <summary>
        /// Description of content in the attachemnt
        /// </summary>
        internal const string Description = "Client Component";

        /// <summary>
        /// Comments about the attachment
        /// </summary>
        internal const string Comments = "";

        /// <summary>
        /// The description of the product component.
        /// </summary>
        internal const string FullDescription = Description;
    }
}
