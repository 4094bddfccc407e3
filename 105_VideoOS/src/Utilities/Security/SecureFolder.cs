using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using VideoOS.Common.EnvironmentServices;

namespace VideoOS.Utilities.Security
{
    ///<summary>
    /// The SecureFolder can create and modify folders to be secure from all users.
    ///</summary>
    public class SecureFolder : ISecureFolder
    {
        /// <summary>
        /// The built in admin rights.
        /// </summary>
        public IList<FileSystemRights> BuiltInAdminRights = new List<FileSystemRights>()
        {
            FileSystemRights.FullControl
        };

        ///<summary>
        /// Initializes a new instance of the <see cref="SecureFolder"/> class with the given file and directory services.
        ///</summary>
        public SecureFolder(IFileService fileService, IDirectoryService directoryService)
        {
            // Every existence check and folder creation goes through these services, so other
            // implementations can be supplied.
            FileService = fileService;
            DirectoryService = directoryService;
        }

        ///<summary>
        /// Initializes a new instance of the <see cref="SecureFolder"/> class with the default file and directory services.
        ///</summary>
        public SecureFolder() : this(new FileService(), new DirectoryService())
        {
        }

        internal IDirectoryService DirectoryService { get; }

        internal IFileService FileService { get; }

        /// <summary>
        /// The user account rights used to determine what user of this software should have.
        /// </summary>
        public IList<FileSystemRights> UserAccountRights => new List<FileSystemRights>()
        {
                FileSystemRights.DeleteSubdirectoriesAndFiles,
                FileSystemRights.Delete,
                FileSystemRights.Read,
                FileSystemRights.Write,
                FileSystemRights.Synchronize
        };

        /// <summary>
        /// The user account rights used to determine what user of this software should have.
        /// </summary>
        public IList<FileSystemRights> UserAccountRightsReadOnly => new List<FileSystemRights>()
        {
            FileSystemRights.Read,
            FileSystemRights.Synchronize
        };

        /// <summary>
        /// Sets the complete secure permissions for the specified <paramref name="folderPath"/>.
        /// </summary>
        /// <param name="folderPath">The path for the root of the folder structure.</param>
        /// <param name="accountValue">The account value as string. SID or valid account.</param>
        /// <param name="userAccountReadOnly">Determines whether to use the prepared rights for specified <paramref name="accountValue"/>.</param>
        public void SetSecurePermissions(string folderPath, string accountValue, bool userAccountReadOnly)
        {
            // exclusive is always true for this overload.
            SetSecurePermissions(folderPath, accountValue, userAccountReadOnly, true);
        }

        ///<summary>
        /// Sets the secure permissions for the specified <paramref name="folderPath"/>.
        ///</summary>
        public void SetSecurePermissions(string folderPath, string accountValue, bool userAccountReadOnly, bool exclusive)
        {
            // Only null is rejected here; empty or whitespace account values go on to
            // AccessControlUpdater, unlike in CreateSecureFolder.
            if (accountValue == null)
            {
                throw new ArgumentNullException("accountValue");
            }

            if (!DirectoryService.Exists(folderPath))
            {
                throw new DirectoryNotFoundException("folderPath");
            }

            // The user rights properties build a new list on each read, so changing a returned
            // list has no effect on later calls. BuiltInAdminRights is one field per instance, so
            // changes to it apply to every later call.
            IList<FileSystemRights> rights = userAccountReadOnly ? UserAccountRightsReadOnly : UserAccountRights;
            var fileSecurityManager = new AccessControlUpdater(FileService, DirectoryService);
            fileSecurityManager.SetDirectoryAccessControl(folderPath, accountValue, rights, BuiltInAdminRights, AccessControlUpdater.InheritanceOption.DisableInheritance, exclusive);
        }

