#region

using System;
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Sequencer.Prerequisite;

#endregion

namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    ///     This is the external interface into the installer engine.
    /// </summary>
    public interface ISequenceManager
    {
        #region target Windows Information

        /// <summary>
        ///     This object contains any parameters a package has, keyed by package full path name.
        /// </summary>
        Dictionary<string, List<IPackageParameter>> PackageParameters { get; set; }

        /// <summary>
        ///     Information about any packages that were installed.
        /// </summary>
        List<string> InstalledPackages { get; }

        /// <summary>
        ///     Information about any packages that were uninstalled.
        /// </summary>
        List<string> UninstalledPackages { get; }

        /// <summary>
        ///     Information about any packages not executed during the install step.
        /// </summary>
        List<string> NotExecutedInstallPackages { get; }

        /// <summary>
        ///     Information about any packages not executed during the uninstall step.
        /// </summary>
        List<string> NotExecutedUninstallPackages { get; }

        /// <summary>
        ///     Information about any packages that failed during the install step. Key = package full path name, value = error
        ///     message.
        /// </summary>
        Dictionary<string, string> FailedInstallPackages { get; }

        /// <summary>
        ///     Information about any packages that failed during the uninstall step.
        /// </summary>
        Dictionary<string, string> FailedUninstallationPackages { get; }

        /// <summary>
        ///     Get/set packages to uninstall.
        /// </summary>
        List<string> PackagesToUninstall { get; set; }

        /// <summary>
        ///     Get/set packages to install.
        /// </summary>
        List<string> PackagesToInstall { get; set; }

        /// <summary>
        ///     The windows target directory being installed to.
        /// </summary>
        string WinTargetDir { get; }
        /// <summary>
        /// Set to true by actions in packages if/when a reboot is required
        /// </summary>
        bool NeedReboot { get; }

        #endregion

        /// <summary>
        ///     Install.
        /// </summary>
        void Install();

        /// <summary>
        ///     BeginInstall.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult BeginInstall(AsyncCallback callback, Object asyncState);

        /// <summary>
        ///     BeginModify
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult BeginModify(AsyncCallback callback, Object asyncState);

        /// <summary>
        ///     EndInstall
        /// </summary>
        /// <param name="asyncResult"></param>
        void EndInstall(IAsyncResult asyncResult);

        /// <summary>
        ///     Cancel
        /// </summary>
        void Cancel();

        /// <summary>
        ///     BeginCancel
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult BeginCancel(AsyncCallback callback, Object asyncState);

        /// <summary>
        ///     EndCancel
        /// </summary>
        /// <param name="asyncResult"></param>
        void EndCancel(IAsyncResult asyncResult);

        /// <summary>
        ///     Rollback
        /// </summary>
        void Rollback();

        /// <summary>
        ///     BeginRollback
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult BeginRollback(AsyncCallback callback, Object asyncState);

        /// <summary>
        ///     Uninstall
        /// </summary>
        void Uninstall();

        /// <summary>
        ///     BeginUninstall
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        IAsyncResult BeginUninstall(AsyncCallback callback, Object asyncState);

        /// <summary>
        ///     SetPrerequisitesToInstall
        /// </summary>
        /// <param name="doInstall"></param>
        /// <param name="websitePort">Website port chosen via user interface</param>
        void SetPrerequisitesToInstall(Dictionary<string, ProductInstallInfo> doInstall, int websitePort);

        /// <summary>
        ///     EndUninstall
        /// </summary>
        /// <param name="asyncResult"></param>
        void EndUninstall(IAsyncResult asyncResult);

        /// <summary>
        ///     EndModify
        /// </summary>
        /// <param name="asyncResult"></param>
        void EndModify(IAsyncResult asyncResult);

        /// <summary>
        ///     GetPrerequisiteCode
        /// </summary>
        /// <param name="prererequisiteDisplayName"></param>
        /// <returns></returns>
        string GetPrerequisiteCode(string prererequisiteDisplayName);

        /// <summary>
        ///     ServerSideRegistration
        /// </summary>
        /// <param name="exeLocation"></param>
        /// <param name="parentProcessName"></param>
        void ServerSideRegistration(string exeLocation, string parentProcessName);
    }
}
