/*
 * Keeps the password in one file under the machine's common application-data folder, encrypted
 * with Windows data protection at machine scope. ReadPassword reads the file and unprotects it.
 * HasPassword only checks that the file exists and is non-empty, and DeletePassword removes it.
 * Writing goes through a FileWritingSession, which receives the folder path, file name, account
 * name, secure-folder service and read-only flag held here. File and protection errors are
 * reported as KeyStorageException, with a code for each kind of failure.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using VideoOS.Common.EnvironmentServices.Security;

namespace VideoOS.Common.EnvironmentServices.KeyManagement.PasswordProvider
{
    /// <summary>
    /// An password provider using a encrypted file for storing the password and acl to handle security. Uses the default writing session.
    /// </summary>
    [SupportedOSPlatform("Windows")]
    public class FilePasswordProvider : IPasswordProvider
    {
        private readonly string _folderName;
        private readonly string _fileName;
        /// <summary>
        /// Used only when creating writing sessions; the read, check and delete paths never touch
        /// it.
        /// </summary>
        private readonly ISecureFolder _secureFolder;

        /// <summary>
        /// Create the password provider with the default <see cref="SecureFolder"/> instance.
        /// </summary>
        /// <param name="folderName">The name of the folder, e.g. "KeyManagement"</param>
        /// <param name="fileName">The filename, e.g. "keys.txt"</param>
        /// <param name="userAccountReadOnly">If set read only permission for the user account will be set for the file and containing folder.</param>
        public FilePasswordProvider(string folderName, string fileName, bool userAccountReadOnly = true) : this(folderName, fileName, new SecureFolder(new FileService(), new DirectoryService()), userAccountReadOnly)
        {
        }

        /// <summary>
        /// Set from the constructor argument, which also defaults to true.
        /// </summary>
        private readonly bool _userAccountReadOnly = true;

        /// <summary>
        /// An empty folder or file name is rejected with ArgumentNullException, the same as null.
        /// </summary>
        internal FilePasswordProvider(string folderName, string fileName, ISecureFolder secureFolder, bool userAccountReadOnly = true)
        {
            if (string.IsNullOrEmpty(folderName))
            {
                throw new ArgumentNullException(nameof(folderName));
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            _secureFolder = secureFolder ?? throw new ArgumentNullException(nameof(secureFolder));
            _folderName = folderName;
            _fileName = fileName;
            _userAccountReadOnly = userAccountReadOnly;
        }

        public string ReadPassword()
        {
            string path = BuildPath();

            byte[] encodedText;
            try
            {
                // The whole file is read at once, and its content is the protected blob written by
                // FileWritingSession.Write.
                encodedText = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is ArgumentException
                                        or ArgumentNullException
                                        or PathTooLongException
                                        or DirectoryNotFoundException
                                        or IOException
                                        or FileNotFoundException
                                        or NotSupportedException)
            {
                // A missing file or folder lands here too, since FileNotFoundException and
                // DirectoryNotFoundException are IOExceptions, and is reported as a location
                // error.
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileLocationError, "Invalid filepath.", e);
            }

            // Unfortunately .Net driver for sonarqube does not recognize `SecurityException`nor `System.Runtime.CompilerServices.ExtensionAttribute`
            catch (Exception e) when (e is UnauthorizedAccessException or SecurityException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.AccessDeniedToPasswordFile, "File and/or folder security settings are wrong.", e);
            }

            try
            {
                // Null entropy and LocalMachine scope must match FileWritingSession.Write, or
                // unprotecting fails with PasswordFileCannotBeUnprotected; the result is decoded
                // as UTF-8, just as it was encoded.
                return Decode(ProtectedData.Unprotect(encodedText, null, DataProtectionScope.LocalMachine));
            }

            // Unfortunately .Net driver for sonarqube does not recognize `CryptographicException`nor `System.Runtime.CompilerServices.ExtensionAttribute`
            catch (Exception e) when (e is ArgumentNullException or CryptographicException or NotSupportedException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileCannotBeUnprotected, "Failed to unprotect data.", e);
            }
        }

        public IWritingSession StartWritingSession(string accountName)
        {
            if (string.IsNullOrEmpty(accountName))
            {
                throw new ArgumentNullException(nameof(accountName));
            }

            // The session gets the folder path and file name separately because it creates and
            // secures the folder before opening the file.
            return new FileWritingSession(BuildFolderPath(), _fileName, accountName, _secureFolder, _userAccountReadOnly);
        }

        public void DeletePassword()
        {
            string path = BuildPath();
            try
            {
                // File.Delete does nothing for a missing file, but a missing folder throws
                // DirectoryNotFoundException and is reported as a location error.
                File.Delete(path);
            }
            catch (Exception e) when (e is ArgumentException
                                        or ArgumentNullException
                                        or PathTooLongException
                                        or DirectoryNotFoundException
                                        or IOException
                                        or FileNotFoundException
                                        or NotSupportedException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileLocationError, "Invalid filepath.", e);
            }

            // Unfortunately .Net driver for sonarqube does not recognize `SecurityException`nor `System.Runtime.CompilerServices.ExtensionAttribute`
            catch (Exception e) when (e is UnauthorizedAccessException or SecurityException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.AccessDeniedToPasswordFile, "File and/or folder security settings are wrong.", e);
            }
        }

        /// <summary>
        /// A missing file or folder and an empty file all give false. The content is never
        /// unprotected, so any non-empty file counts as a password even if it cannot be read back.
        /// </summary>
        public bool HasPassword()
        {
            try
            {
                byte[] encryptedData = File.ReadAllBytes(BuildPath());
                if (encryptedData.Length != 0)
                {
                    return true;
                }
            }
            catch (Exception e) when (e is FileNotFoundException or DirectoryNotFoundException)
            {
                // Ignore file and folder not found errors
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (IOException e)
            {
                // FileShare conflict error HResult: 0x80070020 -> Extracting out actual base error code 
                if ((e.HResult & 0xFFFF) == 0x20)
                {
                    throw new KeyStorageException(KeyStorageErrorCode.PasswordFileInUse, "Password file in use", e);
                }
            }
            catch (SecurityException e)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileSecurity, "Password file could not be accessed because of security", e);
            }
            catch (Exception e)
            {
                // UnauthorizedAccessException and every other exception type not caught above end
                // up here as UnknownError.
                throw new KeyStorageException(KeyStorageErrorCode.UnknownError, "Something went wrong when trying to check the password", e);
            }

            return false;
        }

        private string BuildPath()
        {
            return Path.Combine(BuildFolderPath(), _fileName);
        }

        private string BuildFolderPath()
        {
            // Example: a folder name of X\KeyManagement gives the common application-data folder
            // followed by X\KeyManagement, and BuildPath then appends the file name.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _folderName);
        }

        private static string Decode(byte[] decoded)
        {
            return Encoding.UTF8.GetString(decoded);
        }
    }
}