        /// <summary>
        /// Applies only the built-in admin rights; no user account is granted access.
        /// </summary>
        private void SetSecurePermissions(string folderPath)
        {
            if (!DirectoryService.Exists(folderPath))
            {
                throw new DirectoryNotFoundException("folderPath");
            }

            var fileSecurityManager = new AccessControlUpdater(FileService, DirectoryService);
            fileSecurityManager.SetDirectoryAccessControl(folderPath, BuiltInAdminRights, AccessControlUpdater.InheritanceOption.DisableInheritance);
        }

        /// <summary>
        /// Sets the complete secure permissions for the specified <paramref name="folderPath"/>.
        /// Works only on NTFS formatted drives.
        /// </summary>
        /// <param name="folderPath">The path for the root of the folder structure.</param>
        /// <param name="accountValue">The account value as string. SID or valid account.</param>
        public void CreateSecureFolder(string folderPath, string accountValue)
        {
            // Uses read-write rights; exclusive then depends on whether the folder already
            // existed.
            CreateSecureFolder(folderPath, accountValue, false);
        }

        /// <summary>
        /// Sets the complete secure permissions for the specified <paramref name="folderPath"/>.
        /// Works only on NTFS formatted drives.
        /// </summary>
        /// <param name="folderPath">The path for the root of the folder structure.</param>
        public void CreateSecureFolder(string folderPath)
        {
            if (folderPath == null)
            {
                throw new ArgumentNullException("folderPath");
            }

            if (!DirectoryService.Exists(folderPath))
            {
                DirectoryService.CreateDirectory(folderPath);
            }

            SetSecurePermissions(folderPath);
        }

        /// <summary>
        /// Sets the complete secure permissions for the specified <paramref name="folderPath"/>.
        /// Works only on NTFS formatted drives.
        /// </summary>
        /// <param name="folderPath">The path for the root of the folder structure.</param>
        /// <param name="accountValue">The account value as string. SID or valid account.</param>
        /// <param name="userAccountReadOnly">Determines whether to use the prepared rights for specified <paramref name="accountValue"/>.</param>
        public void CreateSecureFolder(string folderPath, string accountValue, bool userAccountReadOnly)
        {
            // The account is checked before the path, and both before any folder is created, so
            // invalid arguments leave the disk untouched.
            if (string.IsNullOrWhiteSpace(accountValue))
            {
                throw new ArgumentException("accountValue");
            }

            if (folderPath == null)
            {
                throw new ArgumentNullException("folderPath");
            }

            // exclusive is true only when this call created the folder, so a folder that already
            // existed is passed false and its existing permissions may stay.
            bool createdNew = !DirectoryService.Exists(folderPath);
            if (createdNew)
            {
                DirectoryService.CreateDirectory(folderPath);
            }

            SetSecurePermissions(folderPath, accountValue, userAccountReadOnly, createdNew);
        }

        /// <summary>
        /// Sets the complete secure permissions for the specified <paramref name="folderPath"/>.
        /// Works only on NTFS formatted drives.
        /// </summary>
        /// <param name="folderPath">The path for the root of the folder structure.</param>
        /// <param name="accountValue">The account value as string. SID or valid account.</param>
        /// <param name="userAccountReadOnly">Determines whether to use the prepared rights for specified <paramref name="accountValue"/>.</param>
        /// <param name="exclusive">Whether to allow existing permissions on folder or not.</param>
        public void CreateSecureFolder(string folderPath, string accountValue, bool userAccountReadOnly, bool exclusive)
        {
            if (string.IsNullOrWhiteSpace(accountValue))
            {
                throw new ArgumentException("accountValue");
            }

            if (folderPath == null)
            {
                throw new ArgumentNullException("folderPath");
            }

            // Unlike the three-argument overload, exclusive here is the caller's choice whether or
            // not the folder already existed.
            if (!DirectoryService.Exists(folderPath))
            {
                DirectoryService.CreateDirectory(folderPath);
            }

            SetSecurePermissions(folderPath, accountValue, userAccountReadOnly, exclusive);
        }
    }
}
