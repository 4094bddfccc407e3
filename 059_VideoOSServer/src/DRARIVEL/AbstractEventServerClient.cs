using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Services;

namespace VideoOS.Server.DRARIVEL
{
    /// <summary>
    /// Base for web-service clients to the event service. Subclasses own the concrete client; Retry
    /// relies on State, CloseClient and RecreateClient to reopen a faulted channel.
    /// </summary>
    internal abstract class AbstractEventServerClient
    {
        protected abstract void RecreateClient();
        protected abstract void CloseClient();
        /// <summary>
        /// Communication state of the client.
        /// </summary>
        public abstract CommunicationState State { get; }

        /// <summary>
        /// Upper bound applied to MaxItemsInObjectGraph on every operation, so large replies are
        /// not rejected by the serializer.
        /// </summary>
        private const int MAX_ITEMS = 1000000;
        /// <summary>
        /// Number of tries, including the first, used by the Retry overloads without a count.
        /// </summary>
        private const int DEFAULT_RETRY_COUNT = 3;

        /// <summary>
        /// Address of the current Event Server.
        /// </summary>
        protected Uri EventServerAddress
        {
            get
            {
                // Only the first registered address is used; null when the service is not
                // registered or has no addresses.
                VideoOS.Common.Integration.Configuration.RegisteredServer registeredServer = GetEventServerRegistration();
                if (registeredServer is not null && registeredServer.Addresses.Length > 0)
                    return ClientAddress(new Uri(registeredServer.Addresses[0].URL));
                return null;
            }
        }

        /// <summary>
        /// Address of the API Gateway that is routing to the current Event Server.
        /// </summary>
        protected Uri GatewayServerAddress
        {
            get
            {
                RegisteredServer registeredServer = GetGatewayServerRegistration();
                if (registeredServer is not null && registeredServer.Addresses.Length > 0)
                    return ClientAddress(new Uri(registeredServer.Addresses[0].URL));
                return null;
            }
        }

        /// <summary>
        /// Obtains server information from the specified registered service type
        /// </summary>
        /// <param name="serviceType">The registered service type to look for</param>
        /// <returns>RegisteredServer object.</returns>
        internal static VideoOS.Common.Integration.Configuration.RegisteredServer GetServerRegistration(System.Guid serviceType)
        {
            // Stays null when no registered server of the given type exists, so callers must check
            // for null.
            VideoOS.Common.Integration.Configuration.RegisteredServer reg = null;

            // A new configuration manager is built on each call, so every lookup reads the current
            // registrations.
            using (ConfigurationManager cm = new ConfigurationManager(new ConfigurationDataSetLoader(Server.Instance.Data)))
            {
                foreach (VideoOS.Common.Integration.Configuration.RegisteredServer regserv in cm.RegisteredServers.Values)
                {
                    if (regserv.Type.Equals(serviceType))
                    {
                        reg = regserv;
                        // The first match in the dictionary's enumeration order wins if several
                        // servers share a type.
                        break;
                    }
                }
            }

            return reg;
        }            

        internal static VideoOS.Common.Integration.Configuration.RegisteredServer GetGatewayServerRegistration()
        {
            return GetServerRegistration(ServiceTypes.ServiceType_GatewayService);
        }

        internal static VideoOS.Common.Integration.Configuration.RegisteredServer GetEventServerRegistration()
        {
            return GetServerRegistration(ServiceTypes.ServiceType_EventServerService);
        }


        /// <summary>
        /// Opens the client.
        /// </summary>
        public void Open()
        {
            RecreateClient();
        }

        /// <summary>
        /// Closes the client.
        /// </summary>
        public void Close()
        {
            CloseClient();
        }

        /// <summary>
        /// Releases all client resources. Client instance is no longer usable after this method has been called.
        /// </summary>
        /// <param name="client">Client reference</param>
        /// <typeparam name="T">Service interface</typeparam>
        protected static void ShutdownClient<T>(ClientBase<T> client) where T : class
        {
            // A null client is ignored so callers can shut down a client that was never created.
            if (client == null)
                return;

            // Close is tried first; Abort is the fallback whenever Close throws or leaves the
            // client in any state other than Closed.
            try
            {
                // If State == Faulted, that would rethrow the fault.
                if (client.State != CommunicationState.Faulted)
                    client.Close();
            }
            catch (CommunicationObjectFaultedException)
            {
                client.Abort();
            }
            catch (TimeoutException)
            {
                client.Abort();
            }
            finally
            {
                // Runs even after a successful Close; an exception type not caught above still
                // propagates after this abort.
                if (client.State != CommunicationState.Closed)
                    client.Abort();
            }
        }

