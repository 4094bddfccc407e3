/*
 * Prepares a backup folder on this machine so a SQL Server service account can reach it, and
 * supplies the share, folder and drive helpers around that. CreateSharedFolderSqlServerAccount
 * resolves the SQL account to a SID through GetSid and ParseIdentityName. Only when SQL Server
 * runs on another machine does it call CreateSharedFolder, which removes any share of the same
 * name with RemoveShare, deletes and recreates the folder with DeleteFolder, and then creates the
 * share through WMI. Numeric WMI return codes are mapped to ShareResult by GetShareResult and then
 * to the specific create or delete share exceptions. Both the local and the remote path end by
 * replacing the folder's permissions through AddDirectorySecurity, and the three static service
 * SIDs are shared read-only state used to classify the account.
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
using VideoOS.Vms.BackupRestore.Properties;
using DirectorySecurity = VideoOS.Utilities.Security.Computer;

namespace VideoOS.Vms.BackupRestore
{
	/// <summary>
	/// This class contains all directory utilities
	/// </summary>
	public static class DirectoryUtilities
	{
		/// <summary>
		/// Translate a <see cref="ShareResult"/>.
		/// </summary>
		/// <param name="shareResult">The share result to translate.</param>
		/// <returns>The <see cref="ShareResult"/>.</returns>
		public static ShareResult GetShareResult(string shareResult)
		{
			// Only an exact member name in any letter case is accepted. The name check keeps
			// Enum.Parse from also accepting numeric text, so "5", an empty string or null all
			// give UnknownFailure.
			var names = Enum.GetNames(typeof(ShareResult));
			if (names.Contains(shareResult, StringComparer.OrdinalIgnoreCase))
			{
				return (ShareResult)Enum.Parse(typeof(ShareResult), shareResult, true);
			}
			return ShareResult.UnknownFailure;
		}

		/// <summary>
		/// Translate a <see cref="ShareResult"/>.
		/// </summary>
		/// <param name="shareResult">The share result to translate.</param>
		/// <returns>The <see cref="ShareResult"/>.</returns>
		public static ShareResult GetShareResult(uint shareResult)
		{
			// The value is turned into a member name and parsed back, so only values that are
			// defined members come out. Any return code with no matching member maps to
			// UnknownFailure.
			var name = Enum.GetName(typeof(ShareResult), shareResult);
			if (name != null)
			{
				return (ShareResult)Enum.Parse(typeof(ShareResult), name, true);
			}
			return ShareResult.UnknownFailure;
		}

		/// <summary>
		/// Creates a shared folder using WMI method Create.
		/// Throws exceptions if CreateShare failed.
		/// </summary>
		/// <param name="fullBackupFolderPath">Full local path to backup folder</param>
		/// <param name="shareName">Share name</param>
		/// <param name="userSecurityIdentifiers">List of User SecurityIdentifiers, which will get Full Control access.</param>
		private static ShareResult CreateSharedFolder(string fullBackupFolderPath, string shareName, SecurityIdentifier[] userSecurityIdentifiers)
		{
			// Order matters here. Any share with this name is removed first, which may throw a
			// delete share exception. Then the old folder is deleted, so the share always starts
			// on a new, empty folder. If the folder still exists after DeleteFolder's wait, the
			// method stops with DeleteShareFolderException.
			RemoveShare(shareName);
			if (Directory.Exists(fullBackupFolderPath) && !DeleteFolder(fullBackupFolderPath))
			{
				throw new DeleteShareFolderException(BackupRestoreResources.DeleteShareFolderException);
			}

			// Create the folder
			Directory.CreateDirectory(fullBackupFolderPath);
			// Win32_Share.Create is invoked as a WMI class method, and its in-parameters are
			// filled in below.
			ManagementClass mc = new ManagementClass(@"Win32_Share");

			// Retrieve a ManagementBaseObject for the Create method's [in] parameters
			ManagementBaseObject methodParameters = mc.GetMethodParameters("Create");

			// Provide values for the [in] parameters, for example:
			methodParameters["Description"] = "Corporate backup file share description.";
			methodParameters["Name"] = shareName;
			methodParameters["Path"] = fullBackupFolderPath;
			// Type 0 is the same share type that RemoveShare matches when it looks for shares to
			// delete.
			methodParameters["Type"] = 0;
			methodParameters["MaximumAllowed"] = null; // This value is for old versions of Windows client
			methodParameters["Password"] = null; // This value is for old versions of Windows client

			// One ACE is built per SID, each granting the mask below and inherited by files and
			// subfolders. With an empty SID array the DACL is set with no entries.
			List<ManagementObject> ACEClasses = new List<ManagementObject>();
			foreach (SecurityIdentifier userSecurityIdentifier in userSecurityIdentifiers)
			{
				// Win32_Trustee takes the SID in binary form, so it is copied into a byte array of
				// exactly BinaryLength bytes.
				byte[] sidArray = new byte[userSecurityIdentifier.BinaryLength];
				userSecurityIdentifier.GetBinaryForm(sidArray, 0);

				// Create the Win32_Trustee class
				ManagementObject dtct = new ManagementClass(new ManagementPath("Win32_Trustee"), null);
				dtct["SID"] = sidArray;

				// Create an instance of the Win32_Ace class
				ManagementObject mo1 = new ManagementClass(new ManagementPath("Win32_Ace"), null);
				mo1["AccessMask"] = 0x1F01FF; // Full access
				mo1["AceFlags"] = AceFlags.ObjectInheritAce | AceFlags.ContainerInheritAce;
				mo1["AceType"] = AceType.AccessAllowed;
				mo1["Trustee"] = dtct;

				// Adds an Ace Class to the list of ACE classes
				ACEClasses.Add(mo1);
			}

			// Create an instance of the Win32_SecurityDescriptor class
			ManagementObject sd = new ManagementClass(new ManagementPath("Win32_SecurityDescriptor"), null);
			sd["ControlFlags"] = 4; // SE_DACL_PRESENT
			sd["DACL"] = ACEClasses.ToArray();
			methodParameters["Access"] = sd;

			// The WMI ReturnValue is read as uint and mapped to ShareResult. A non-Success result
			// is returned, not thrown, and the caller turns it into an exception. Failures of
			// InvokeMethod itself are not caught.
			var result = GetShareResult((uint)mc.InvokeMethod("Create", methodParameters, null).Properties["ReturnValue"].Value);
			return result;
		}

		/// <summary>
		/// Create a shared backup folder and add security information for the to the SQL service account.
		/// </summary>
		/// <param name="fullBackupFolderPath">Full local path to backup folder</param>
		/// <param name="shareName">Share name</param>
		/// <param name="corporateSqlData">The corporate SQL data item.</param>
		public static void CreateSharedFolderSqlServerAccount(string fullBackupFolderPath, string shareName, CorporateSqlData corporateSqlData)
		{
			if (corporateSqlData == null)
			{
				throw new ArgumentNullException("corporateSqlData");
			}

			// The SQL service account name and its machine name come from CorporateSqlData. An
			// account that cannot be resolved to a SID is treated as Network Service.
			SqlServerInfo sqlServerInfo = corporateSqlData.SqlServiceAccount();

			// Access for the SQL Server user
			SecurityIdentifier sqlServerUserSecurityIdentifier = GetSid(sqlServerInfo.SqlAccountName, sqlServerInfo.MachineName);
			if (sqlServerUserSecurityIdentifier == null)
			{
				sqlServerUserSecurityIdentifier = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
			}

			// A share is created only when the SQL Server machine differs from this one, comparing
			// names without regard to case. For a local SQL Server, the method goes straight to
			// setting permissions on the folder.
			if (String.Compare(sqlServerInfo.MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) != 0)
			{
				// This is a case of a remote Sql Server
				if (sqlServerUserSecurityIdentifier.Equals(_localSystemSid) ||
					sqlServerUserSecurityIdentifier.Equals(_localServiceSid))
				{
					throw new SqlServerUseLocalUserAccountException(BackupRestoreResources.SqlServerUseLocalUserAccountException);
				}

				// Otherwise we used a domain user for which we need to translate
				if (sqlServerUserSecurityIdentifier.Equals(_networkServiceSid))
				{
					// Ok its the Network Service - we need to use the Sql Server machine account name
					sqlServerUserSecurityIdentifier = GetSid(sqlServerInfo.MachineName + "$", sqlServerInfo.MachineName);
					// For Network Service, the remote machine account is used instead. For
					// example, machine SQL01 gives the name "SQL01$", which has no slash and so is
					// looked up without a domain. If it cannot be resolved, the local-account
					// exception is thrown.
					if (sqlServerUserSecurityIdentifier == null)
					{
						throw new SqlServerUseLocalUserAccountException(BackupRestoreResources.SqlServerUseLocalUserAccountException);
					}
				}

				// Share selected backup folder with Sql Server user
				switch (CreateSharedFolder(fullBackupFolderPath, shareName, new[] { sqlServerUserSecurityIdentifier }))
				{
					// Each failing ShareResult becomes its own CreateShareException subtype, so
					// callers can catch either the base type or one case. Any other result,
					// including UnknownFailure, gives CreateShareUnknownErrorException.
					case ShareResult.Success:
						break;
					case ShareResult.AccessDenied:
						throw new CreateShareAccessDeniedException(BackupRestoreResources.CreateShareExceptionAccessDenied);
					case ShareResult.InvalidName:
						throw new CreateShareInvalidNameException(BackupRestoreResources.CreateShareExceptionInvalidName);
					case ShareResult.DuplicateShare:
						throw new CreateShareDuplicateShareException(BackupRestoreResources.CreateShareExceptionDuplicateShare);
					case ShareResult.UnknownDeviceOrDirectory:
						throw new CreateShareUnknownDirectoryException(BackupRestoreResources.CreateShareExceptionUnknownDirectory);
					default:
						throw new CreateShareUnknownErrorException(BackupRestoreResources.CreateShareExceptionUnknown);
				}
			}

			// Share the folder with everyone
			SecurityIdentifier securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
			// Everyone, the world SID, gets Modify rights in both the local and the remote case.
			// This step runs after the share is created and replaces the folder's existing
			// permissions.
			AddDirectorySecurity(fullBackupFolderPath, securityIdentifier, FileSystemRights.Modify, AccessControlType.Allow);
		}

		/// <summary>
		/// Returns a security identifier of the specified account.
		/// Returns null if not a valid account.
		/// </summary>
		private static SecurityIdentifier GetSid(string userAccount, string userMachineName)
		{
			try
			{
				string domain, accountName;
				ParseIdentityName(userAccount, out domain, out accountName);
				NTAccount account;
				// A domain equal to the SQL Server machine name counts as a local account. For
				// example, "SQL01\svc" with machine SQL01 is looked up as "svc", while "CORP\svc"
				// is looked up as "CORP\svc".
				if (String.IsNullOrEmpty(domain) || String.Compare(userMachineName, domain, StringComparison.OrdinalIgnoreCase) == 0)
				{
					// This is a local account and no domain name is to be used. That is just the account name.
					account = new NTAccount(accountName);
				}
				else
				{
					account = new NTAccount(string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", domain, accountName));
				}
				// Translate throws when the account cannot be mapped. That failure, and any other
				// including a null account name, ends in the catch below that returns null, while
				// out of memory is rethrown.
				return (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Parse the name into domain and account parts.
		/// Takes the first part as the domain and the last part as the account name.
		/// </summary>
		/// <param name="name">
		/// Name to parse.
		/// </param>
		/// <param name="domain">
		/// Domain name found in name (null if none).
		/// </param>
		/// <param name="accountName">
		/// Account name (may be name if name contained no domain).
		/// </param>
		private static void ParseIdentityName(string name, out string domain, out string accountName)
		{
			domain = null;
			accountName = null;
			// The name is split at the first slash of either kind. " CORP /svc" gives domain
			// "CORP", trimmed, and account "svc". "a\b\c" gives domain "a" and account "b\c". The
			// account part is not trimmed.
			int slashIndex = name.IndexOfAny(new char[] { '\\', '/' });
			if (slashIndex < 0)
			{
				// No slash in name, meaning no domain name is specified.
				accountName = name;
				return;
			}

			domain = name.Substring(0, slashIndex).Trim();
			accountName = name.Substring(slashIndex + 1);
		}

		/// <summary>
		/// Add directory security information to a folder for a given account.
		/// </summary>
		/// <param name="directoryName">The full folder directory path.</param>
		/// <param name="account">The account.</param>
		/// <param name="rights">The security rights.</param>
		/// <param name="controlType">The access control type (Allow/Deny).</param>
		public static void AddDirectorySecurity(string directoryName, string account, FileSystemRights rights, AccessControlType controlType)
		{
			// The name must resolve to an account. Translate throws for an unknown name instead of
			// returning null as GetSid does.
			SecurityIdentifier sid = (SecurityIdentifier)new NTAccount(account).Translate(typeof(SecurityIdentifier));
			AddDirectorySecurity(directoryName, sid, rights, controlType);
		}

		/// <summary>
		/// Add directory security information to a folder for a given security identifier.
		/// </summary>
		/// <param name="directoryName">The full folder directory path.</param>
		/// <param name="account">The account.</param>
		/// <param name="rights">The security rights.</param>
		/// <param name="controlType">The access control type (Allow/Deny).</param>
		public static void AddDirectorySecurity(string directoryName, IdentityReference account, FileSystemRights rights, AccessControlType controlType)
		{
			// Create a new DirectoryInfo object.
			if (!Directory.Exists(directoryName))
			{
				// The folder is created when missing, so permissions can be set on a path that
				// does not exist yet. The rule below uses container and object inheritance with no
				// propagation limits, so it applies to the folder, its subfolders and its files.
				Directory.CreateDirectory(directoryName);
			}

			// Remove any existing permissions and add the new one
			DirectorySecurity.ReplaceAllDescendantPermissions(new DirectoryInfo(directoryName),
				new FileSystemAccessRule(account, rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
					PropagationFlags.None, controlType));
		}

		/// <summary>
		/// Removes an existing share
		/// </summary>
		/// <param name="shareName">Name of share to remove</param>
		public static void RemoveShare(string shareName)
		{
			// only list actual shared folders
			ManagementObjectSearcher ms = new ManagementObjectSearcher("select * from win32_share");

			// The query returns every share on the machine. The results are copied into an array
			// and filtered in the loop.
			ManagementObjectCollection collection = ms.Get();
			ManagementObject[] mos = new ManagementObject[collection.Count];
			collection.CopyTo(mos, 0);

			foreach (ManagementObject mo in mos)
			{
				// Only shares of type 0 are compared, and the name match is exact and
				// case-sensitive. The first match is deleted and the method returns. When no share
				// matches, nothing happens.
				if (mo["Type"].ToString() == "0") // this means "disk drive" = actually shared folder name
				{
					string name = mo["Name"].ToString();
					if (shareName == name)
					{
						// The WMI return code is mapped as in CreateSharedFolder. AccessDenied
						// gets its own exception, and every other failure gives
						// DeleteShareException.
						ShareResult ret = GetShareResult((uint)mo.InvokeMethod("delete", null, null).Properties["ReturnValue"].Value);
						if (ret != ShareResult.Success)
						{
							if (ret == ShareResult.AccessDenied)
							{
								throw new DeleteShareAccessDeniedException(BackupRestoreResources.DeleteShareAccessDeniedException);
							}
							else
							{
								throw new DeleteShareException(BackupRestoreResources.DeleteShareException);
							}
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// Deletes a folder and its contents.
		/// </summary>
		/// <param name="fullFolderPath">The full path to the folder to delete.</param>
		/// <returns>True if successful</returns>
		public static bool DeleteFolder(string fullFolderPath)
		{
			if (Directory.Exists(fullFolderPath))
			{
				// The recursive delete removes all contents. The loop then checks every 10 ms, up
				// to 20 checks or about 200 ms, for the folder to disappear. A folder that was
				// already missing counts as success, and exceptions from Directory.Delete are not
				// caught.
				Directory.Delete(fullFolderPath, true);

				int time = 0;
				while (Directory.Exists(fullFolderPath) && time < 20)
				{
					++time;
					Thread.Sleep(10);
				}

				if (time == 20) // Maximum 200ms
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Deletes folders and files. Makes the folders empty.
		/// </summary>
		/// <param name="folderName">Folder to empty</param>
		public static void DeleteFiles(string folderName)
		{
			if (!Directory.Exists(folderName))
			{
				return;
			}

			// Subfolders are deleted recursively first, then the top-level files. folderName
			// itself stays in place, empty, and a missing folder is a no-op.
			foreach (string folder in Directory.EnumerateDirectories(folderName))
			{
				Directory.Delete(folder, true);
			}
			foreach (string file in Directory.EnumerateFiles(folderName))
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// Method for checking if backup folder is local to this machine or not.
		/// </summary>
		/// <param name="folderPath">The full folder path</param>
		/// <returns>True if folder is local to machine, otherwise false.</returns>
		public static bool IsLocalFolder(string folderPath)
		{
			// Only the path's root is compared with drive names. For example, "d:\backup" has root
			// "d:\", which matches drive "D:\" without regard to case and is local only if that
			// drive is Fixed. A UNC path such as "\\server\share\x" matches no drive and gives
			// false.
			DirectoryInfo folder = new DirectoryInfo(folderPath);
			foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
			{
				if (folder.Root.FullName.Equals(driveInfo.Name, StringComparison.OrdinalIgnoreCase))
				{
					return driveInfo.DriveType == DriveType.Fixed;
				}
			}

			return false;
		}

		/// <summary>
		/// Retrieves the free space available in bytes for the specified folder path.
		/// </summary>
		/// <param name="folderPath">The full folder path to check.</param>
		/// <returns>
		/// The number of bytes of available free space if successful; otherwise, -1.
		/// </returns>
		public static long AvailableFreeSpace(string folderPath)
		{
			try
			{
				// As in IsLocalFolder, the path's root is matched to a drive name and that drive's
				// free space is returned. A root matching no drive, or an access, I/O or security
				// failure, gives -1. Other exceptions, such as those for an invalid path, are not
				// caught.
				DirectoryInfo folder = new DirectoryInfo(folderPath);
				foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
				{
					if (folder.Root.FullName.Equals(driveInfo.Name))
					{
						return driveInfo.AvailableFreeSpace;
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				// I do nothing
			}
			catch (IOException)
			{
				// I do nothing
			}
			catch (System.Security.SecurityException)
			{
				// I do nothing
			}

			return -1;
		}

		// Service Identities
		// ReSharper disable InconsistentNaming
		private static readonly SecurityIdentifier _networkServiceSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
		/// <summary>
		/// These well-known service SIDs are compared against the SQL account's SID. LocalSystem
		/// and LocalService are rejected for a remote SQL Server, and Network Service is replaced
		/// by the machine account.
		/// </summary>
		private static readonly SecurityIdentifier _localServiceSid = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);
		private static readonly SecurityIdentifier _localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
		// ReSharper restore InconsistentNaming
	}
}
