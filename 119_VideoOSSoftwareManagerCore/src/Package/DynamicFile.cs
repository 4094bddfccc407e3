namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Represent a DynamicFile, which is meant for files that are utilized during install/uninstall beside the PrimaryFile itself.
    /// </summary>
    public class DynamicFile
    {
        /// <summary>
        /// Return the filename of the file exemplified by this DynamicFile.
        /// </summary>
        public virtual string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Return the content of the file exemplified by this DynamicFile.
        /// </summary>
        public byte[] Data
        {
            get;
            set;
        }
    }
}
