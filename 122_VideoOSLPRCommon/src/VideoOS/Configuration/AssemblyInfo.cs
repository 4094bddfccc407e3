namespace VideoOS.Configuration
{
    using System.Diagnostics.CodeAnalysis;
    // ReSharper disable InconsistentNaming

    /// <summary>
    /// This class document the build of an assembly. It's mostly for displaying in the
    /// about box, and it's default in this repository.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", MessageId = "LPR")]
    [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId = "LPR"), SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "LPR")]
    internal abstract class AssemblyInfo
    {
        /// <summary>Build's major version</summary>
        public const string MajorVersion = "1";
        /// <summary>Build's minor version</summary>
        public const string MinorVersion = "0";
        /// <summary>Build's build number</summary>
        public const string BuildNumber = "0";
        /// <summary>Build's revision</summary>
        public const string Revision = "0";

        public const string LPRServerServicePrefix = "Server";

        /// <summary>Build's product version</summary>
        public const string Version = "1.0.0.0";
        /// <summary>Build's file version</summary>
        public const string FileVersion = "1.0.0.0";

        /// <summary>Assembly's description</summary>
        public const string Description = "Application Component";
        /// <summary>Assembly's comments</summary>
        public const string Comments = "";
        /// <summary>Assembly's configuration</summary>
        public const string Configuration = "Release";

        /// <summary>
        /// Combined string descriping the build of this assebly
        /// </summary>
        public const string FullDescription = "Application Component"; 

        /// <summary>
        /// This class is not instantiatable, but is only a collection of strings
        /// </summary>
        protected AssemblyInfo()
        {
        }
    }
}
