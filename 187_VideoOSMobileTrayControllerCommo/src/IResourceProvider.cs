/*
 * Supplies branding for the tray application. It provides icons for the main window and for each
 * service state. It also gives the company, application, server and manager names, a help link and
 * a version string, the registry and configuration locations, and the service executable name.
 * Warning messages for initialization, the IsOemed flag and ProgramDataOemName are exposed without
 * further logic here.
 */
using System.Drawing;

namespace VideoOS.Mobile.TrayController.Common
{
    public interface IResourceProvider
    {
        Icon MainIcon { get; }
        Image MainImage { get; }
        Icon ServiceStopped { get; }
        Icon ServiceRunning { get; }
        Icon ServicePending { get; }
        Icon ServiceStopping { get; }
        Icon Disconnected { get; }
        Icon Missing { get; }
        string CompanyFullName { get; }
        string CompanyLink { get; }
        bool IsOemed { get; }
        string ApplicationName { get; }
        string ServerName { get; }
        string ServerNameWithVersion { get; }
        string ManagerName { get; }
        string RegistrySubkeyName { get; }
        string ConfiguratioPath { get; }
        string ShortServiceName { get; }
        string ExitGracefullyWindowsMessage { get; }
        string CompanyLinkTrayManagerHelp { get; }
        string VersionStringTrayManagerAboutBox { get; }
        string ServiceExeFileName { get; }
        string InitializedWithWarningsRegisterMessage { get; }
        string InitializedWithWarningsCommunicationMessage { get; }
        string ProgramDataOemName { get; }
    }
}
