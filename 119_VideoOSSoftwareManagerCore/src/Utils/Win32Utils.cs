/*
 * Builds paths for reaching a machine's files locally or through administrative shares, and
 * creates directories and files that then get one extra full-control access rule.
 * CreateRealFilePath turns a drive-letter path into a UNC share path unless NetUtils reports the
 * host as local, keeps paths that are already UNC, and otherwise prefixes the host. Each create
 * method first writes to disk, then reads the item's access control list, adds an allow rule for
 * the security identifier from Constants and writes the list back, so the rule is added to
 * whatever the new item inherited.
 */
namespace VideoOS.SoftwareManager.Core.Utils
{
    using System;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Text;

    /// <summary>
    /// Namespace covering the needed methods to interact with windows systems running on .NET 4.5.
    /// This class is currently also covering the needed methods to interact with windows machines from a central server.
    /// </summary>
    public static class Win32Utils
    {
        /// <summary>
        /// Create the real file path. If the host is pointing on the local machine,
        /// we are not about creating a remote path. Therefore we can simply return the original path.
        /// For example:
        /// host: "server" or "localhost"
        /// path: "c:\\Program Files (x86)\\App"
        /// The created path will be:
        /// "\\\\server\\c$\\Program Files (x86)\\App"
        /// </summary>
        /// <param name="host">Host name or address of the machine</param>
        /// <param name="path">Path on the machine</param>
        /// <returns>The path to use for accessing the file</returns>
        public static string CreateRealFilePath(string host, string path)
        {
            /*
             * We need to handle "this" computer specially, because Installer or other things
             * may run remotely and therefore we do not want to use local path but rather a network path.
             */

            //Try create the standard "X:\FileShare"
            if (path.Length >= 2 && path.ToLower()[0] >= 'a' && path.ToLower()[0] <= 'z' && path[1] == ':')
            {
                // For a host that NetUtils reports as local, the drive-letter path already works
                // as is and is returned unchanged.
                if (NetUtils.IsLocalIPAddress(host))
                {
                    return path;                    
                }

                // Example: host "srv" and path "d:\Data\App" give "\\srv\d$\Data\App"; the drive
                // letter keeps its original case and Remove(0, 2) drops "d:".
                return @"\\" + host + @"\" + path[0] + "$" + path.Remove(0, 2);
            }

            //Try another standard " \\server\X$\FileShare", also accepting forward slashes "//server/x$/fileshare"
            if (path.Length >= 2 && (path.StartsWith(@"\\") || path.StartsWith("//")))
            {
                // The host is ignored here; for example "//srv/x$/share" becomes "\\srv\x$\share".
                // Any other form, such as "share\dir", falls through to "\\host\share\dir".
                return path.Replace("/", "\\");
            }
            
            // Default
            return @"\\" + host + @"\" + path;
        }

        /// <summary>
        /// Creates a directory with the default security descriptor.
        /// </summary>
        /// <param name="path">Path to directory to create</param>
        public static void CreateDirectory(string path)
        {
            // Directory.CreateDirectory also succeeds when the directory already exists, so the
            // access rule is applied to existing directories too.
            Directory.CreateDirectory(path);

            var fsecurity = File.GetAccessControl(path);
            var securityIdentifier = new SecurityIdentifier(Constants.DEFAULT_FILE_SECURITY_IDENTIFIER, null);

            // The rule is added to the current rules instead of replacing them, and it takes
            // effect only when SetAccessControl writes the list back.
            fsecurity.AddAccessRule(new FileSystemAccessRule(securityIdentifier, FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(path, fsecurity);
        }

        /// <summary>
        /// Writes data to file and set security accordingly.
        /// </summary>
        /// <param name="file">Path to the file</param>
        /// <param name="data">Text to write</param>
        public static void CreateFile(string file, string data)
        {
            // Passing false overwrites any existing file, and the access rule is applied only
            // after the writer has closed it.
            using (var writer = new StreamWriter(file, false))
            {
                writer.Write(data);
            }

            var fsecurity = File.GetAccessControl(file);
            var securityIdentifier = new SecurityIdentifier(Constants.DEFAULT_FILE_SECURITY_IDENTIFIER, null);

            fsecurity.AddAccessRule(new FileSystemAccessRule(securityIdentifier, FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(file, fsecurity);
        }

        /// <summary>
        /// Writes data to file using the specified encoding and set security accordingly.
        /// </summary>
        /// <param name="file">Path to the file</param>
        /// <param name="data">Text to write</param>
        /// <param name="encoding">Encoding of the text</param>
        public static void CreateFile(string file, string data, Encoding encoding)
        {
            // The encoding determines the bytes written and any preamble at the start of the file.
            using (var writer = new StreamWriter(file, false, encoding))
            {
                writer.Write(data);
            }

            var fsecurity = File.GetAccessControl(file);
            var securityIdentifier = new SecurityIdentifier(Constants.DEFAULT_FILE_SECURITY_IDENTIFIER, null);

            fsecurity.AddAccessRule(new FileSystemAccessRule(securityIdentifier, FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(file, fsecurity);
        }

        /// <summary>
        /// Writes data to file and set security accordingly.
        /// </summary>
        /// <param name="file">Path to the file</param>
        /// <param name="data">Bytes to write</param>
        public static void CreateFile(string file, byte[] data)
        {
            // FileMode.Create truncates an existing file, so the bytes written replace its whole
            // content.
            using (var fs = new FileStream(file, FileMode.Create))
            {
                fs.Write(data, 0, data.Length);
            }

            var fsecurity = File.GetAccessControl(file);
            var securityIdentifier = new SecurityIdentifier(Constants.DEFAULT_FILE_SECURITY_IDENTIFIER, null);

            fsecurity.AddAccessRule(new FileSystemAccessRule(securityIdentifier, FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(file, fsecurity);
        }   
    }
}
