/*
 * Wraps an update of the mobile server. Before it, the code stops the service and the tray
 * controller. After it, the code starts the tray controller and the service, then copies
 * resources.xml from the install folder into a folder under Program Files. The three folder names
 * of that destination come from the same file, each stored as base64-encoded UTF-8 text in a named
 * ResourceItem.
 */
using Microsoft.Deployment.WindowsInstaller;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Calbevia.Patch.CustomActions
{
    /// <summary>
    ///     VideoOS Mobile Server (extends CustomActionBase)
    /// </summary>
    public class MobileServerInstallerCustomAction : CustomActionBase
    {
        #region Constants

        private const string TrayControllerMutexName = @"Global\VideoOS.MobileServer.TrayController";
        private const string TrayExecutableName = "VideoOS.MobileServer.TrayController.exe";
        private const string ServiceExecutableName = "VideoOS.MobileServer.Service.exe";
        private const string ResourceXmlFileName = "resources.xml";

        #endregion

        public override void BeforeUpdateAction(Session session)
        {
            //Call Base
            base.BeforeUpdateAction(session);

            CustomActionHelper.StopWindowsService(session, ServiceExecutableName);
            CustomActionHelper.StopTrayController(session, TrayExecutableName, TrayControllerMutexName);
        }

        public override void AfterUpdateAction(Session session)
        {
            //Call Base
            base.AfterUpdateAction(session);

            var installLocation = session["INSTALLDIR"];

            CustomActionHelper.StartTrayController(session, TrayExecutableName, installLocation);
            CustomActionHelper.StartWindowsService(session, ServiceExecutableName);

            // Runs after both restarts, so an error loading resources.xml throws only once the
            // service has already started.
            MCC281(installLocation);
        }

        /// <summary>
        /// Copy resources.xml into installer plugins folder
        /// </summary>
        /// <param name="installLocation"></param>
        private void MCC281(string installLocation)
        {
            var resourceXmlPath = Path.Combine(installLocation, ResourceXmlFileName);
            // Loaded outside the try below, so a missing or malformed file throws to the caller;
            // only the copy itself is guarded.
            var document = XElement.Load(resourceXmlPath);

            var oemManifacturerProgramFilesFolderName = FindDecodedResourceItemValue(document, "OemManifacturerProgramFilesFolderName");
            var oemManifacturerQuadaRoFolderName = FindDecodedResourceItemValue(document, "OemManifacturerQuadaRoFolderName");
            var adminInstallerQuadaRoFolderName = FindDecodedResourceItemValue(document, "AdminInstallerQuadaRoFolderName");

            // Path.Combine drops empty segments, so a name missing from the file shortens the
            // destination path instead of failing.
            var copyDestination = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                oemManifacturerProgramFilesFolderName, oemManifacturerQuadaRoFolderName, adminInstallerQuadaRoFolderName, ResourceXmlFileName);

            try
            {
                // Overwrites an existing copy, and any copy error, such as a missing destination
                // folder, is swallowed.
                File.Copy(resourceXmlPath, copyDestination, true);
            }
            catch
            {
            }
        }

        private string FindDecodedResourceItemValue(XElement root, string resourceItemName)
        {
            // Takes the first ResourceItem anywhere in the tree whose Name attribute matches
            // exactly, then reads its child Value element.
            var element = root.Descendants("ResourceItem")
                .FirstOrDefault(x => (string)x.Attribute("Name") == resourceItemName);

            if (element != null)
            {
                var base64String = element.Element("Value")?.Value;

                // Empty is returned when the item or its Value text is missing. Text that is not
                // valid base64 makes FromBase64String throw FormatException.
                if (!string.IsNullOrEmpty(base64String))
                {
                    byte[] bytes = Convert.FromBase64String(base64String);
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            return string.Empty;
        }
    }
}
