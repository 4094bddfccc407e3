/*
 * Supplies the WCF parts for the two OAuth modes: a basic HTTP binding with or without TLS, an
 * endpoint address taken from the URL, and endpoint setup. Any other mode gets a null binding from
 * GetBinding and a NotImplementedException from GetEndpointAddress. The derived helper therefore
 * handles the legacy modes first and passes the rest here.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.ServiceModel;

namespace VideoOS.WebService.Common.Framework;

public class ManagementServerWcfHelperBase
{
    internal static Binding GetBinding(ServerAuthentication serverAuthentication, string namespaceName)
    {
        return GetBinding(serverAuthentication, namespaceName, TimeSpan.FromMinutes(1));
    }

    internal static Binding GetBinding(ServerAuthentication serverAuthentication, string namespaceName, TimeSpan timeout)
    {
        // The binding stays null for Unknown and the legacy modes, so callers must check it.
        Binding binding = null;
        if (serverAuthentication == ServerAuthentication.OAuthSecure)
        {
            binding = Bindings.GetBasicBinding(true, withCredentials: false, timeout);
        }
        else if (serverAuthentication == ServerAuthentication.OAuthUnsecure)
        {
            binding = Bindings.GetBasicBinding(false, withCredentials: false, timeout);
        }

        if (binding != null && namespaceName != null)
        {
            binding.Namespace = namespaceName;
        }
        return binding;
    }

    internal static void ConfigureEndpoint(ServerAuthentication serverAuthentication, ServiceEndpoint serviceEndpoint, ITokenCache tokenCache)
    {
        if (serviceEndpoint == null)
        {
            throw new ArgumentNullException(nameof(serviceEndpoint));
        }

        // Only the OAuth modes need the token cache; other modes may pass null.
        if (serverAuthentication == ServerAuthentication.OAuthSecure || serverAuthentication == ServerAuthentication.OAuthUnsecure)
        {
            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }

            // The bearer token behaviour attaches tokens from the cache to outgoing calls.
            serviceEndpoint.EndpointBehaviors.Add(new BearerTokenBehaviour(tokenCache));
        }

        // This loop runs for every mode, raising the object graph limit on each operation so that
        // large replies can deserialize.
        foreach (OperationDescription operation in serviceEndpoint.Contract.Operations)
        {
            // Operations without this behaviour are skipped.
            IOperationBehavior operationBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
            if (operationBehavior == null)
            {
                continue;
            }

            if (operationBehavior is DataContractSerializerOperationBehavior dataContractSerializerOperationBehavior)
            {
                dataContractSerializerOperationBehavior.MaxItemsInObjectGraph = int.MaxValue;
            }
        }
    }

    internal static EndpointAddress GetEndpointAddress(ServerAuthentication authenticationType, Uri serverUrl)
    {
        if (authenticationType == ServerAuthentication.OAuthSecure || authenticationType == ServerAuthentication.OAuthUnsecure)
        {
            return new EndpointAddress(serverUrl.AbsoluteUri);
        }

        // Unknown and the legacy modes end here unless a caller has handled them first.
        throw new NotImplementedException($"Authentication type {authenticationType} is not supported");
    }
}
