/*
 * Runs a plugin registration over a set of endpoint configurations. Initialize creates one plugin
 * instance per endpoint through the activator, initializing legacy instances at once, and caches
 * the outcome so later calls reuse it. Register then pre-executes instances until one fails,
 * executes per endpoint while tolerating warnings, runs an optional inner registration, and always
 * post-executes the instances that were pre-executed. Exceptions thrown by plugin code are logged
 * and turned into the status code int.MaxValue. Subclasses supply the per-target steps and the
 * mapping from StatusCode to their TResult.
 */
using System;
using System.Collections.Generic;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    using System.Diagnostics.CodeAnalysis;
    using VideoOS.ServerConfigurator.CertificateRegistration;

    /// <summary>
    /// TResult is a struct so the cached initialize result can be held as a nullable. Both results
    /// written to the shared dictionary use typeof(TResult) as key.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1005:AvoidExcessiveParametersOnGenericTypes",
        Justification = "That's what is needed")]
    public abstract class RegistrationBase<TEndpointConfiguration, TInterface, TResult> : IRegistration<TInterface>, IInnerRegistration
        where TInterface : class
        where TResult : struct
        where TEndpointConfiguration : EndpointConfiguration
    {
        readonly IEnumerable<TEndpointConfiguration> _endpoints;
        readonly ILogger _registrationLogger;
        readonly Interfaces.ILogger _logger;
        private readonly IInnerRegistration _innerRegistration;

        /// <summary>
        /// Null until the first Initialize, then reused for every later call.
        /// </summary>
        private TResult? _initializeresult;
        /// <summary>
        /// Endpoint Id to plugin instance, filled by Initialize and read by Register. A later
        /// endpoint with a duplicate Id replaces the earlier instance.
        /// </summary>
        private Dictionary<Guid, TInterface> _interfaces;

        protected RegistrationBase(IEnumerable<TEndpointConfiguration> endpoints, ILogger registrationLogger, Interfaces.ILogger logger, IInnerRegistration innerRegistration)
        {
            _endpoints = endpoints;
            _registrationLogger = registrationLogger;
            _logger = logger;
            _innerRegistration = innerRegistration;
        }

        protected virtual ICompatibilityProvider CompatibilityProvider => DefaultCompatibilityProvider.Instance;

        protected abstract TResult ResultFromStatusCode(StatusCode statusCode);
        protected abstract bool IsSuccess(TResult result);
        /// <summary>
        /// Returning null for an endpoint skips it entirely and leaves the status unchanged.
        /// </summary>
        protected abstract ImplementationDefinition ImplementationDefinition(TEndpointConfiguration endpointConfiguration);

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We don't know which exceptions to expect from the plugins")]
        private StatusCode LocalExecuteInitialize(TInterface @interface, Interfaces.ILogger logger, ILogger registrationLogger)
        {
            try
            {
                return ExecuteInitialize(@interface, registrationLogger);
            }
            catch (Exception e)
            {
                logger.LogError($"Could not initialize Registrar : {@interface.GetType()}. Initialize method threw exception: {e}.");
                return (StatusCode)int.MaxValue;
            }
        }

        /// <summary>
        /// A second call returns the cached result without creating instances again and without
        /// calling the inner registration's Initialize again.
        /// </summary>
        public virtual bool Initialize(Dictionary<Type, object> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException(nameof(results));
            }

            if (_initializeresult.HasValue)
            {
                return IsSuccess(_initializeresult.Value);
            }

            // Passing false stops creation at the first failing endpoint. Instances stored before
            // the failure stay in the dictionary.
            _interfaces = GetEndpointInterfaces(_endpoints, _logger, false, out var statusCode);
            _initializeresult = ResultFromStatusCode(statusCode);
            // GetType on a nullable that holds a value returns the underlying type, so the key is
            // typeof(TResult).
            results[_initializeresult.GetType()] = _initializeresult;

            var result = IsSuccess(_initializeresult.Value);
            if (result && _innerRegistration != null)
            {
                // The inner registration is initialized only after this one succeeds. Its failure
                // makes the call return false but does not change the cached result.
                if (!_innerRegistration.Initialize(results))
                {
                    return false;
                }
            }

            return result;
        }

        public virtual RegistrationResult Register()
        {
            // Each call collects results in a fresh dictionary that is wrapped into the returned
            // RegistrationResult.
            var results = new Dictionary<Type, object>();
            Register(results);
            return new RegistrationResult(results);
        }

        public virtual bool Register(Dictionary<Type, object> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException(nameof(results));
            }

            if (!Initialize(results))
            {
                return false;
            }

            // Targets are recorded before their pre-execute runs, so a target whose pre-execute
            // fails is still post-executed.
            var (result, preRegisteredTargets) = PreExecute(_interfaces);
            if (IsSuccess(result))
            {
                result = Execute(_endpoints, _interfaces);
            }

            var innerResult = true;
            if (IsSuccess(result) && _innerRegistration != null)
            {
                innerResult = _innerRegistration.Register(results);
            }

            // Post-execute runs even when an earlier step failed. This gives every pre-executed
            // target its cleanup step.
            var postResult = PostExecute(preRegisteredTargets);
            // A post-execute failure replaces only a successful result, so the first failure in
            // the run is the one reported.
            if (!IsSuccess(postResult) && IsSuccess(result))
            {
                result = postResult;
            }

            // Overwrites the entry stored by Initialize under the same typeof(TResult) key.
            results[result.GetType()] = result;
            return IsSuccess(result) && innerResult;
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We don't know which exceptions to expect from the plugins")]
        private Status LocalPostExecute(TInterface target)
        {
            try
            {
                return PostExecute(target);
            }
            catch (Exception e)
            {
                _logger.LogError($"Could not post-execute Registrar : {target.GetType()}. Post-Execute method threw exception: {e}.");
                return Status.ErrorStatus((StatusCode)int.MaxValue);
            }
        }

        private TResult PostExecute(IEnumerable<TInterface> preRegisteredTargets)
        {
            // Post-executes every target regardless of failures and reports the first failing
            // code.
            return ResultFromStatusCode(ForEach(preRegisteredTargets, target => LocalPostExecute(target)));
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We don't know which exceptions to expect from the plugins")]
        private Status LocalExecute(TInterface target, TEndpointConfiguration endpoint)
        {
            try
            {
                return Execute(target, endpoint);
            }
            catch (Exception e)
            {
                _logger.LogError($"Could not execute Registrar : {target.GetType()}. Execute method threw exception: {e}.");
                return Status.ErrorStatus((StatusCode)int.MaxValue);
            }
        }

        private TResult Execute(IEnumerable<TEndpointConfiguration> endpoints, Dictionary<Guid, TInterface> interfaces)
        {
            // Endpoints are visited in configuration order, and each is paired with the instance
            // stored under its Id.
            var result = WhileSuccessOrWarning(endpoints, interfaces, (target, endpoint) => LocalExecute(target, endpoint));
            return ResultFromStatusCode(result);
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We don't know which exceptions to expect from the plugins")]
        private Status LocalPreExecute(TInterface target)
        {
            try
            {
                return PreExecute(target);
            }
            catch (Exception e)
            {
                _logger.LogError($"Could not pre-execute Registrar : {target.GetType()}. Pre-Execute method threw exception: {e}.");
                return Status.ErrorStatus((StatusCode)int.MaxValue);
            }
        }

        private (TResult, IEnumerable<TInterface>) PreExecute(
            Dictionary<Guid, TInterface> interfaces)
        {
            var preRegisteredTargets = new List<TInterface>();
            // Stops at the first failing target. For example, if the second of three fails, the
            // list holds the first two and the third is never pre-executed.
            var result = WhileSuccess(
                interfaces.Values,
                (target) =>
                {
                    preRegisteredTargets.Add(target);
                    return LocalPreExecute(target);
                });

            return (ResultFromStatusCode(result), preRegisteredTargets);
        }

        protected abstract StatusCode ExecuteInitialize(TInterface target, ILogger registrationLogger);
        protected abstract Status PostExecute(TInterface target);
        protected abstract Status Execute(TInterface target, TEndpointConfiguration endpoint);
        protected abstract Status PreExecute(TInterface target);

        /// <summary>
        /// Maps each listed StatusCode to the RegisterClientStatus of the same name. Any other
        /// value, such as the int.MaxValue code used for exceptions, falls to the default branch
        /// and throws.
        /// </summary>
        static RegisterClientStatus RegisterClientStatusFromStatusCode(StatusCode result)
        {
            switch (result)
            {
                case StatusCode.Success:
                    return RegisterClientStatus.Success;
                case StatusCode.Warning:
                    return RegisterClientStatus.Warning;
                case StatusCode.NotSupported:
                    return RegisterClientStatus.NotSupported;
                case StatusCode.NotAdmin:
                    return RegisterClientStatus.NotAdmin;
                case StatusCode.UnknownEnvironment:
                    return RegisterClientStatus.UnknownEnvironment;
                case StatusCode.Error:
                    return RegisterClientStatus.Error;
                default:
                    throw new InvalidOperationException($"Unexpected value {result}");
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We don't know which exceptions to expect from the plugins")]
        private static (StatusCode, TInterface, bool) CreateInstance(
            Interfaces.ILogger logger,
            IRegistrationActivator activator,
            ImplementationDefinition implementationDefinition,
            ICompatibilityProvider compatibilityProvider)
        {
            var result = StatusCode.Success;
            TInterface instance = null;
            var legacyVersion = false;
            try
            {
                // Loads the type named by the definition from its file location. The activator
                // reports through legacyVersion whether the plugin needs a separate initialize
                // call.
                instance = activator.CreateInstance<TInterface>(
                    implementationDefinition.AssemblyQualifiedName,
                    implementationDefinition.FileLocation,
                    logger,
                    out legacyVersion,
                    compatibilityProvider);
            }
            catch (Exception e)
            {
                logger.LogError(
                    $"Could not create endpoint Registrar : {implementationDefinition.AssemblyQualifiedName} in location {implementationDefinition.FileLocation}. Constructor threw exception: {e}.");
                // On an exception the returned instance is null, and only the error code tells
                // callers not to use it.
                result = (StatusCode)int.MaxValue;
            }

            return (result, instance, legacyVersion);
        }

        /// <summary>
        /// Returns Success for an empty sequence; otherwise it returns the code of the first
        /// non-success, or the last success.
        /// </summary>
        private static StatusCode WhileSuccess(
            IEnumerable<TInterface> endpointInterfaces,
            Func<TInterface, Status> function)
        {
            var result = StatusCode.Success;
            foreach (var target in endpointInterfaces)
            {
                result = function(target).StatusCode;
                if (!result.IsSuccess())
                {
                    return result;
                }
            }

            return result;
        }

        protected virtual IRegistrationActivator RegistrationActivator => Common.Activator.Instance;

        /// <summary>
        /// The out result is overwritten for each endpoint processed. With contiueOnError it
        /// therefore reports the last endpoint's code, not the worst one.
        /// </summary>
        private Dictionary<Guid, TInterface> GetEndpointInterfaces(
            IEnumerable<TEndpointConfiguration> endpoints,
            Interfaces.ILogger logger,
            bool contiueOnError,
            out StatusCode result)
        {
            var interfaces = new Dictionary<Guid, TInterface>();
            result = StatusCode.Success;
            foreach (var endpoint in endpoints)
            {
                var implementationDefinition = ImplementationDefinition(endpoint);
                if (implementationDefinition == null)
                {
                    continue;
                }

                var createInstanceResult = CreateInstance(logger, RegistrationActivator, implementationDefinition, CompatibilityProvider);
                result = createInstanceResult.Item1;
                var instance = createInstanceResult.Item2;

                if (createInstanceResult.Item3)
                {
                    // Legacy plugins are initialized right after creation, and an initialize
                    // failure keeps the instance out of the dictionary just like a creation
                    // failure.
                    if (result.IsSuccess())
                    {
                        result = LocalExecuteInitialize(instance, logger, _registrationLogger);
                    }

                    if (result.IsSuccess())
                    {
                        interfaces[endpoint.Id] = instance;
                    }
                    else if (!contiueOnError)
                    {
                        break;
                    }
                }
                else
                {
                    // Non-legacy instances are stored only when creation succeeds.
                    if (result.IsSuccess())
                    {
                        interfaces[endpoint.Id] = instance;
                    }
                    else if (!contiueOnError)
                    {
                        break;
                    }
                }
            }

            return interfaces;
        }

        /// <summary>
        /// Endpoints without an instance are skipped. A code that fails IsSuccess but passes
        /// IsWarning is remembered, and the loop goes on, while any other failure returns at once.
        /// For example, if the statuses are success, warning and success and warning codes fail
        /// IsSuccess, the warning is returned. With several warnings the last one wins.
        /// </summary>
        private static StatusCode WhileSuccessOrWarning(
            IEnumerable<TEndpointConfiguration> endpoints,
            Dictionary<Guid, TInterface> interfaces,
            Func<TInterface, TEndpointConfiguration, Status> function)
        {
            var status = Status.SuccessStatus();

            Status savedStatus = null;
            foreach (var endpoint in endpoints)
            {
                if (interfaces.ContainsKey(endpoint.Id))
                {
                    var target = interfaces[endpoint.Id];
                    status = function(target, endpoint);

                    if (!status.StatusCode.IsSuccess())
                    {
                        if (status.StatusCode.IsWarning())
                        {
                            savedStatus = status;
                        }
                        else
                        {
                            return status.StatusCode;
                        }
                    }
                }
            }

            if (savedStatus != null)
            {
                return savedStatus.StatusCode;
            }

            // No endpoints, or none with an instance, leaves the initial success status.
            return status.StatusCode;
        }

        /// <summary>
        /// Unlike WhileSuccess, this visits every item. For example, the sequence Success, Error A,
        /// Error B yields A.
        /// </summary>
        private static StatusCode ForEach<T>(
            IEnumerable<T> endpointInterfaces,
            Func<T, Status> function)
        {
            var result = StatusCode.Success;
            foreach (var target in endpointInterfaces)
            {
                var tmpResult = function(target).StatusCode;
                if (!tmpResult.IsSuccess() && result.IsSuccess())
                {
                    result = tmpResult;
                }
            }

            return result;
        }
    }
}
