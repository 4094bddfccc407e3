/*
 * Decides whether a server address must be reached securely, using an identity provider validation
 * service and the local user's options. IsSecureConnection returns true when the certificate is
 * valid. It returns false when only an unsecure endpoint works and the user allows insecure
 * connections. Every other outcome is logged at debug level and throws InvalidOperationException.
 * If insecure use is not yet allowed, RetrieveLocalUserOptions is raised once so a subscriber can
 * update the options before the check repeats.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

using VideoOS.Common.Interfaces.ServerValidation;
using VideoOS.Diagnostics.Logging;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Common.Integration.ServerValidation
{
	public sealed class ServerConnectionInfo : IServerConnectionInfo
	{
		private readonly VideoOS.IdentityServer.Common.IIdpServerValidation _idpServerValidation;
		private readonly VideoOS.Common.Interfaces.ILocalUserOptions _localUserOptions;
		private readonly ILog _logger;

		public ServerConnectionInfo(IIdpServerValidation idpServerValidation, VideoOS.Common.Interfaces.ILocalUserOptions localUserOptions, ILog logger)
		{
			this._idpServerValidation = idpServerValidation ?? throw new ArgumentNullException(nameof(idpServerValidation));
			this._localUserOptions = localUserOptions ?? throw new ArgumentNullException(nameof(localUserOptions));
			this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		public event EventHandler<System.EventArgs> RetrieveLocalUserOptions;

		public bool IsSecureConnection(System.Uri serverAddress)
		{
			return this.IsSecureConnection(serverAddress, System.Threading.CancellationToken.None);
		}

		public bool IsSecureConnection(System.Uri serverAddress, System.Threading.CancellationToken cancellationToken)
		{
			// Blocks the caller until validation completes, and GetResult rethrows a task failure
			// directly.
			var idpServerInfo = this._idpServerValidation
				.ValidateIdpServerAsync(serverAddress, cancellationToken)
				.ConfigureAwait(false)
				.GetAwaiter()
				.GetResult();

			if (!idpServerInfo.IsValid)
			{
				this._logger.LogDebug("Unable to contact IDP server at endpoint: {0}", serverAddress);
				throw new System.InvalidOperationException();
			}

			if (idpServerInfo.ValidCertificate)
			{
				return true;
			}

			if (!idpServerInfo.UnsecureIdpAvailable)
			{
				this._logger.LogDebug("Invalid certificate for secure connection and no unsecure endpoint found: {0}", serverAddress);
				throw new System.InvalidOperationException();
			}

			if (!this.IsUnsecureAllowed())
			{
				// Raised only when the option is currently not allowed, and the second check below
				// reads the options again afterward.
				RetrieveLocalUserOptions?.Invoke(this, System.EventArgs.Empty);
			}

			if (!this.IsUnsecureAllowed())
			{
				this._logger.LogDebug("User has not permitted unsecure connections, cannot connect: {0}", serverAddress);
				throw new System.InvalidOperationException();
			}

			return false;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private bool IsUnsecureAllowed()
		{
			// An unset option counts as not allowed.
			if (this._localUserOptions.AllowInsecureConnections.HasValue)
				return this._localUserOptions.AllowInsecureConnections.Value;
			return false;
		}
	}
}
