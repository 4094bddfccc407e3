using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Responsible for testing validity of one or several Idp servers by doing discovery tests for OpenIdConnect and OAuth. 
    /// </summary>
    public interface IIdpServerValidation
    {
        /// <summary>
        /// Overloads for a single server or a list. The delegate form passes each result to the
        /// callback; what its bool return does is up to the implementation.
        /// </summary>
        Task<IIdpServerInformation> ValidateIdpServerAsync(Uri serverUri);
        Task<IIdpServerInformation> ValidateIdpServerAsync(Uri serverUri, CancellationToken cancellationToken);
        Task<List<IIdpServerInformation>> ValidateIdpServerAsync(Uri[] serverUriList);
        Task<List<IIdpServerInformation>> ValidateIdpServerAsync(Uri[] serverUriList, CancellationToken cancellationToken);
        Task ValidateIdpServerAsync(Uri[] serverUriList, Func<IIdpServerInformation, bool> idpValidationDelegate);
    }
}
