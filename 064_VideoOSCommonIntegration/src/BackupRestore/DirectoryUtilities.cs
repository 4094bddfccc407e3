/*
 * Prepares a folder that a SQL Server service account can use for backups, and offers helpers for
 * shares, folder deletion, access rules and drive checks. CreateSharedFolderSqlServerAccount
 * resolves the SQL Server service account to a SID. When SQL Server runs on another machine, it
 * calls CreateSharedFolder, which removes any share of the same name, deletes and recreates the
 * folder, and creates a WMI Win32_Share whose DACL holds an entry for that SID. The WMI return
 * code is mapped to a ShareResult and then to a typed exception. In every case the method ends by
 * granting the Everyone SID Modify rights on the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

using VideoOS.Utilities.Security;

namespace VideoOS.Common.Integration.BackupRestore
{
	/// <summary>
	/// Class that contains a number of utility methods that operate on directories.
	/// </summary>
	public static class DirectoryUtilities
	{
		#region Private constants and fields

		/// <summary>
		/// The local Network Service account's security identifier.
		/// </summary>
		private static readonly SecurityIdentifier _networkServiceSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);

		/// <summary>
		/// The local Local Service account's security identifier.
		/// </summary>
		private static readonly SecurityIdentifier _localServiceSid = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);

		/// <summary>
		/// The local Local System account's security identifier.
		/// </summary>
		private static readonly SecurityIdentifier _localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
		#endregion Private constants and fields

		/// <summary>
		/// Returns the Shareresult enum associated with the given string.
		/// </summary>
		/// <param name="shareResult">A string that describes the share result enum.</param>
		/// <returns>Enum corresponding to the string</returns>
		public static ShareResult GetShareResult(string shareResult)
		{
			// The name match is ordinal and case-insensitive, so "accessdenied" and "AccessDenied"
			// reach the same member. Null, a numeric string such as "2", or any text that is not a
			// member name yields UnknownFailure, so Enum.Parse is never called on input it cannot
			// parse.
			if (Enum.GetNames(typeof(ShareResult)).Contains(shareResult, StringComparer.OrdinalIgnoreCase))
			{
				return (ShareResult)Enum.Parse(typeof(ShareResult), shareResult, true);
			}
			return ShareResult.UnknownFailure;
		}

		/// <summary>
		/// Returns the Shareresult enum associated with the uint errorcode, <paramref name="shareResult"/>.
		/// </summary>
		/// <param name="shareResult">A string that describes the share result enum.</param>
		/// <returns>Enum corresponding to the integer</returns>
		public static ShareResult GetShareResult(uint shareResult)
		{
			// GetName returns null for a code that has no named member, and that code becomes
			// UnknownFailure; a known code is turned into its name and parsed back into the enum
			// member.
			string shareResultName = Enum.GetName(typeof(ShareResult), shareResult);
			if (shareResultName != null)
			{
				return (ShareResult)Enum.Parse(typeof(ShareResult), shareResultName, true);
			}
			return ShareResult.UnknownFailure;
		}

		/// <summary>
		/// Creates the shared folder. Creates a  share name and folder for the specified users and drive path. Read and change access is given to the specified users.
		/// </summary>
		/// <param name="fullBackupFolderPath">Full path to the backup folder. For example: e:\MyBackupFolder</param>
		/// <param name="shareName">Name of the share. This is the publicly visible name that other users will see.</param>
		/// <param name="userSecurityIdentifiers">An array of user security identifiers, that will be given  access to the folder.</param>
		/// <returns>
		/// The <see cref="ShareResult"/> reported by the creation of the share.
		/// </returns>
		/// <exception cref="BackupRestore.DeleteShareFolderException"> will be thrown if the backup folder could not be deleted.</exception>
		private static ShareResult CreateSharedFolder(string fullBackupFolderPath, string shareName, SecurityIdentifier[] userSecurityIdentifiers)
		{
			// Delete share
			RemoveShare(shareName);

			// Delete folder content, if it exits
			if (Directory.Exists(fullBackupFolderPath) && (DeleteFolder(fullBackupFolderPath) == false))
			{
				// Reached when the folder existed and was still present after DeleteFolder's 200
				// ms of polling; the share has already been removed by this point, while the old
				// folder remains.
				throw new DeleteShareFolderException(Properties.BackupRestoreResources.DeleteShareFolderException);
			}

			// Create folder
			Directory.CreateDirectory(fullBackupFolderPath);

			// Create the share.
			ManagementClass managementObjectShare = new ManagementClass(@"Win32_Share");

			// Get the parameters for the method.
			ManagementBaseObject inputParams = managementObjectShare.GetMethodParameters("Create");

			// Fill in the input parameters
			inputParams["Description"] = "Corporate backup file share description.";
			// Share name and path go to WMI unchanged; WMI reports problems with them through
			// ReturnValue, which is mapped at the end of this method.
			inputParams["Name"] = shareName;
			inputParams["Path"] = fullBackupFolderPath;
			inputParams["Type"] = 0;              // Disk drive
			inputParams["MaximumAllowed"] = null; // Unlimited, number of concurrent users.
			inputParams["Password"] = null;       // No access control using SecurityDescriptor instead.

			// Add access rule for all given users.
			var managementObjects = new List<ManagementObject>();

			// Builds one Win32_Ace per SID, each holding a Win32_Trustee that carries the SID in
			// binary form; with an empty array the DACL list stays empty.
			foreach (SecurityIdentifier securityIdentifier in userSecurityIdentifiers)
			{
				// There is no access to the user object.
				// Let us the SecurityIdentifier class do the job to convert the SID to its byte form.
				Byte[] userSidBuffer = new Byte[securityIdentifier.BinaryLength];
				// GetBinaryForm fills the whole buffer, which BinaryLength sized exactly, starting
				// at offset 0; Win32_Trustee takes the SID as this byte array.
				securityIdentifier.GetBinaryForm(userSidBuffer, 0);

				// These WMI instances are only filled locally and reach WMI as part of the single
				// Create call below.
				ManagementObject trustee = new ManagementClass(new ManagementPath("Win32_Trustee"), null);
				trustee["SID"] = userSidBuffer;

				ManagementObject ace = new ManagementClass(new ManagementPath("Win32_Ace"), null);

				ace["AccessMask"] = 2032127;

				// The object-inherit and container-inherit flags mark the entry as inheritable by
				// files and subfolders.
				ace["AceFlags"] = AceFlags.ObjectInheritAce | AceFlags.ContainerInheritAce;
				ace["AceType"] = AceType.AccessAllowed;
				ace["Trustee"] = trustee;
				managementObjects.Add(ace);
			}

			ManagementObject securityDescriptor = new ManagementClass(new ManagementPath("Win32_SecurityDescriptor"), null);
			securityDescriptor["ControlFlags"] = 4;
			// The list of ACEs is turned into the array form that the DACL property takes, and the
			// descriptor is passed as the share's Access parameter.
			securityDescriptor["DACL"] = managementObjects.ToArray();
			inputParams["Access"] = securityDescriptor;

			// Execute the method
			ManagementBaseObject outputParams = managementObjectShare.InvokeMethod("Create", inputParams, null);

			// Check the result
			return GetShareResult((uint)outputParams.Properties["ReturnValue"].Value);
		}

		/// <summary>
		/// Creates a shared Folder that will be used as secured backup folder.
		/// - Delete pre-existing shares and folders.
		/// - Create the folder
		/// - Define network access for: The SQL Server and all local Administrators
		/// - Share the folder locally as <paramref name="shareName"/>
		/// - Setup folder permissions
		/// <para>Note: this method currently only supports SQL server accounts defined on the same system as the backup is taken/stored. In addition to this it only supports the account 'NT SERVICE\MSSQL$SQLEXPRESS', some additional time will be required to support other service accounts.</para>
		/// </summary>
		/// <param name="fullBackupFolderPath">Full path to the backup folder. For example: e:\MyBackupFolder</param>
		/// <param name="shareName">Name of the share. This is the publicly visible name that other users will see.</param>
		/// <param name="corporateSqlData">SQL Server related corporate Data</param>
		/// <exception cref="BackupRestore.CreateShareException">will be thrown if the shareaname could not be created or already exists
		/// and/or the folder could not be created.</exception>
		/// <exception cref="BackupRestore.DeleteShareException"> will be thrown if an existing shared name could not be removed or already exists.</exception>
		/// <exception cref="BackupRestore.DeleteShareFolderException"> will be thrown if the backup folder could not be deleted.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="corporateSqlData"/> is <c>null</c>.</exception>
		public static void CreateSharedFolderSqlServerAccount(string fullBackupFolderPath, string shareName, CorporateSqlData corporateSqlData)
		{
			if (corporateSqlData == null)
			{
				throw new ArgumentNullException("corporateSqlData");
			}

			// SqlServiceAccount supplies both the account name and the machine SQL Server runs on;
			// both feed the SID lookup and the local-versus-remote decision below.
			SqlServerInfo sqlServerInfo = corporateSqlData.SqlServiceAccount();
			// GetSid returns null instead of throwing when the account cannot be resolved.
			SecurityIdentifier sqlServerAccountSid = GetSid(sqlServerInfo.SqlAccountName, sqlServerInfo.MachineName);

			if (sqlServerAccountSid == null)
			{
				// An unresolvable account is treated as Network Service, so on a remote machine it
				// takes the machine-account path below.
				sqlServerAccountSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
			}

			// And install
			if (String.Compare(sqlServerInfo.MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) != 0)
			{
				// Remote folder share
				if (sqlServerAccountSid.Equals(_localSystemSid) || sqlServerAccountSid.Equals(_localServiceSid))
				{
					// Local System and Local Service are rejected before any share or folder work;
					// Network Service is translated to the machine account, and any other account
					// is used as resolved.
					throw new SqlServerUseLocalUserAccountException(Properties.BackupRestoreResources.SqlServerUseLocalUserAccountException);
				}
				if (sqlServerAccountSid.Equals(_networkServiceSid))
				{
					// For SQL Server on host SQLHOST the lookup is for "SQLHOST$"; because that
					// name has no separator, ParseIdentityName gives no domain and the bare name
					// is translated.
					sqlServerAccountSid = GetSid(sqlServerInfo.MachineName + "$", sqlServerInfo.MachineName); // Network Service -> Special account used: DOMAIN\MachineName$
					if (sqlServerAccountSid == null)
					{
						// Failing to resolve the machine account stops the setup before the share
						// or folder is touched.
						throw new SqlServerUseLocalUserAccountException(Properties.BackupRestoreResources.SqlServerUseLocalUserAccountException);
					}
				}

				// Only the SQL Server account is given an entry in the share's DACL, and this call
				// also wipes and recreates the folder.
				var createResult = CreateSharedFolder(fullBackupFolderPath, shareName, new[] { sqlServerAccountSid });

				// Each known failure code maps to its own CreateShareException subclass, so
				// callers can catch the base class or a single case; any other code, including
				// UnknownFailure, becomes CreateShareUnknownErrorException.
				switch (createResult)
				{
					case ShareResult.Success:
						// Success falls through to the folder rights step below.
						break;

					case ShareResult.AccessDenied:
						throw new CreateShareAccessDeniedException(Properties.BackupRestoreResources.CreateShareExceptionAccessDenied);

					case ShareResult.InvalidName:
						throw new CreateShareInvalidNameException(Properties.BackupRestoreResources.CreateShareExceptionInvalidName);

					case ShareResult.DuplicateShare:
						throw new CreateShareDuplicateShareException(Properties.BackupRestoreResources.CreateShareExceptionDuplicateShare);

					case ShareResult.UnknownDeviceOrDirectory:
						throw new CreateShareUnknownDirectoryException(Properties.BackupRestoreResources.CreateShareExceptionUnknownDirectory);

					default:
						throw new CreateShareUnknownErrorException(Properties.BackupRestoreResources.CreateShareExceptionUnknown);
				}
			}

			// Give everyone modify access on the folder, so that it can be accessed by the SQL Server.
			SecurityIdentifier sqlServerClusterAccountSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
			// Runs for local and remote SQL Server alike; for a local one no share is created and
			// this is the only step, and AddDirectorySecurity creates the folder if it is missing.
			AddDirectorySecurity(fullBackupFolderPath, sqlServerClusterAccountSid, FileSystemRights.Modify, AccessControlType.Allow);
		}

		/// <summary>
		/// Gets the SID from a username.
		/// </summary>
		/// <param name="userAccount">The user account.</param>
		/// <param name="userMachineName">Name of the user machine.</param>
		/// <returns>SID string corresponding to the <paramref name="userAccount"/></returns>
		private static SecurityIdentifier GetSid(string userAccount, string userMachineName)
		{
			// Any exception other than OutOfMemoryException ends in a null result, which callers
			// treat as an account that cannot be resolved.
			try
			{
				string domain, accountName;

				ParseIdentityName(userAccount, out domain, out accountName);
				NTAccount ntAccount;
				// An empty domain, or one equal to the machine name, leads to a lookup of the bare
				// account: "SQLHOST\svc" on machine SQLHOST becomes "svc". Any other domain is
				// kept as "domain\account".
				if (String.IsNullOrEmpty(domain) || String.Compare(userMachineName, domain, StringComparison.OrdinalIgnoreCase) == 0)
				{
					ntAccount = new NTAccount(accountName);
				}
				else
				{
					ntAccount = new NTAccount(String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", domain, accountName));
				}

				// Translate throws IdentityNotMappedException for an unknown name, and the catch
				// below turns that into null.
				return (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
			}
			catch(OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Helper method used for extracting domain name and account name.
		/// </summary>
		/// <param name="name">The account name (including machine name).</param>
		/// <param name="domain">The account machine name.</param>
		/// <param name="accountName">The account user name.</param>
		private static void ParseIdentityName(string name, out string domain, out string accountName)
		{
			// Both outputs start null, so the no-separator case returns a null domain.
			domain = null;
			accountName = null;

			// The first backslash or forward slash splits the parts; a null name throws
			// NullReferenceException here.
			int index = name.IndexOfAny(new[] { '\\', '/' });
			if (index < 0)
			{
				accountName = name;
				return;
			}

			// " CORP \svc" gives domain "CORP" (trimmed) and accountName "svc"; the account part
			// is not trimmed and keeps any further separators.
			domain = name.Substring(0, index).Trim();
			accountName = name.Substring(index + 1);
		}

		/// <summary>
		/// Adds the directory security rules to a given directory.
		/// </summary>
		/// <param name="directoryName">Name of the directory.</param>
		/// <param name="account">The account. Usually for NT accounts the string is one of the following formats: "domain\account"</param>
		/// <param name="rights">The rights.</param>
		/// <param name="controlType">The control type.</param>
		public static void AddDirectorySecurity(string directoryName, string account, FileSystemRights rights, AccessControlType controlType)
		{
			// NT account ID
			SecurityIdentifier userSid = (SecurityIdentifier)new NTAccount(account).Translate(typeof(SecurityIdentifier));

			// Translate above has already thrown for an unknown name, unlike GetSid, which returns
			// null; the resolved SID then goes through the same path as callers that pass an
			// identity.
			AddDirectorySecurity(directoryName, userSid, rights, controlType);
		}

		/// <summary>
		/// Adds the directory security rules to a given directory.
		/// </summary>
		/// <param name="directoryName">Name of the directory.</param>
		/// <param name="account">The account. Usually for NT accounts the string is one of the following formats: "domain\account"</param>
		/// <param name="rights">The rights.</param>
		/// <param name="controlType">The control type.</param>
		public static void AddDirectorySecurity(string directoryName, IdentityReference account, FileSystemRights rights, AccessControlType controlType)
		{
			// Create the directory, if it does not exist
			if (Directory.Exists(directoryName) == false)
			{
				// A missing directory is created first, so callers may pass a path that does not
				// exist yet.
				Directory.CreateDirectory(directoryName);
			}

			// The rule passed below carries ContainerInherit and ObjectInherit with no propagation
			// limit, so it covers subfolders and files.
			DirectoryInfo dirInfo = new DirectoryInfo(directoryName);

			// Replace all access rules with new rules given by the caller.
			Computer.ReplaceAllDescendantPermissions(dirInfo, new FileSystemAccessRule(account, rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));
		}

		/// <summary>
		/// Delete (stop) the shared contents.
		/// </summary>
		/// <param name="shareName">Name of the share. This is the publicly visible name that other users will see.</param>
		/// <exception cref="BackupRestore.DeleteShareException"> will be thrown if the shared name could not be removed.</exception>
		public static void RemoveShare(string shareName)
		{
			// Lists every share through WMI and deletes the first disk share whose name equals
			// shareName (ordinal, case-sensitive); finding no match is not an error.
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from win32_share");
			ManagementObjectCollection objCol = searcher.Get();

			ManagementObject[] array = new ManagementObject[objCol.Count];
			objCol.CopyTo(array, 0);

			foreach (ManagementObject obj in array)
			{
				// Type is compared as text; "0" is the disk drive type that CreateSharedFolder
				// also uses.
				string type = obj["Type"].ToString();

				// Disk drive
				if (type == "0")
				{
					string name = obj["Name"].ToString();
					if (shareName == name)
					{
						// Delete the above found share.
						ManagementBaseObject outputParams = obj.InvokeMethod("delete", null, null);
						// ReturnValue goes through the same mapping as share creation;
						// AccessDenied gets its own exception type, and every other non-success
						// code gets the general DeleteShareException.
						ShareResult shareResult = GetShareResult((uint)outputParams.Properties["ReturnValue"].Value);
						if (shareResult != ShareResult.Success)
						{
							if (shareResult == ShareResult.AccessDenied)
							{
								throw new DeleteShareAccessDeniedException(Properties.BackupRestoreResources.DeleteShareAccessDeniedException);
							}
							throw new DeleteShareException(Properties.BackupRestoreResources.DeleteShareException);
						}
						// Only the first matching share is deleted.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Deletes a path with all the files and folders that exist in it. If the path contains active files and/or they are locked, then this method will timeout after 200 ms.
		/// </summary>
		/// <param name="fullFolderPath">Full path of the folder to delete.</param>
		/// <returns><b>false</b> if the directory was <b>not</b> fully deleted (maybe because some files were locked for deletion).
		/// Otherwise it returns <b>true</b></returns>
		public static bool DeleteFolder(string fullFolderPath)
		{
			// A missing folder counts as deleted and returns true.
			if (Directory.Exists(fullFolderPath))
			{
				// The recursive delete throws, rather than returning false, for errors such as a
				// locked or read-only file; the false result covers only a folder that is still
				// visible afterwards.
				Directory.Delete(fullFolderPath, true);
				int i = 0;

				// Wait a total of 200 ms, before exiting the loop
				while (Directory.Exists(fullFolderPath) && i < 20)
				{
					// Polls up to 20 times at 10 ms each: if the folder is gone after the third
					// wait, i is 3 and the method returns true.
					i++;
					Thread.Sleep(10);
				}

				// Did we timeout?
				if (i == 20)
				{
					// i reaches 20 only after all 20 waits have run.
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Deletes files and any sub-directories in the given path
		/// </summary>
		/// <param name="folderName">Name of the folder.</param>
		public static void DeleteFiles(string folderName)
		{
			// A missing folder is a no-op; the folder itself is kept and only its contents are
			// removed.
			if (Directory.Exists(folderName) == false)
			{
				return;
			}

			// Delete full directory tree
			foreach(string folder in Directory.EnumerateDirectories(folderName))
			{
				// Subfolders are deleted recursively first, then top-level files; any entry that
				// cannot be deleted throws and leaves the rest in place.
				Directory.Delete(folder, true);
			}

			// Delete files in root of the path
			foreach(string file in Directory.EnumerateFiles(folderName))
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// Determines whether the specified folder path is on local file system (IE not mapped, not a UNC-path).
		/// </summary>
		/// <param name="folderPath">The folder path.</param>
		/// <returns><c>true</c> if specified folder path is on local file system otherwise, <c>false</c>.</returns>
		public static bool IsLocalFolder(String folderPath)
		{
			// Only the path's root is compared with each drive name, so root "E:\" matches drive
			// "E:\". A UNC root such as "\\server\share" matches no drive and gives false, and a
			// matched drive that is not Fixed, such as a removable or mapped network drive, also
			// gives false.
			var backupFolderPath = new DirectoryInfo(folderPath);
			var localDrives = DriveInfo.GetDrives();
			foreach (var localDrive in localDrives)
			{
				if (backupFolderPath.Root.FullName.Equals(localDrive.Name, StringComparison.OrdinalIgnoreCase))
				{
					return localDrive.DriveType == DriveType.Fixed;
				}
			}
			return false;
		}

		/// <summary>
		/// Return the available free space for the specified volume/drive, or -1 if error.
		/// </summary>
		/// <param name="folderPath">The folder path.</param>
		/// <returns>Available free space in bytes</returns>
		public static long AvailableFreeSpace(String folderPath)
		{
			// Uses the same root-to-drive match as IsLocalFolder but without the drive-type check.
			// A path that matches no drive returns -1, and so do access, I/O and security errors,
			// such as reading space on a drive that is not ready.
			try
			{
				var backupFolderPath = new DirectoryInfo(folderPath);
				var localDrives = DriveInfo.GetDrives();
				foreach (var localDrive in localDrives)
				{
					if (backupFolderPath.Root.FullName.Equals(localDrive.Name, StringComparison.OrdinalIgnoreCase))
						return localDrive.AvailableFreeSpace;
				}
			}
			catch (UnauthorizedAccessException)
			{
			}
			catch (System.IO.IOException)
			{
			}
			catch (System.Security.SecurityException)
			{
			}
			return -1;
		}
	}
}
