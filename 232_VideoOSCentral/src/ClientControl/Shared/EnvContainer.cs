using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using VideoOS.Central.ClientControl.Connection;

namespace VideoOS.Central.ClientControl.Shared
{
    /// <summary>
    /// The client's environment: the shared GUI data, the server data and command thread, the
    /// product's names and images, and the server up/down notices that the panels and managers
    /// listen to. The program creates one at its start and fills it; the last one created is
    /// Instance.
    /// </summary>
    public class EnvContainer
    {
        public delegate void ServerUpDelegate();
        public delegate void ServerDownDelegate();
        public delegate void ServerExceptionDelegate(MethodBase method, Exception e);
        public delegate void ApplicationExitDelegate();

        public event ServerUpDelegate serverUpEvent;
        public event ServerDownDelegate serverDownEvent;
        public event ServerExceptionDelegate serverExceptionEvent;
        public event ApplicationExitDelegate applicationExitEvent;

        public static EnvContainer Instance { get; private set; }

        public SharedGUIdata sharedGUIdata;
        public ServerData serverData;
        public ServerCommandThread serverCommandThread;

        public string companyName = "";
        public string companyNameShort = "";
        public string productName = "";
        public string serverProductName = "";

        /// <summary>
        /// The server types offered when a host is configured.
        /// </summary>
        public string XPE = "XPE";
        public string XPCO = "XPCO";

        /// <summary>
        /// The client's data folder, ending in a backslash; received images are stored below it.
        /// </summary>
        public string ROOT = "";

        public Icon appIcon;
        public Image appImage;

        public EnvContainer()
        {
            Instance = this;
        }

        public bool ExitApplication { get; set; }

        public bool LogoutApplication { get; set; }

        public void ServerUp()
        {
            serverUpEvent?.Invoke();
        }

        public void ServerDown()
        {
            serverDownEvent?.Invoke();
        }

        public void ServerException(MethodBase method, Exception e)
        {
            serverExceptionEvent?.Invoke(method, e);
        }

        /// <summary>
        /// Called once the server's data is loaded: the folder that received images are stored in
        /// is made ready.
        /// </summary>
        public void ServerDataReady()
        {
            if (!string.IsNullOrEmpty(ROOT))
                Directory.CreateDirectory(ROOT + "images\\");
        }

        /// <summary>
        /// Ends the application's work: the command thread and the timers stop.
        /// </summary>
        public void Exit()
        {
            ExitApplication = true;
            applicationExitEvent?.Invoke();
        }
    }
}