        /// <summary>
        /// Raises the maximum number of items allowed in the object graph for every operation of the client.
        /// </summary>
        /// <param name="client">Client reference</param>
        /// <typeparam name="T">Service interface</typeparam>
        protected static void EnsureLargeObjectGraphsAllowed<T>(ClientBase<T> client) where T : class
        {
            if (client == null)
                return;

            // Operations without a DataContractSerializerOperationBehavior are left unchanged.
            foreach (OperationDescription operation in client.Endpoint.Contract.Operations)
            {
                if (operation.Behaviors.Find< DataContractSerializerOperationBehavior>() is DataContractSerializerOperationBehavior dcs)
                    dcs.MaxItemsInObjectGraph = MAX_ITEMS;
            }
        }

        /// <summary>
        /// Executes a function and retries it for a number of times if a communication issue occurs. Retrying is a good strategy in cases that are likely transient issues, but is not as useful in cases that can't be fixed by reopening the communication channel.
        /// </summary>
        /// <param name="call">Client web service call</param>
        /// <typeparam name="T">Client web service return value type</typeparam>
        /// <returns>return value of the web service call</returns>
        protected T Retry<T>(Func<T> call)
        {
            return Retry(call, DEFAULT_RETRY_COUNT);
        }

        /// <summary>
        /// Executes a method and retries it for a number of times if a communication error occurs. Retrying is a good strategy in cases that are likely transient issues, but is not as useful in cases that can't be fixed by reopening the communication channel.
        /// </summary>
        /// <param name="call">Client web service call</param>
        /// <typeparam name="T">Client web service return value type</typeparam>
        /// <param name="retryCount">The number of tries.</param>
        /// <returns>return value of the web service call</returns>
        protected T Retry<T>(Func<T> call, int retryCount)
        {
            // retryCount is the total number of tries. Zero or a negative value skips the call and
            // returns default(T).
            var i = retryCount;
            while (i-- > 0)
            {
                try
                {
                    if (call != null)
                        return call();
                    // A null call throws here and propagates without a retry.
                    throw new ArgumentException("Call function is null");
                }
                catch (FaultException)
                {
                    // No retrying on a fault exception.
                    throw;
                }
                catch (TimeoutException)
                {
                    // No retrying on a timeout exception.
                    throw;
                }
                catch (CommunicationException)
                {
                    // Only a CommunicationException that leaves the channel Faulted is retried,
                    // and never on the last try. Example: with 3 tries the call runs at most 3
                    // times, with 2 reopens in between.
                    if (i == 0 || (State != CommunicationState.Faulted))
                        throw;

                    // The faulted client is shut down before a new one is created, so two clients
                    // never coexist.
                    CloseClient();  // This ensures that the client is aborted.
                    RecreateClient();
                }
            }
            // Reached only when the loop body never runs, that is when retryCount is 0 or less.
            return default(T);
        }

        /// <summary>
        /// Executes a method and retries it for a number of times if a communication error occurs. Retrying is a good strategy in cases that are likely transient issues, but is not as useful in cases that can't be fixed by reopening the communication channel.
        /// </summary>
        /// <param name="call">Client web service call</param>
        protected void Retry(Action call)
        {
            Retry(call, DEFAULT_RETRY_COUNT);
        }

        /// <summary>
        /// Executes a method and retries it for a number of times if a communication error occurs. Retrying is a good strategy in cases that are likely transient issues, but is not as useful in cases that can't be fixed by reopening the communication channel.
        /// </summary>
        /// <param name="call">Client web service call</param>
        /// <param name="retryCount">The number of tries.</param>
        protected void Retry(Action call, int retryCount)
        {
            // Same retry rules as the generic overload; with zero or fewer tries the call is never
            // made and nothing is thrown.
            var i = retryCount;
            while (i-- > 0)
            {
                try
                {
                    if (call != null)
                        call();
                    else
                        throw new ArgumentException("Call function is null");
                    // Leaves the loop after the first successful call so it is not repeated.
                    break;
                }
                catch (FaultException)
                {
                    // No retrying on a fault exception.
                    throw;
                }
                catch (TimeoutException)
                {
                    // No retrying on a timeout exception.
                    throw;
                }
                catch (CommunicationException)
                {
                    if (i == 0 || (State != CommunicationState.Faulted))
                        throw;

                    CloseClient();
                    RecreateClient();
                }
            }
        }

        /// <summary>
        /// Maps the registered server URL to the endpoint this client talks to.
        /// </summary>
        protected abstract Uri ClientAddress(Uri eventServerAddress);
    }
}
