/*
 * Reads request data from the current WCF OperationContext for the claims authentication and
 * authorization managers. AuthorizationHeaderValue returns the raw Authorization header of the
 * incoming HTTP request. CollectCurrentActionClaims gathers the ClaimRequirementAttribute
 * instances (ScopeRequirementAttribute included) from the service class and from the method that
 * implements the called operation, then turns them into required claims. Both members throw
 * InvalidOperationException when no OperationContext is current. Results are cached per action in
 * a static dictionary, so the reflection runs once for each action string in the process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Claims;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using static System.FormattableString;

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    /// <summary>
    /// Handles interacts with the WCF operation context.
    /// </summary>
    internal class OperationContextHelper : IOperationContextHelper
    {
        /// <summary>
        /// Static and shared by every helper instance and service in the process. It is keyed by
        /// the action string alone, and its entries are never removed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Claim[]> ClaimCache = new ConcurrentDictionary<string, Claim[]>();

        /// <inheritdoc />
        public string AuthorizationHeaderValue
        {
            get
            {
                // Checked first, because the code below dereferences OperationContext.Current.
                ThrowIfOperationContextUnavailable();

                HttpRequestMessageProperty httpRequestProperty =
                    (HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[
                        HttpRequestMessageProperty.Name];

                // The header indexer returns null when the header is absent.
                // OpenIdClaimsAuthenticationManager treats null as "no principal".
                return httpRequestProperty.Headers[HttpRequestHeader.Authorization];
            }
        }

        /// <inheritdoc />
        public Claim[] CollectCurrentActionClaims(string action, string resource)
        {
            ThrowIfOperationContextUnavailable();

            // A cache hit returns the stored array itself, with no lookup or reflection.
            if (ClaimCache.TryGetValue(action, out Claim[] cachedResult))
            {
                return cachedResult;
            }

            // Matches the incoming action against the dispatch runtime's operations. An action
            // with no operation is a hard error, not an empty requirement.
            DispatchOperation dispatchOperation = OperationContext.Current.EndpointDispatcher.DispatchRuntime.Operations.FirstOrDefault(o => o.Action == action);
            if (dispatchOperation == null)
            {
                throw new InvalidOperationException(
                    Invariant($"Expected to find a {nameof(DispatchOperation)} corresponding to the action {action} on {resource}."));
            }

            Type contractImplementatingType = OperationContext.Current.Host.Description.ServiceType;
            // Passing true to GetCustomAttributes also returns attributes declared on base
            // classes. Class-level requirements go first in the list.
            var claimRequirementAttributes = contractImplementatingType
                .GetCustomAttributes(typeof(ClaimRequirementAttribute), true)
                .Select(o => o as ClaimRequirementAttribute).ToList();

            IEnumerable<ClaimRequirementAttribute> operationRequirementAttributes = FindImplementationMethod(contractImplementatingType, dispatchOperation)
                .GetCustomAttributes(typeof(ClaimRequirementAttribute), true)
                .Select(o => o as ClaimRequirementAttribute);

            // Method-level requirements are appended after the class-level ones. For example, a
            // class with [ScopeRequirement("a")] and a method with
            // [ClaimRequirement("role","admin")] give the claims scope=a and role=admin, in that
            // order.
            claimRequirementAttributes.AddRange(operationRequirementAttributes);

            Claim[] resultRequiredClaims = claimRequirementAttributes.Select(requiredScopesAttribute => requiredScopesAttribute.RequiredClaim).ToArray();

            // TryAdd lets concurrent first calls race safely. The first array stored stays in the
            // cache, and each caller returns the array it built.
            ClaimCache.TryAdd(action, resultRequiredClaims);
            return resultRequiredClaims;
        }

        /// <summary>
        /// Maps the dispatch operation back to the MethodInfo on the implementing class, since the
        /// attributes are read from that method.
        /// </summary>
        private static MethodInfo FindImplementationMethod(Type implementationType, DispatchOperation dispatchOperation)
        {
            EndpointDispatcher endpointDispatcher = OperationContext.Current.EndpointDispatcher;
            // Selects the host endpoint whose contract name and namespace match the current
            // dispatcher, then looks up the operation by name. First throws if no endpoint has the
            // operation.
            OperationDescription operationDescription = OperationContext.Current.Host.Description.Endpoints
                .Where(e => e.Contract.Name == endpointDispatcher.ContractName && e.Contract.Namespace == endpointDispatcher.ContractNamespace)
                .Select(e => e.Contract.Operations.Find(dispatchOperation.Name))
                .First(o => o != null);
            // Takes the synchronous method first, then the Task-based one, then the Begin method
            // of the async pattern.
            MethodInfo contractMethod = operationDescription.SyncMethod ?? operationDescription.TaskMethod ?? operationDescription.BeginMethod;
            // When the contract is declared on the class itself, the contract method is already
            // the implementation.
            if (!contractMethod.DeclaringType.IsInterface)
            {
                return contractMethod;
            }

            // GetInterfaceMap pairs each interface method with its implementation at the same
            // index. Explicit interface implementations are found this way too.
            InterfaceMapping map = implementationType.GetInterfaceMap(contractMethod.DeclaringType);
            return map.TargetMethods[Array.IndexOf(map.InterfaceMethods, contractMethod)];
        }

        private static void ThrowIfOperationContextUnavailable()
        {
            if (OperationContext.Current == null)
            {
                throw new InvalidOperationException(Invariant($"{nameof(OperationContext)} is not available in the current context."));
            }
        }
    }
}
