/*
 * Carries out plate-list operations for the client by looking up the list id in
 * ConfigurationSettingsCache to get its site, id and name, then forwarding the request to the
 * matching ServerCommunication call. A list id not found in the cache skips the server call. On a
 * ServiceFaultException, each method hands the fault to HandleException, which logs it and may
 * show a dialog. Either way the method then returns a fallback value instead of throwing: null, 0,
 * false or -1, depending on the method. ClearListContentsAsync is the one exception: it rethrows
 * an unsupported-action fault to its caller.
 */
namespace VideoOS.LPR.Plugin.Client.Communication {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using VideoOS.LPR.Common.WCF.DataContracts;
    using VideoOS.LPR.Common.WCF.Client;
    using VideoOS.LPR.Plugin.Admin;
    using VideoOS.LPR.Plugin.Admin.PlateList;
    using VideoOS.Platform;
    using VideoOS.LPR.ClientResources;
    using VideoOS.LPR.Common;

    internal class ClientLicensePlateListManager : ILicensePlateListManager {
        /// <summary>
        /// Shared server channel, set once in the constructor; every operation goes through it.
        /// </summary>
        private readonly ServerCommunication _serverCommunication;
        public ClientLicensePlateListManager(ServerCommunication serverCommunication) {
            _serverCommunication = serverCommunication;
        }

        public async Task<LicensePlateInfo[]> GetLicensePlatesAsync(Guid listId, int startIndex, int count, string searchFilter, bool showErrorDialogOnFail) {
            try {
                // SingleOrDefault gives null for an unknown id, but it throws if the cache holds
                // two lists with the same id, and that exception is not caught here.
                var model = ConfigurationSettingsCache.Instance.LicensePlateLists.SingleOrDefault(x => x.ListId == listId);
                if (model != null) {
                    return
                        await
                        _serverCommunication.SearchListAsync(model.SiteId, model.ListId, model.ListName, searchFilter,
                            startIndex, count);                    
                }
            } catch (ServiceFaultException e) {
                HandleException(e, showErrorDialogOnFail);
            }

            // Null covers both an unknown list and a server fault, so callers cannot tell the two
            // apart from the result.
            return null;
        }

        public async Task<int> AddLicensePlatesAsync(Guid listId, IEnumerable<LicensePlateInfo> newPlates, bool showErrorDialogOnFail) {
            try {
                var model = ConfigurationSettingsCache.Instance.LicensePlateLists.SingleOrDefault(x => x.ListId == listId);
                if (model != null) {
                    return await _serverCommunication.AddLicensePlatesAsync(model.SiteId, model.ListId, model.ListName, newPlates);
                }
            } catch (ServiceFaultException e) {
                HandleException(e, showErrorDialogOnFail);
            }

            // Zero plates added is returned for both an unknown list and a fault.
            return 0;
        }

        public async Task<int> DeleteLicensePlatesAsync(Guid listId, string[] licensePlates, bool showErrorDialogOnFail) {
            try {
                var model = ConfigurationSettingsCache.Instance.LicensePlateLists.SingleOrDefault(x => x.ListId == listId);
                if (model != null) {
                    return await _serverCommunication.DeleteLicensePlatesAsync(model.SiteId, model.ListId, model.ListName, licensePlates);
                }
            } catch (ServiceFaultException e) {
                HandleException(e, showErrorDialogOnFail);
            }

            // As with adding, zero is returned for both an unknown list and a fault.
            return 0;
        }

        public async Task<bool> ClearListContentsAsync(Guid listId) {
            try {
                var model = ConfigurationSettingsCache.Instance.LicensePlateLists.SingleOrDefault(x => x.ListId == listId);
                if (model != null) {
                    return await _serverCommunication.ClearLicensePlatesAsync(model.SiteId, model.ListId, model.ListName);
                }
            } catch (ServiceFaultException e) {
                //An unsupported call is passed through so that silent clients can handle it.
                if (e.InnerException is ActionNotSupportedException) {
                    throw e.InnerException;
                }
					 
                HandleException(e, false);
            }

            // False means the list was unknown or the clear failed with a logged fault.
            return false;
        }
		
        public async Task<int> GetLicensePlateCountAsync(Guid listId, string searchFilter) {
            try {
                var model = ConfigurationSettingsCache.Instance.LicensePlateLists.SingleOrDefault(x => x.ListId == listId);
                if (model != null) {
                    return await _serverCommunication.GetLicensePlateCountAsync(model.SiteId, model.ListId, model.ListName, searchFilter);                   
                }
            } catch (ServiceFaultException e) {
                // Count faults are always silent: they are logged and no dialog is shown.
                HandleException(e, false);
            }

            // -1 is the fallback here rather than 0, so callers can tell a failed lookup from an
            // empty list.
            return -1;
        }

        static private void HandleException(ServiceFaultException faultException, bool showErrorDialog)
        {
            string errorMessage;
            // Only three error codes get a specific message; any other code falls back to the
            // internal-error text.
            switch (faultException.ErrorCode) {
                case ErrorCode.ImageServerCommunicationError:
                    errorMessage = ClientStrings.ErrorDialogImageServerConnectionFailed;
                    break;
                case ErrorCode.EventServerNotRegistered:
                    errorMessage = ClientStrings.ErrorDialogEventServerNotRegistered;
                    break;
                case ErrorCode.EventServerCommunicationError:
                    errorMessage = ClientStrings.ErrorDialogEventServerConnectionFailed;
                    break;
                default:
                    errorMessage = ClientStrings.ErrorDialogInternalError;
                    break;
            }
            // Adds the inner message when one exists, for example "Fault" with inner "Timeout"
            // becomes "Fault: Timeout"; this text goes to the log, not the dialog.
            var title = faultException.Message + (faultException.InnerException != null ? ": " + faultException.InnerException.Message : "");
            EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.Communication.ClientLicensePlateListManager", title);
            if (showErrorDialog) {
                // The dialog shows the localized errorMessage chosen above, not the raw fault
                // text.
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption, new ExceptionDialogException(errorMessage));
            }
        }
    }
}
