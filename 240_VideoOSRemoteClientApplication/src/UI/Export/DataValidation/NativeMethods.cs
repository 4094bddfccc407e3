using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.RemoteClient.Application.UI.Export.DataValidation
{
    /// <summary>
    /// Shell32 P/Invoke declarations used to look up the common startup folder.
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        ///     A CSIDL is associated with every special folder. CSIDLs are used in <see cref="ShellObj.SHGetFolderPath" /> to identify
        ///     these folders.
        /// </summary>
        public enum CSIDL
        {
            /// <summary>
            ///     Combine with a CSIDL value to force the folder to be created if it does not exist.
            /// </summary>
            CSIDL_FLAG_CREATE = 0x8000,

            /// <summary>
            ///     Version 5.0. The file system directory that is used to store administrative tools for an individual user.
            /// </summary>
            CSIDL_ADMINTOOLS = 0x30,

            /// <summary>
            ///     The file system directory that corresponds to the user's nonlocalized Startup program group.
            /// </summary>
            CSIDL_ALTSTARTUP = 0x1D,

            /// <summary>
            ///     The file system directory that serves as a common repository for application-specific data. A typical path is
            ///     C:\Users\{username}\AppData\Roaming.
            ///     This CSIDL is supported by the redistributable Shfolder.dll for systems that do not have the Microsoft  Internet
            ///     Explorer 4.0 integrated Shell
            ///     installed.
            /// </summary>
            CSIDL_APPDATA = 0x1a,

            /// <summary>
            ///     The virtual folder that contains the objects in the user's Recycle Bin.
            /// </summary>
            CSIDL_BITBUCKET = 0x0a,

            /// <summary>
            ///     Version 6.0. The file system directory that serves as a staging area for files waiting to be written to CD. A
            ///     typical path is C:\Users\{username}\AppData\Local\Microsoft\Windows\Burn\Burn.
            /// </summary>
            CSIDL_CDBURNAREA = 0x3b,

            /// <summary>
            ///     Version 5.0.
            ///     The file system directory that contains administrative tools for all users of the computer.
            /// </summary>
            CSIDL_COMMON_ADMINTOOLS = 0x2f,

            /// <summary>
            ///     The file system directory that corresponds to the nonlocalized Startup program group for all users.
            ///     Valid only for Microsoft Windows NT systems.
            /// </summary>
            CSIDL_COMMON_ALTSTARTUP = 0x1e,

            /// <summary>
            ///     Version 5.0. The file system directory that contains application data for all users. A typical path is
            ///     C:\ProgramData.
            /// </summary>
            CSIDL_COMMON_APPDATA = 0x23,

            /// <summary>
            ///     The file system directory that contains files and folders that appear on the desktop for all users. A typical path
            ///     is C:\Users\Public\Desktop.
            ///     Valid only for Windows NT systems.
            /// </summary>
            CSIDL_COMMON_DESKTOPDIRECTORY = 25,

            /// <summary>
            ///     The file system directory that contains documents that are common to all users. A typical paths is
            ///     C:\Users\Public\Documents.
            ///     Valid for Windows NT systems and Microsoft Windows 95 and Windows 98 systems with Shfolder.dll installed.
            /// </summary>
            CSIDL_COMMON_DOCUMENTS = 0x2e,

            /// <summary>
            ///     The file system directory that serves as a repository for the favorite items common to all users. Valid only for
            ///     Windows NT systems.
            /// </summary>
            CSIDL_COMMON_FAVORITES = 0x1f,

            /// <summary>
            ///     Version 6.0. The file system directory that serves as a repository for music files common to all users. A typical
            ///     path is C:\Users\Public\Music.
            /// </summary>
            CSIDL_COMMON_MUSIC = 53,

            /// <summary>
            ///     Version 6.0. The file system directory that serves as a repository for image files common to all users. A typical
            ///     path is C:\Users\Public\Pictures.
            /// </summary>
            CSIDL_COMMON_PICTURES = 54,

            /// <summary>
            ///     The file system directory that contains the directories for the common program groups that appear on the Start
            ///     menu for all users. A typical path is C:\ProgramData\Microsoft\Windows\Start Menu\Programs. Valid only for
            ///     Windows NT systems.
            /// </summary>
            CSIDL_COMMON_PROGRAMS = 0x17,

            /// <summary>
            ///     The file system directory that contains the programs and folders that appear on the Start menu for all users. A
            ///     typical path is C:\ProgramData\Microsoft\Windows\Start Menu. Valid only for Windows NT systems.
            /// </summary>
            CSIDL_COMMON_STARTMENU = 0x16,

            /// <summary>
            ///     The file system directory that contains the programs that appear in the Startup folder for all users. A typical
            ///     path is
            ///     C:\ProgramData\Microsoft\Windows\Start Menu\Programs\StartUp. Valid only for Windows NT systems.
            /// </summary>
            CSIDL_COMMON_STARTUP = 0x18,

            /// <summary>
            ///     The file system directory that contains the templates that are available to all users. A typical path is
            ///     C:\ProgramData\Microsoft\Windows\Templates.
            ///     Valid only for Windows NT systems.
            /// </summary>
            CSIDL_COMMON_TEMPLATES = 0x2d,

            /// <summary>
            ///     Version 6.0. The file system directory that serves as a repository for video files common to all users. A typical
            ///     path is C:\Users\Public\Videos.
            /// </summary>
            CSIDL_COMMON_VIDEO = 55,

            /// <summary>
            ///     The virtual folder that contains icons for the Control Panel applications.
            /// </summary>
            CSIDL_CONTROLS = 3,

            /// <summary>
            ///     The file system directory that serves as a common repository for Internet cookies. A typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\Cookies.
            /// </summary>
            CSIDL_COOKIES = 33,

            /// <summary>
            ///     The virtual folder that represents the Windows desktop itself, the root of the namespace.
            /// </summary>
            CSIDL_DESKTOP = 0,

            /// <summary>
            ///     The file system directory used to physically store file objects on the desktop. This should not be confused with
            ///     CSIDL_DESKTOP. A typical path is C:\Users\{username}\Desktop.
            /// </summary>
            CSIDL_DESKTOPDIRECTORY = 16,

            /// <summary>
            ///     The virtual folder that represents My Computer, containing everything on the local computer.
            /// </summary>
            CSIDL_DRIVES = 17,

            /// <summary>
            ///     The file system directory that serves as a common repository for the user's favorite items. A typical path is
            ///     C:\Users\{username}\Favorites.
            /// </summary>
            CSIDL_FAVORITES = 6,

            /// <summary>
            ///     A virtual folder containing fonts.
            /// </summary>
            CSIDL_FONTS = 20,

            /// <summary>
            ///     The file system directory that serves as a common repository for Internet history items.
            /// </summary>
            CSIDL_HISTORY = 34,

            /// <summary>
            ///     A virtual folder for Internet Explorer.
            /// </summary>
            CSIDL_INTERNET = 1,

            /// <summary>
            ///     The file system directory that serves as a common repository for temporary Internet files.
            /// </summary>
            CSIDL_INTERNET_CACHE = 0x20,

            /// <summary>
            ///     The file system directory that serves as the data repository for local (nonroaming) applications. A typical path
            ///     is
            ///     C:\Users\{username}\AppData\Local.
            /// </summary>
            CSIDL_LOCAL_APPDATA = 0x1c,

            /// <summary>
            ///     The virtual folder that represents the My Documents desktop item.
            /// </summary>
            CSIDL_MYDOCUMENTS = 12,

            /// <summary>
            ///     Version 6.0. File system directory that serves as a repository for music files belonging to a user.
            /// </summary>
            CSIDL_MYMUSIC = 13,

            /// <summary>
            ///     Version 5.0. File system directory that serves as a repository for image files belonging to a user.
            /// </summary>
            CSIDL_MYPICTURES = 39,

            /// <summary>
            ///     Version 6.0. File system directory that serves as a repository for video files belonging to a user.
            /// </summary>
            CSIDL_MYVIDEO = 14,

            /// <summary>
            ///     The file system directory that contains shortcuts to network locations. A typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\Network Shortcuts.
            /// </summary>
            CSIDL_NETHOOD = 19,

            /// <summary>
            ///     A virtual folder representing Network Neighborhood, the root of the network namespace hierarchy.
            /// </summary>
            CSIDL_NETWORK = 18,

            /// <summary>
            ///     The file system directory used to physically store a user's common repository of documents. A typical path is
            ///     C:\Users\{username}\Documents.
            /// </summary>
            CSIDL_PERSONAL = 5,

            /// <summary>
            ///     The virtual folder containing installed printers.
            /// </summary>
            CSIDL_PRINTERS = 4,

            /// <summary>
            ///     The file system directory that serves as a common repository for print provider objects. A typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\Printer Shortcuts.
            /// </summary>
            CSIDL_PRINTHOOD = 27,

            /// <summary>
            ///     Version 5.0. User's profile folder. A typical path is C:\Users\{username}. Applications should not create files or
            ///     folders
            ///     at this level; they should put their data under the locations referred to by CSIDL_APPDATA or CSIDL_LOCAL_APPDATA.
            /// </summary>
            CSIDL_PROFILE = 40,

            /// <summary>
            ///     Version 6.0. The file system directory containing user profile folders. A typical path is C:\Users.
            /// </summary>
            CSIDL_PROFILES = 62,

            /// <summary>
            ///     The Program Files folder. A typical path is C:\Program Files.
            /// </summary>
            CSIDL_PROGRAM_FILES = 38,

            /// <summary>
            ///     A folder for components that are shared across applications. A typical path is C:\Program Files\Common Files.
            ///     Valid only for Windows NT and Windows 95 systems with Shfolder.dll installed.
            /// </summary>
            CSIDL_PROGRAM_FILES_COMMON = 43,

            /// <summary>
            ///     The file system directory that contains the user's program groups (which are also file system directories). A
            ///     typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\Start Menu\Programs.
            /// </summary>
            CSIDL_PROGRAMS = 2,

            /// <summary>
            ///     The file system directory that contains shortcuts to the user's most recently used documents. A typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\Recent. To create a shortcut in this folder, use
            ///     SHAddToRecentDocs.
            ///     In addition to creating the shortcut, this function updates the shell's list of recent documents and adds the
            ///     shortcut
            ///     to the Documents submenu of the Start menu.
            /// </summary>
            CSIDL_RECENT = 8,

            /// <summary>
            ///     The file system directory that contains Send To menu items. A typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\SendTo.
            /// </summary>
            CSIDL_SENDTO = 9,

            /// <summary>
            ///     The file system directory containing Start menu items. A typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\Start Menu.
            /// </summary>
            CSIDL_STARTMENU = 11,

            /// <summary>
            ///     The file system directory that corresponds to the user's Startup program group. The system starts these programs
            ///     whenever
            ///     any user logs onto Windows NT or starts Windows 95. A typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\Start Menu\Programs\StartUp.
            /// </summary>
            CSIDL_STARTUP = 7,

            /// <summary>
            ///     The Windows System folder. A typical path is C:\Windows\System32.
            /// </summary>
            CSIDL_SYSTEM = 37,

            /// <summary>
            ///     The file system directory that serves as a common repository for document templates. A typical path is
            ///     C:\Users\{username}\AppData\Roaming\Microsoft\Windows\Templates.
            /// </summary>
            CSIDL_TEMPLATES = 21,

            /// <summary>
            ///     The Windows directory or SYSROOT. This corresponds to the %windir% or %SYSTEMROOT% environment variables. A
            ///     typical path is C:\Windows.
            /// </summary>
            CSIDL_WINDOWS = 36
        }

        /// <summary>
        /// Chooses between the current and the default path mapped to a CSIDL; the validator uses
        /// CURRENT.
        /// </summary>
        public enum SHGFP_TYPE
        {
            /// <summary>
            ///     Return the path which is currently mapped to the CSIDL.
            /// </summary>
            CURRENT = 0,

            /// <summary>
            ///     Return the default path which would be mapped to the CSIDL. You can retrieve the default entries from
            ///     the registry under:
            ///     HKLM\Software\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders
            /// </summary>
            DEFAULT = 1
        }

        /// <summary>
        /// Holds the SHGetFolderPath import; the caller must pass a buffer of at least MAX_PATH
        /// (260) characters.
        /// </summary>
        public class ShellObj
        {
            /// <summary>
            ///     Retrieves the full path of a folder identified by a CSIDL value. Valid only for
            ///     Windows 2000 and later versions of the operating system.
            /// </summary>
            /// <param name="owner">
            ///     A handle to the owner window. This parameter helps to determine what user interface cues
            ///     are displayed while the item is being retrieved, such as when a disk must be mounted or prompting for user
            ///     information. If no owner window is appropriate, specify NULL.
            /// </param>
            /// <param name="nFolder">
            ///     A CSIDL value that identifies the folder to be returned.
            /// </param>
            /// <param name="accessToken">
            ///     An access token that can be used to represent a particular user. If NULL, then the action is
            ///     taken on behalf of the currently logged in user.
            /// </param>
            /// <param name="dwFlags">
            ///     A <see cref="SHGFP_TYPE" /> value that specifies whether the current or the default path is returned.
            /// </param>
            /// <param name="path">
            ///     A buffer of length MAX_PATH that receives the null-terminated path. The
            ///     calling application is responsible for allocating this buffer.
            /// </param>
            /// <returns>
            ///     Returns S_OK if successful, or an error value otherwise, including the following:
            ///     S_FALSE-The folder exists but the current user does not have rights to access the folder.
            ///     E_INVALIDARG-One or both of pszPath and hToken is not a valid value.
            /// </returns>
            [DllImport("Shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetFolderPath")]
            [SuppressMessage("Microsoft.Usage", "CA2205:UseManagedEquivalentsOfWin32Api",
                Justification = "No GetFolderPath(...) alternative for the CSIDL_COMMON_STARTUP value ")]
            public static extern int SHGetFolderPath(IntPtr owner, CSIDL nFolder, IntPtr accessToken,
                SHGFP_TYPE dwFlags, StringBuilder path);
        }
    }
}
