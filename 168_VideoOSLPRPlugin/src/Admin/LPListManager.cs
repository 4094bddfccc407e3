using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;

using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Search;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin
{
    /// <summary>
    /// The License Plate List Manager provides a (WCF)-connection to the license plate lists database.
    /// </summary>
    public class LPListManager : ILicensePlateLists
    {
        /// <summary>
        /// Every call checks IsConnected first and catches only ServiceFaultException; other
        /// exceptions reach the caller. Failure values are null for queries, false for changes, 0
        /// for plate deletion and -1 for counts.
        /// </summary>
        private ConnectionManager _connectionManager;
        private PluginCommandClientManager _clientManager;

        /// <summary>
        /// Initializes a new instance of the LPListManager class.
        /// </summary>
        /// <param name="connectionManager">Connection manager.</param>
        /// <param name="clientManager">Plugin Command Client manager.</param>
        public LPListManager(ConnectionManager connectionManager, PluginCommandClientManager clientManager)
        {
            _connectionManager = connectionManager;
            _clientManager = clientManager;
        }

        /// <summary>
        /// Get license plate lists.
        /// </summary>
        /// <returns>An array containing license plate lists (name, id and trigger event id) or null on failure.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public Tuple<string, Guid, VideoOS.Platform.FQID[]>[] GetLicensePlateLists()
        {
            // When disconnected, queries return null without showing a dialog, so callers must
            // treat null as failure.
            if (_connectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient wsClient = _clientManager.GetClient();
                    GetLicensePlateListsResp resp = wsClient.GetLicensePlateLists(new GetLicensePlateListsParams());
                    List<Tuple<string, Guid, FQID[]>> result = new List<Tuple<string, Guid, FQID[]>>();
                    foreach (LicensePlateList list in resp.LicensePlateLists)
                    {
                        result.Add(new Tuple<string, Guid, FQID[]>(list.Name, list.Id, list.TriggerEvents));
                    }
                    // An empty array means the server has no lists, unlike null, which means the
                    // call failed.
                    return result.ToArray();
                }
                catch (ServiceFaultException fe)
                {
                    // Read calls pass false, so their failures are only logged.
                    HandleException(fe, false);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds license plate list.
        /// </summary>
        /// <param name="id">List id.</param>
        /// <param name="name">List name.</param>
        /// <returns>True on success, otherwise false.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool AddLicensePlateList(Guid id, string name)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient wsClient = _clientManager.GetClient();
                    wsClient.AddLicensePlateList(new AddLicensePlateListParams()
                    {
                        Id = id,
                        Name = name
                    });
                    return true;
                }
                catch (ServiceFaultException fe)
                {
                    // Changes pass true, so the user sees why the change did not happen.
                    HandleException(fe, true);
                }
            }
            else
            {
                // When disconnected, the same connection-failed dialog is shown without contacting
                // the server.
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionDialog(Strings.ErrorDialogCaption, 
                    new ExceptionDialogException(Strings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

        /// <summary>
        /// Deletes license plate list.
        /// </summary>
        /// <param name="id">List id.</param>
        /// <returns>True on success, otherwise false.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool DeleteLicensePlateList(Guid id)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient wsClient = _clientManager.GetClient();
                    wsClient.DeleteLicensePlateList(new DeleteLicensePlateListParams()
                    {
                        Id = id
                    });
                    return true;
                }
                catch (ServiceFaultException fe)
                {
                    HandleException(fe, true);
                }
            }
            else
            {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionDialog(Strings.ErrorDialogCaption,
                    new ExceptionDialogException(Strings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

        /// <summary>
        /// Modifies license plate list.
        /// </summary>
        /// <param name="id">List id.</param>
        /// <param name="name">List name.</param>
        /// <returns>True on success, otherwise false.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool ModifyLicensePlateList(System.Guid id, String name, FQID[] triggerEvents)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient wsClient = _clientManager.GetClient();
                    wsClient.ModifyLicensePlateList(new ModifyLicensePlateListParams()
                    {
                        Id = id,
                        Name = name,
                        TriggerEvents = triggerEvents
                    });
                    return true;
                }
                catch (ServiceFaultException fe)
                {
                    HandleException(fe, true);
                }
            }
            else
            {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionDialog(Strings.ErrorDialogCaption,
                    new ExceptionDialogException(Strings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

        /// <summary>
        /// Get license plates from database.
        /// </summary>
        /// <param name="listId">License plate list id.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="count">Number of plates to get.</param>
        /// <param name="searchFilter">Search filter.</param>
        /// <returns>An array of license plates or null on failure.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public string[] GetLicensePlates(Guid listId, int startIndex, int count, string searchFilter)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient wsClient = _clientManager.GetClient();
                    // StartIndex and Count page through the list. ExportDialog treats a page
                    // shorter than Count as the end of the list.
                    GetLicensePlatesResp resp = wsClient.GetLicensePlates(new GetLicensePlatesParams()
                    {
                        ListId = listId,
                        StartIndex = startIndex,
                        Count = count,
                        SearchFilter = searchFilter
                    });
                    // Only registration numbers are returned; any other data on each LicensePlate
                    // is dropped.
                    return (new List<LicensePlate>(resp.LicensePlates)).ConvertAll(plate => plate.RegistrationNumber).ToArray();
                }
                catch (ServiceFaultException fe)
                {
                    HandleException(fe, false);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds plates.
        /// </summary>
        /// <param name="listId">License plate list id.</param>
        /// <param name="licensePlates">An array with the new license plates to add.</param>
        /// <param name="showErrorDialogOnFail">Set to true to show error dialog on fail.</param>
        /// <returns>True on success, otherwise false.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal bool AddLicensePlates(Guid listId, string[] licensePlates, bool showErrorDialogOnFail)
        {
            // showErrorDialogOnFail controls both the dialog shown when disconnected and the
            // dialog for a fault. With false, a fault is only logged and a disconnected state is
            // silent.
            if (_connectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient wsClient = _clientManager.GetClient();
                    wsClient.AddLicensePlates(new AddLicensePlatesParams()
                  {
                      ListId = listId,
                      LicensePlates = (new List<string>(licensePlates)).ConvertAll(plate => new LicensePlate
                      {
                          RegistrationNumber = plate
                      }).ToArray()
                  });
                    return true;
                }
                catch (ServiceFaultException fe)
                {
                    HandleException(fe, showErrorDialogOnFail);
                }
            }
            else if (showErrorDialogOnFail)
            {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionDialog(Strings.ErrorDialogCaption, 
                    new ExceptionDialogException(Strings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

        /// <summary>
        /// Deletes license plates.
        /// </summary>
        /// <param name="listId">License plate list id.</param>
        /// <param name="licensePlates">An array with license plates to delete.</param>
        /// <returns>Number of deleted license plates on success, otherwise 0 is returned.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public int DeleteLicensePlates(Guid listId, string[] licensePlates)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient wsClient = _clientManager.GetClient();
                    DeleteLicensePlatesResp resp = wsClient.DeleteLicensePlates(new DeleteLicensePlatesParams()
                    {
                        ListId = listId,
                        LicensePlates = (new List<string>(licensePlates)).ConvertAll(plate => new LicensePlate
                        {
                            RegistrationNumber = plate
                        }).ToArray()
                    });
                    // 0 is also returned on failure, so a 0 result cannot tell "nothing deleted"
                    // apart from a failed call.
                    return resp.Count;
                }
                catch (ServiceFaultException fe)
                {
                    HandleException(fe, false);
                }
            }
            return 0;
        }

        /// <summary>
        /// Gets license plate count in database.
        /// </summary>
        /// <param name="listId">License plate list id.</param>
        /// <param name="searchFilter">Search filter</param>
        /// <returns>License plate count on success, otherwise -1.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public int GetLicensePlateCount(Guid listId, string searchFilter)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    IPluginCommandClient wsClient = _clientManager.GetClient();
                    GetLicensePlateCountResp resp = wsClient.GetLicensePlateCount(new GetLicensePlateCountParams()
                    {
                        ListId = listId,
                        SearchFilter = searchFilter
                    });
                    return resp.Count;
                }
                catch (ServiceFaultException fe)
                {
                    HandleException(fe, false);
                }
            }
            // -1 separates a failed call from a list that has no matching plates.
            return -1;
        }

        /// <summary>
        /// Handles ServiceFaultException that could be thrown by e.g. GetLicensePlates and AddLicensePlates.
        /// </summary>
        /// <param name="faultException">Fault exception.</param>
        /// <param name="showErrorDialog">Set to true to show an error dialog on fail.</param>
        private void HandleException(ServiceFaultException faultException, bool showErrorDialog)
        {
            string message;

            // These three communication faults mark the connection as lost. Every later call on
            // this manager then returns its failure value at once, until IsConnected is set true
            // again.
            switch (faultException.ErrorCode)
            {
                case ErrorCode.ImageServerCommunicationError:
                    _connectionManager.IsConnected = false;
                    message = Strings.ErrorDialogImageServerConnectionFailed;
                    break;
                case ErrorCode.EventServerNotRegisteredError:
                    _connectionManager.IsConnected = false;
                    message = Strings.ErrorDialogEventServerNotRegistered;
                    break;
                case ErrorCode.EventServerCommunicationError:
                    _connectionManager.IsConnected = false;
                    message = Strings.ErrorDialogEventServerConnectionFailed;
                    break;
                // Other error codes leave the connection state unchanged.
                default:
                    message = Strings.ErrorDialogInternalError;
                    break;
            }
            // The inner exception's message is appended after a colon, e.g. "Outer message: Inner
            // message".
            string logMessage = faultException.Message + (faultException.InnerException != null ? ": " + faultException.InnerException.Message : "");
            // This is logged even when no dialog is shown.
            EnvironmentManager.Instance.Log(true, "LPR.LPListManager.", logMessage);
            if (showErrorDialog)
            {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionDialog(Strings.ErrorDialogCaption, new ExceptionDialogException(message));
            }
        }

        /// <summary>
        /// Renames license plate list.
        /// </summary>
        /// <remarks>
        /// Not supported on plugin admin side!
        /// </remarks>
        /// <param name="id">License plate list id.</param>
        /// <param name="name">New name.</param>
        public void RenameLicensePlateList(Guid id, string name)
        {
            // The remaining members complete ILicensePlateLists. On the admin side they throw
            // NotSupportedException, so only the methods above may be called.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds license plates.
        /// </summary>
        /// <remarks>
        /// Not supported on plugin admin side!
        /// </remarks>
        /// <param name="listId">License plate list id.</param>
        /// <param name="licensePlates">An array with license plates.</param>
        public int AddLicensePlates(Guid listId, string[] licensePlates)
        {
            // This public two-argument overload throws. Imports must use the internal
            // three-argument overload.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lookups license plate.
        /// </summary>
        /// <remarks>
        /// Not supported on plugin admin side!
        /// </remarks>
        /// <param name="licensePlate">License plate to lookup.</param>
        /// <returns></returns>
        public Guid[] LookupLicensePlate(string licensePlate)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Looksup license plates.
        /// </summary>
        /// <remarks>
        /// Not supported on plugin admin side!
        /// </remarks>
        /// <param name="licensePlates">An array with license plates to lookup.</param>
        /// <returns></returns>
        public LookupLicensePlateResult[] LookupLicensePlates(string[] licensePlates)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Looksup license plates and the unregistered plate list.
        /// </summary>
        /// <remarks>
        /// Not supported on plugin admin side!
        /// </remarks>
        /// <param name="licensePlates">An array with license plates to lookup.</param>
        /// <returns></returns>
        public Tuple<LookupLicensePlateResult[], LookupLicensePlateResult> LookupLicensePlatesWithUnregisteredPlateList(string[] licensePlates)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search license plate using filter.
        /// </summary>
        /// <remarks>
        /// Not supported on plugin admin side!
        /// </remarks>
        /// <param name="filter">Search filter.</param>
        /// <param name="userId">User id.</param>
        /// <returns>An array of events on success, otherwise null.</returns>
        public System.Threading.Tasks.Task<Tuple<EventLine[], Guid>> SearchLicensePlateEvents(SearchFilter filter, 
            EventServer.Authentication.Data.UserId userId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets indication of whether upgrade is in progress.
        /// </summary>
        public bool IsInitialized
        {
            // Always true here, so any caller waiting on this proceeds at once.
            get { return true; }
        }

        /// <summary>
        /// Initializes license plates list manager.
        /// </summary>
        /// <remarks>
        /// Not supported on plugin admin side!
        /// </remarks>
        /// <returns>True on success, otherwise false.</returns>
        public bool Init()
        {
            // Throws, so hosts must not call Init on this instance.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Closes license plates list manager.
        /// </summary>
        /// <remarks>
        /// Not supported on plugin admin side!
        /// </remarks>
        public void Close()
        {
            // Throws, so hosts must not call Close on this instance.
            throw new NotSupportedException();
        }
    }
}
