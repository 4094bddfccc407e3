/*
 * Runs one login plugin's login flow as a login task and logs how long it took.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal class PluginLoginTask : ILoginTask
    {
        private LoginPlugin _loginPlugin;

        public PluginLoginTask(LoginPlugin loginPlugin)
        {
            _loginPlugin = loginPlugin;
        }

        public string DisplayName => _loginPlugin.Name;

        /// <summary>
        /// An exception from the plugin is logged and swallowed, so Execute returns normally either
        /// way. The stopwatch is stopped in finally, so the logged time also covers runs that
        /// failed.
        /// </summary>
        public void Execute()
        {
            string name = "LoginPlugin.LoginFlowExecute()";
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                _loginPlugin.LoginFlowExecute();
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, name, ex.Message, ex);
            }
            finally
            {
                sw.Stop();
            }

            // The timing lines are written only when Application.Logger is set.
            Application.Logger?.LogInformation("******************************************** ParallelGroup:2 ***");
            Application.Logger?.LogInformation("*** DRARIVEL LoginPlugin login time - {DisplayName} : {ElapsedMs} ms", DisplayName, sw.ElapsedMilliseconds);
            Application.Logger?.LogInformation("****************************************************************");
        }
    }
}
