/*
 * Defines the tray menu entries. Each class says which service states enable it, whether it needs
 * a server connection, and what happens on click. AboutMenuItem keeps one About window and reopens
 * or reactivates it. ActionMenuItem asks a parameter provider for a return code and a string. On
 * success it passes the string to a per-item action, or to Process.Start when no action is given.
 * On failure it shows the message mapped to that code. The subclasses fix the name, tag and error
 * texts, and give the folder and log openers fallback paths that retry with elevation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Utilities.Security;
using Messages = VideoOS.Mobile.TrayController.Common.Resources.Messages;


namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    public class AboutMenuItem : IMenuItem
    {
        /// <summary>
        /// Passed to the version provider, so the About box shows the version with its parts joined
        /// by a dot.
        /// </summary>
        private const char VersionSeparator = '.';
        private readonly IResourceProvider _iResourceProvider;
        private readonly Func<char, string> _versionProvider;

        /// <summary>
        /// The single About window; it is kept between clicks so that repeated clicks do not open
        /// duplicates.
        /// </summary>
        private AboutBox _aboutForm;

        /// <summary>
        /// Lists all seven ServiceControllerStatus values, so About is enabled whatever state the
        /// service is in.
        /// </summary>
        private List<ServiceControllerStatus> _enabledStatuses = new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running,
            ServiceControllerStatus.StartPending,
            ServiceControllerStatus.StopPending,
            ServiceControllerStatus.Stopped,
            ServiceControllerStatus.ContinuePending,
            ServiceControllerStatus.PausePending,
            ServiceControllerStatus.Paused
        };

        public AboutMenuItem(IResourceProvider iResourceProvider, Func<char, string> versionProvider)
        {
            _iResourceProvider = iResourceProvider;
            _versionProvider = versionProvider;
        }

        public string Name => Strings.ABOUT;

        public bool BeginGroup { get; set; }

        public EventHandler OnItemClick => AboutMenuItemClick;

        public bool IsDefault => false;

        public bool RequiresServerConnection => false;

        public string TaTag => "About";

        public List<ServiceControllerStatus> EnabledStatuses
        {
            get => _enabledStatuses;
            set => _enabledStatuses = value;
        }

        private void AboutMenuItemClick(object sender, EventArgs e)
        {
            // A null or disposed form means none is showing (never opened, closed, or a failed
            // earlier attempt), so a new one is built; otherwise the existing window is brought
            // back into focus.
            if (_aboutForm == null || _aboutForm.IsDisposed)
            {
                try
                {
                    _aboutForm = new AboutBox(_versionProvider(VersionSeparator));
                    _aboutForm.Init(_iResourceProvider);
                    _aboutForm.Show();
                    _aboutForm.BringToFront();
                }
                catch
                {
                    // Any failure while building or showing the form resets the field, so the next
                    // click tries again instead of activating a broken form.
                    _aboutForm = null;
                }
            }
            else
                _aboutForm.Activate();
        }
    }

    /// <summary>
    /// Generic menu item that resolves a string through a GetActionParam delegate on click, then
    /// runs it. Subclasses supply the action and any error texts that differ from the shared ones.
    /// </summary>
    public class ActionMenuItem : IMenuItem
    {
        private readonly Action<string> _action;
        private readonly GetActionParam _actionParamProvider;
        private readonly Dictionary<CommonReturnCode, string> _errorMessages;
        private readonly IResourceProvider _iResourceProvider;

        /// <summary>
        /// By default an action is enabled only while the service is Running; subclasses may
        /// replace this list.
        /// </summary>
        private List<ServiceControllerStatus> _enabledStatuses = new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running
        };

        public ActionMenuItem(string name, string taTag, IResourceProvider iResourceProvider,
            GetActionParam actionParamProvider, Action<string> action = null,
            Dictionary<CommonReturnCode, string> errorMessages = null)
        {
            Name = name;
            TaTag = taTag;

            _actionParamProvider = actionParamProvider;
            _action = action;
            _iResourceProvider = iResourceProvider;

            // Error texts are built in three layers so that later layers win: a copy of the shared
            // TrayUtil table first, then the service-specific ServiceNotInitialized text, then any
            // entries from the caller. Copying keeps these edits from changing the shared table.
            _errorMessages = new Dictionary<CommonReturnCode, string>(TrayUtil.errorMessages);
            _errorMessages[CommonReturnCode.ServiceNotInitialized] =
                string.Format(Messages.MsgServiceNotInitialized, _iResourceProvider.ShortServiceName);

            if (errorMessages != null)
                foreach (var pair in errorMessages) _errorMessages[pair.Key] = pair.Value;
        }

        public string Name { get; }

        public bool BeginGroup { get; set; }

        public EventHandler OnItemClick => ActionMenuItemOnClick;

        /// <summary>
        /// Never assigned, so it stays false for every action item.
        /// </summary>
        public bool IsDefault { get; }

        public bool RequiresServerConnection { get; set; }

        public string TaTag { get; }

        public List<ServiceControllerStatus> EnabledStatuses
        {
            get => _enabledStatuses;
            set => _enabledStatuses = value;
        }

        private void ActionMenuItemOnClick(object sender, EventArgs e)
        {
            try
            {
                // The provider fills param on success; for ErrorObtainingLogDir the same out value
                // is appended to the message, so it carries detail in that case too.
                var returnCode = _actionParamProvider(out var param);
                if (returnCode == CommonReturnCode.Ok)
                {
                    if (_action != null)
                    {
                        _action(param);
                    }
                    else
                    {
                        // With no action supplied, the parameter goes straight to Process.Start,
                        // so the OS opens it with whatever handles that path or address.
                        Process.Start(param);
                    }
                }
                else if (returnCode == CommonReturnCode.ErrorObtainingLogDir)
                    TrayUtil.ReportInfo(_errorMessages[returnCode] + param);
                else
                    TrayUtil.ReportInfo(_errorMessages[returnCode]);
            }
            catch (Exception ex)
            {
                TrayUtil.ReportError(Messages.MsgErrorGettingLogInfo + ex.Message);
            }
        }

        /// <summary>
        /// Starts explorer.exe with the folder path as its argument and the "runas" verb. The
        /// folder openers use it as their fallback when a normal open fails.
        /// </summary>
        protected static void OpenFolderAsAdmin(string folderPath)
        {
            var startInfo = new ProcessStartInfo
            {
                Verb = "runas",
                UseShellExecute = false,
                Arguments = folderPath,
                FileName = "explorer.exe"
            };
            Process.Start(startInfo);
        }

        internal static void MakeSureTrayControllerUserHasAccessRights(string folderPath)
        {
            // We must make sure that the Tray Controller user has read/write access to the parent directory of the investigation folder otherwise if the Investigation folder changes, the new Investigation folder will not able to be deleted from the Export Settings in the Windows App
            var trayUser = WindowsIdentity.GetCurrent().Name;
            // HasFlag with the combined mask is true only if one rule grants every listed right.
            // Rights split across several rules therefore count as missing. Only Allow rules for
            // the exact current account name count, including inherited ones.
            var userHasPermission = Directory.GetAccessControl(folderPath).GetAccessRules(true, true, typeof(NTAccount))
                .Cast<FileSystemAccessRule>().Where(rule => rule.IdentityReference.Value == trayUser).Where(rule =>
                    rule.FileSystemRights.HasFlag(FileSystemRights.ReadData | FileSystemRights.WriteData |
                                                  FileSystemRights.AppendData |
                                                  FileSystemRights.ReadExtendedAttributes |
                                                  FileSystemRights.WriteExtendedAttributes |
                                                  FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes |
                                                  FileSystemRights.ReadPermissions))
                .Any(rule => rule.AccessControlType == AccessControlType.Allow);
            if (!userHasPermission)
            {
                // When no such rule exists, SecureFolder sets permissions for the current user on
                // the folder. Any exception thrown here reaches the caller's catch, which falls
                // back to the elevated open.
                var secureFolder = new SecureFolder();
                secureFolder.SetSecurePermissions(folderPath, trayUser, false, false);
            }
        }
    }

    public class DailyLogActionMenuItem : ActionMenuItem
    {
        public DailyLogActionMenuItem(IResourceProvider iResourceProvider, GetActionParam actionParamProvider) : base(
            Strings.OPENDAILYLOG, "OpenDailyLogFile", iResourceProvider, actionParamProvider, OpenDailyLogAsAdmin,
            new Dictionary<CommonReturnCode, string>
            {
                {
                    CommonReturnCode.LoggingDisabled,
                    string.Format(Messages.MsgLoggingNotEnabled, iResourceProvider.ShortServiceName)
                },
                {CommonReturnCode.ErrorObtainingLogDir, Messages.MsgErrorGettingLogInfo}
            })
        {
            // The log location comes from the server side, so this item is disabled without a
            // connection.
            RequiresServerConnection = true;
        }

        private static void OpenDailyLogAsAdmin(string logPath)
        {
            try
            {
                // First tries to open the log with its default file association.
                Process.Start(logPath);
            }
            catch (Exception)
            {
                // If that fails for any reason, it opens the same file in Notepad with the "runas"
                // verb through the shell, which may raise an elevation prompt.
                var startInfo = new ProcessStartInfo()
                {
                    FileName = "notepad.exe",
                    UseShellExecute = true,
                    Verb = "runas",
                    Arguments = logPath
                };

                Process.Start(startInfo);
            }
        }
    }

    public class LogFolderActionMenuItem : ActionMenuItem
    {
        public LogFolderActionMenuItem(IResourceProvider iResourcePorvider, GetActionParam actionParamProvider) :
            base(Strings.OPENLOGFOLDER, "OpenLogFolder", iResourcePorvider, actionParamProvider, OpenLogFolder,
                new Dictionary<CommonReturnCode, string>
                {
                    {
                        CommonReturnCode.LoggingDisabled,
                        string.Format(Messages.MsgLoggingNotEnabled, iResourcePorvider.ShortServiceName)
                    },
                    {CommonReturnCode.ErrorObtainingLogDir, Messages.MsgErrorGettingLogInfo}
                })
        {
            RequiresServerConnection = true;
        }

        private static void OpenLogFolder(string folderPath)
        {
            // The parent is computed outside the try. A failure here, such as a path with no
            // parent, goes to the click handler's error report instead of the elevated fallback.
            var parent = Directory.GetParent(folderPath).FullName;
            try
            {
                // Rights are checked on the parent directory, not the log folder itself. Any
                // failure in the check or the open falls back to Explorer on the parent.
                MakeSureTrayControllerUserHasAccessRights(parent);
                Process.Start(folderPath);
            }
            catch (Exception)
            {
                OpenFolderAsAdmin(parent);
            }
        }
    }

    public class ExportFolderActionMenuItem : ActionMenuItem
    {
        public ExportFolderActionMenuItem(IResourceProvider iResourceProvider, GetActionParam actionParamProvider) :
            base(Strings.OPENEXPORTFOLDER, "OpenExportFolder", iResourceProvider, actionParamProvider, OpenExportFolder,
                new Dictionary<CommonReturnCode, string>
                {
                    {
                        CommonReturnCode.LoggingDisabled,
                        string.Format(Messages.MsgExportNotEnabled, iResourceProvider.ShortServiceName)
                    },
                    {CommonReturnCode.ErrorObtainingLogDir, Messages.MsgErrorGettingExportInfo}
                })
        {
            RequiresServerConnection = true;
        }

        private static void OpenExportFolder(string expFolder)
        {
            // A missing export folder is reported with its path in quotes, and no rights check or
            // Explorer launch is tried.
            if (Directory.Exists(expFolder))
            {
                try
                {
                    // Unlike the log folder, rights are checked on the export folder itself, and
                    // the fallback opens that same folder.
                    MakeSureTrayControllerUserHasAccessRights(expFolder);
                    Process.Start(expFolder);
                }
                catch (Exception)
                {
                    OpenFolderAsAdmin(expFolder);
                }
            }
            else
            {
                TrayUtil.ReportError(Messages.MsgErrorCantFindExportFolder + "\"" + expFolder + "\".\n" +
                                     Messages.MsgErrorCheckExportFolder);
            }
        }
    }

    public class WebClientActionMenuItem : ActionMenuItem
    {
        public WebClientActionMenuItem(string webClientName, IResourceProvider iResourceProvider,
            GetActionParam actionParamProvider)
            : base(string.Format(Strings.OPENWEBCLIENT, webClientName), "OpenWebClient", iResourceProvider,
                actionParamProvider, null,
                new Dictionary<CommonReturnCode, string>
                {
                    {
                        CommonReturnCode.LoggingDisabled,
                        string.Format(Messages.MsgWebClientNotEnabled, webClientName,
                            iResourceProvider.ShortServiceName)
                    },
                    {CommonReturnCode.ErrorObtainingLogDir, string.Format(Messages.MsgErrorGettingWebUrl,
                        webClientName)}
                })
        {
            RequiresServerConnection = true;
        }
    }

    public class HelpActionMenuItem : ActionMenuItem
    {
        /// <summary>
        /// Passes no extra error texts, so only the shared table and the ServiceNotInitialized
        /// message apply.
        /// </summary>
        public HelpActionMenuItem(IResourceProvider iResourceProvider, GetActionParam paramProvider)
            : base(Strings.OPENHELP, "OpenHelp", iResourceProvider, paramProvider, null)
        {
            // Enables Help in all seven service states and without a server connection, since
            // opening help does not depend on the service.
            EnabledStatuses = new List<ServiceControllerStatus>
            {
                ServiceControllerStatus.Running,
                ServiceControllerStatus.StartPending,
                ServiceControllerStatus.StopPending,
                ServiceControllerStatus.Stopped,
                ServiceControllerStatus.ContinuePending,
                ServiceControllerStatus.PausePending,
                ServiceControllerStatus.Paused
            };
            RequiresServerConnection = false;
        }
    }
}
