using System.IO;

namespace VideoOS.SoftwareManager.Core.Utils
{
    public static class FileInfoExtensions
    {
        /// <summary>
        /// Removes the read only attribute from a file. 
        /// </summary>
        /// <param name="file">The file to remove read only from.</param>
        /// <returns>whether the supplied file exists or not.</returns>
        public static bool RemoveReadOnly(this FileInfo file)
        {
            if (file.Exists)
            {
                if (file.Attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    // Clears only the read-only bit and keeps the other attributes.
                    File.SetAttributes(file.FullName, file.Attributes & ~FileAttributes.ReadOnly);
                }
                return true;
            }
            return false;
        }
    }
}
