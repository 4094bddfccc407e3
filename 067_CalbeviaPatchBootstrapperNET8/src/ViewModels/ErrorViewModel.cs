/*
 * Provides the error screen's close command, which shuts down the bootstrapper dispatcher, and the
 * bundle log path when the engine defines one.
 */
using System.IO;
using System.Windows.Input;
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public class ErrorViewModel : ViewModelBase
    {
        public ICommand CloseCommand { get; set; }
        public string LogFilePath { get; set; }

        public ErrorViewModel() : base(ViewTypes.ErrorView, "0x8007066")
        {
            CloseCommand = new MyCommand(
                () => ViewNavigationService.Instance.BootstrapperDispatcher.InvokeShutdown()
            );

            // If WixBundleLog is defined but its file does not exist, the constructor throws
            // FileNotFoundException. If the variable is absent, LogFilePath stays null.
            if (PatchBootstrapper.Engine.ContainsVariable("WixBundleLog"))
            {
                var logPath = PatchBootstrapper.Engine.GetVariableString("WixBundleLog");
                
                if (!File.Exists(logPath))
                {
                    throw new FileNotFoundException(logPath);
                }
                
                LogFilePath = logPath;
            }
        }
    }
}
