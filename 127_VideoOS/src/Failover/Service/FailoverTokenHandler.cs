using System;
using VideoOS.Database;
using VideoOS.Common.Integration;
using VideoOS.Failover.Service.TokenHandlers;
using VideoOS.IdentityServer.Common;
using VideoOS.Diagnostics.Logging;
using VideoOS.Recorder;
using VideoOS.Utilities.Telemetry;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// The failover server's tokens: a recorder token for its messages to the recorders, a media
	/// database token for the database it reaches by socket, both fetched with the service's own
	/// secret; and the check of the tokens that reach its in-process media database.
	/// </summary>
	internal sealed class FailoverTokenHandler : IFailoverTokenHandler, IValidateTokenHandler, IDisposable
	{
		private readonly object _sync = new object();
		private TokenHandler _recorderTokenHandler;
		private TokenHandler _mediaDbTokenHandler;
		private MediaDbTokenValidator _mediaDbTokenValidator;

		/// <summary>
		/// Creates the secret file in the failover server's secure data folder where it is missing.
		/// </summary>
		/// <exception cref="FailoverSecretInitializationException">The secret cannot be read or created.</exception>
		public void InitializeSecret()
		{
			ReadSecret();
		}

		private static string ReadSecret()
		{
			try
			{
				return TokenHandler.InitializeSecret(OemResources.Instance.FailoverServer.SecureDataFolder);
			}
			catch (SecretInitializationException ex)
			{
				throw new FailoverSecretInitializationException(ex.Message, ex);
			}
		}

		private TokenHandler GetTokenHandler(ref TokenHandler tokenHandler, string scope)
		{
			lock (_sync)
			{
				return tokenHandler ?? (tokenHandler = new TokenHandler(scope, ReadSecret(), FailoverConfig.Instance.Failover.ClientRegistrationId.ToString()));
			}
		}

		public string RefreshToken() => GetTokenHandler(ref _recorderTokenHandler, ScopeConstants.RecorderScope).RefreshToken();

		public string RefreshMediaDbToken() => GetTokenHandler(ref _mediaDbTokenHandler, ScopeConstants.MediaDbScope).RefreshToken();

		public void DiscardCachedToken()
		{
			_recorderTokenHandler?.DiscardCachedToken();
			_mediaDbTokenHandler?.DiscardCachedToken();
		}

		/// <summary>
		/// The recording server's check of media database tokens (221), started with the first token.
		/// </summary>
		public bool ValidateToken(string tokenRawData)
		{
			lock (_sync)
			{
				if (_mediaDbTokenValidator == null)
				{
					_mediaDbTokenValidator = new MediaDbTokenValidator(FailoverConfig.Instance.Server.AuthorizationServerAddress, new LegacyLogWrapper(LogManager.GetLogger("MediaDatabase")));
					_mediaDbTokenValidator.Start();
				}
			}
			return ((IValidateTokenHandler)_mediaDbTokenValidator).ValidateToken(tokenRawData);
		}

		public void Dispose()
		{
			_recorderTokenHandler?.Dispose();
			_mediaDbTokenHandler?.Dispose();
			_mediaDbTokenValidator?.Stop();
		}
	}
}
