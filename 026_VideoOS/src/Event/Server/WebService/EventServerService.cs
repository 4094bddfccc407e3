/*
 * Base for the event server's WCF services: subclasses create their ServiceHost objects with the
 * helpers here and expose them through Hosts, and this class opens, closes and disposes them
 * together. Both helpers build the address from a format string with the machine name and the
 * WebServiceSettings port, attach metadata and throttling behaviours, and raise the serializer's
 * object-graph limit on every operation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.WebService
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    using ServiceHost = System.ServiceModel.ServiceHost;
    public abstract class EventServerService : IEventServerService
    {

        /// <summary>
        /// Enumerated by Open, Close and Dispose, so the hosts must already exist when any of those
        /// runs.
        /// </summary>
        protected abstract IEnumerable<ServiceHost> Hosts { get; }
        protected abstract string LogSuccessMessage { get; }

        protected abstract string GetLogErrorMessage(Exception exception);

        /// <summary>
        /// WebServiceSettings gives the value in milliseconds; for example 120000 becomes two
        /// minutes.
        /// </summary>
        protected virtual TimeSpan ReceiveTimeout
        {
            get
            {
                return TimeSpan.FromMilliseconds(WebServiceSettings.ReceiveTimeout);
            }
        }

        /// <summary>
        /// Applied to every operation's serializer by SetMaxItemsInObjectGraph; a subclass can
        /// override it to change the limit.
        /// </summary>
        protected virtual int MaxItemsInObjectGraph
        {
            // Default (in System.Runtime.Serialization.dll): 65535
            get
            {
                return 1000000;
            }
        }

        /// <summary>
        /// Opens the hosts in order. An AddressAccessDeniedException is logged and not rethrown,
        /// hosts opened before it stay open and the success message is skipped; any other exception
        /// reaches the caller.
        /// </summary>
        public void Open()
        {
            try
            {
                foreach (var host in Hosts)
                {
                    host.Open();
                }

                // A null or empty message suppresses the success log entry.
                var successMessage = LogSuccessMessage;
                if (!String.IsNullOrEmpty(successMessage))
                    Log.Info(this, successMessage);
            }
            catch (AddressAccessDeniedException e)
            {
                Log.Error(this, GetLogErrorMessage(e) + e.Message, e);
            }
        }

        public void Close()
        {
            // Only hosts in the Opened state are closed, so hosts that never opened or have
            // faulted are skipped.
            foreach (var host in Hosts.Where(h => h.State == CommunicationState.Opened))
            {
                host.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only on explicit disposal; every host is disposed whatever its state.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var host in Hosts)
                {
                    ((IDisposable) host).Dispose();
                }
            }
        }

        protected ServiceHost CreateServiceWithCredentials<T>(string url, string spnName, T commandCredentialsInstance, bool enableGetForMetadataBehaviour)
        {
            var fullUrlCredentials = new Uri(string.Format(CultureInfo.InvariantCulture, url, Environment.MachineName, WebServiceSettings.WebServicePort));
            var serviceHostCredentials = new ServiceHost(commandCredentialsInstance, fullUrlCredentials);
            var bindingCredentials = WebServiceUtils.CreateWSHttpBinding(SecurityMode.Message, ReceiveTimeout);
            var endPointCredentials = serviceHostCredentials.AddServiceEndpoint(typeof(T), bindingCredentials, fullUrlCredentials);
            // Replaces the endpoint address with one carrying the SPN identity built from spnName.
            endPointCredentials.Address = new EndpointAddress(fullUrlCredentials, EndpointIdentity.CreateSpnIdentity(spnName));

            var commandMetaBehaviorBackup = WebServiceUtils.CreateServiceMetadataBehavior();
            // Metadata over HTTP GET is switched on only when the caller asks for it.
            if (enableGetForMetadataBehaviour) 
                commandMetaBehaviorBackup.HttpGetEnabled = true;

            serviceHostCredentials.Description.Behaviors.Add(commandMetaBehaviorBackup);

            var throttlingBehavior = WebServiceUtils.CreateServiceThrottlingBehavior();
            serviceHostCredentials.Description.Behaviors.Add(throttlingBehavior);

            // Must come after AddServiceEndpoint, because it only touches endpoints already in the
            // description.
            SetMaxItemsInObjectGraph(serviceHostCredentials);

            WebServiceUtils.SetAddressFilterModeToPrefix(serviceHostCredentials);

            return serviceHostCredentials;
        }
        /// <summary>
        /// Same setup over a basic HTTP binding, with no SPN identity, no option for metadata over
        /// GET and no change to address filtering.
        /// </summary>
        protected ServiceHost CreateServiceWithToken<T>(string url, T commandCredentialsInstance)
        {
            var fullUrlCredentials = new Uri(string.Format(CultureInfo.InvariantCulture, url, Environment.MachineName, WebServiceSettings.WebServicePort));
            var serviceHostCredentials = new ServiceHost(commandCredentialsInstance, fullUrlCredentials);
            var bindingCredentials = WebServiceUtils.CreateBasicHttpBinding(ReceiveTimeout);
            serviceHostCredentials.AddServiceEndpoint(typeof(T), bindingCredentials, fullUrlCredentials);

            ServiceMetadataBehavior commandMetaBehaviorBackup = WebServiceUtils.CreateServiceMetadataBehavior();

            serviceHostCredentials.Description.Behaviors.Add(commandMetaBehaviorBackup);

            var throttlingBehavior = WebServiceUtils.CreateServiceThrottlingBehavior();
            serviceHostCredentials.Description.Behaviors.Add(throttlingBehavior);
            SetMaxItemsInObjectGraph(serviceHostCredentials);

            return serviceHostCredentials;
        }

        /// <summary>
        /// Operations without a DataContractSerializerOperationBehavior are left as they are.
        /// </summary>
        private void SetMaxItemsInObjectGraph(ServiceHostBase host)
        {
            foreach (var endPoint in host.Description.Endpoints)
            {
                foreach (var operation in endPoint.Contract.Operations)
                {
                    var dataContractBehavior =
                        operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as
                            DataContractSerializerOperationBehavior;

                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = MaxItemsInObjectGraph;
                    }
                }
            }
        }

    }
}
