/*
 * Runs view model actions through ExecuteAction. ExecuteAction turns a ServiceFaultException into
 * a log entry and a modal error box and reports the outcome as a bool. Any other exception passes
 * through to the caller. HandleException maps the fault's error code to the text shown to the
 * user.
 */
using System;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.ViewModels
{
    internal abstract class PlateStylesViewModel : ViewModelBase, IDisposable
    {
        public abstract void Dispose();

        /// <summary>
        /// Returns true if the action completes and false after a ServiceFaultException has been
        /// handled; the action may have partly run before the fault.
        /// </summary>
        protected bool ExecuteAction(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (ServiceFaultException ex)
            {
                HandleException(ex);
                return false;
            }
        }

        protected void HandleException(ServiceFaultException faultException)
        {
            string msg;
            // Image server and event server codes get their own messages; every other code falls
            // back to the generic internal error text.
            switch (faultException.ErrorCode)
            {
                case ErrorCode.ImageServerCommunicationError:
                    msg = ClientStrings.ErrorDialogImageServerConnectionFailed;
                    break;
                case ErrorCode.EventServerNotRegistered:
                    msg = ClientStrings.ErrorDialogEventServerNotRegistered;
                    break;
                case ErrorCode.EventServerCommunicationError:
                    msg = ClientStrings.ErrorDialogEventServerConnectionFailed;
                    break;
                default:
                    msg = ClientStrings.ErrorDialogInternalError;
                    break;
            }
            // The log gets the raw fault message, while the user sees only the mapped text.
            EnvironmentManager.Instance.Log(true, GetType().FullName, faultException.Message);
            // Modal: the calling thread waits here until the user dismisses the box.
            System.Windows.MessageBox.Show(msg, ClientStrings.ErrorDialogCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }
    }
}
