/*
 * Wraps license plate match-list operations as calls on a plugin command client: adding,
 * modifying, listing and deleting lists, and adding, listing, deleting and clearing the plates in
 * them. Each public operation builds a params object and hands a lambda to Get, which runs it
 * through the provider's client with CallWithRetry. That call passes the lambda the client and a
 * string, which the lambda forwards as the first argument of the call. A ServiceFaultException
 * from the call is logged, the provider's client is closed, and the fault is thrown again, or
 * replaced by NotSupportedException when its inner exceptions show an HTTP 503 protocol error.
 */
using System;
using System.Linq;
using VideoOS.Utilities.Validation;

using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;

using VideoOS.Management.Server.ConfigurationApi.BehaviorExtensions;
using VideoOS.Platform;

using static System.Net.WebExceptionStatus;
using static VideoOS.Utilities.Validation.ValidationExtensions;

using ServerTooBusyException = System.ServiceModel.ServerTooBusyException;
using WebException = System.Net.WebException;

namespace VideoOS.Management.Server.ConfigurationApi.LprClient
{
    internal class LPRMatchListClient : ILPRMatchListClient
    {
        private readonly IPluginCommandClientProvider _clientProvider;
        /// <summary>
        /// A factory rather than an instance: HandleError invokes it on each failure to get the
        /// EnvironmentManager used for logging.
        /// </summary>
        private readonly Func<EnvironmentManager> _environmentManager;

        public LPRMatchListClient(IPluginCommandClientProvider clientProvider, Func<EnvironmentManager> environmentManager)
        {
            clientProvider.NullCheck();
            environmentManager.NullCheck();
            _clientProvider = clientProvider;
            _environmentManager = environmentManager;
        }

        /// <summary>
        /// Only passes the request context on to DRARIVELFactory.CheckAndInitialize; no other
        /// member here calls it, so callers decide when it runs.
        /// </summary>
        public void CheckInit(IGeminiRequestContext requestContext)
        {
            DRARIVELFactory.CheckAndInitialize(requestContext);
        }

        public AddLicensePlateListResp AddLicensePlateList(Guid listId, string name)
        {
            return Get(
                (client, token) => client.AddLicensePlateList(
                    token,
                    new AddLicensePlateListParams()
                    {
                        Id = listId,
                        Name = name,
                    }));
        }

        public DeleteLicensePlateListResp DeleteLicensePlateList(Guid listId)
        {
            return Get(
                (client, token) => client.DeleteLicensePlateList(
                    token,
                    new DeleteLicensePlateListParams()
                    {
                        Id = listId,
                    }));
        }

        public LicensePlateList[] GetLicensePlateLists()
        {
            return Get(
                    (client, token) => client.GetLicensePlateLists(token, new GetLicensePlateListsParams()).LicensePlateLists);
        }

        public LicensePlateList GetLicensePlateList(Guid listId)
        {
            // Fetches every list from the server and searches them locally; returns null rather
            // than throwing when no list has the given id.
            return GetLicensePlateLists().FirstOrDefault(s => s.Id == listId);
        }

        public LicensePlateInfo[] GetLicensePlates(
            Guid listId,
            string searchFilter,
            int maxResult = int.MaxValue,
            int startIndex = 0)
        {
            // The defaults ask for all plates from the first one, since int.MaxValue is sent as
            // Count and 0 as StartIndex.
            searchFilter.NullCheck();
            return Get(
                (client, token) => client.GetLicensePlates(
                    token,
                    new GetLicensePlatesParams()
                    {
                        ListId = listId,
                        StartIndex = startIndex,
                        Count = maxResult,
                        SearchFilter = searchFilter,
                    }).LicensePlateInfos);
        }

        public ModifyLicensePlateListResp ModifyLicensePlateList(
            Guid listId,
            string name,
            FQID[] triggerEvents,
            LicensePlatePropertyDefinition[] customFields)
        {
            name.NullCheck();
            triggerEvents.NullCheck();
            customFields.NullCheck();

            return Get(
                (client, token) => client.ModifyLicensePlateList(
                    token,
                    new ModifyLicensePlateListParams()
                    {
                        Id = listId,
                        Name = name,
                        TriggerEvents = triggerEvents,
                        PropertyDefinitions = customFields,
                    }));
        }

        public AddLicensePlatesResp AddLicensePlates(Guid listId, LicensePlateInfo[] licensePlates)
        {
            licensePlates.NullCheck();

            return Get(
                (client, token) => client.AddLicensePlates(
                    token,
                    new AddLicensePlatesParams()
                    {
                        ListId = listId,
                        LicensePlateInfos = licensePlates,
                    }));
        }

        public DeleteLicensePlatesResp DeleteLicensePlates(Guid listId, LicensePlate[] licensePlates)
        {
            licensePlates.NullCheck();

            return Get(
                (client, token) => client.DeleteLicensePlates(
                    token,
                    new DeleteLicensePlatesParams()
                    {
                        ListId = listId,
                        LicensePlates = licensePlates,
                    }));
        }

        public ClearLicensePlatesResp DeleteAllLicensePlates(Guid listId)
        {
            return Get(
                (client, token) => client.ClearLicensePlates(
                    token,
                    new ClearLicensePlatesParams()
                    {
                        ListId = listId,
                    }));
        }

        /// <summary>
        /// Only ServiceFaultException is handled; any other exception from the call propagates
        /// without logging and without closing the client.
        /// </summary>
        private TResult Get<TResult>(Func<PluginCommandClient, string, TResult> caller) where TResult : class
        {
            try
            {
                return _clientProvider.Client.CallWithRetry(caller);
            }
            catch (ServiceFaultException ex)
            {
                // HandleError ends in Rethrow, which always throws, so control leaves from inside
                // it and this throw is only reached by the compiler's analysis.
                throw HandleError(ex);
            }
        }

        private Exception HandleError(Exception ex)
        {
            // The message is logged before Close, so it is recorded even if closing the client
            // fails.
            _environmentManager.Invoke().Log(true, nameof(LPRMatchListClient), ex.Message);
            _clientProvider.Close();
            return Rethrow(ex);
        }

        /// <summary>
        /// Never returns normally: it throws either the NotSupportedException or the original
        /// exception, so its return type only serves the throw expression in Get.
        /// </summary>
        private static Exception Rethrow(Exception ex)
        {
            if (IsLprPluginNotFoundException(ex))
            {
                throw new NotSupportedException("You have to install the LPR plugin to support this feature");
            }
            throw ex;
        }

        private static bool IsLprPluginNotFoundException(Exception ex)
        {
            // Matches only the chain ServiceFaultException, then ServerTooBusyException, then
            // WebException; any other shape, including a missing inner exception, counts as not
            // found.
            if(!(ex.InnerException is ServerTooBusyException httpEx))
            {
                return false;
            }

            if(!(httpEx.InnerException is WebException webEx))
            {
                return false;
            }

            // Both conditions must hold: a ProtocolError status and "(503)" in the message. A
            // ProtocolError reporting (404), or a timeout, rethrows the original fault.
            return webEx.Status == ProtocolError && webEx.Message.Contains("(503)");
        }
    }
}
