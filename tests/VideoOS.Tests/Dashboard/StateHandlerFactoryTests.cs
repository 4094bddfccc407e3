/*
 * Starts one credential-based and one token-based state handler against loopback port 1, where no
 * service answers. For each, it waits for an error log that names the endpoint path that was
 * tried. ErrorLogger keeps only the first Error-level message and signals it through a
 * ManualResetEventSlim. EmptyTokenCache never supplies a token. Both handlers are stopped in
 * finally, even if a wait times out.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.State;
using VideoOS.IdentityServer.Common.Handlers;
using Xunit;

namespace VideoOS.Tests.Dashboard
{
	/// <summary>
	/// The System Monitor report viewer starts a state handler per site: an OAuth login reaches the state service's OAuth
	/// endpoint, another login the service itself; a server that does not answer is logged through the client's logger.
	/// </summary>
	public class StateHandlerFactoryTests
	{
		[Fact]
		public void AStartedHandlerLogsTheStateServiceThatDoesNotAnswer()
		{
			var factory = new StateHandlerFactory();
			var basicLogger = new ErrorLogger();
			var oauthLogger = new ErrorLogger();
			IStateHandler basic = factory.StartNewStateHandler(new Uri("http://127.0.0.1:1/"), 3, new NetworkCredential("user", "password"), basicLogger);
			IStateHandler oauth = factory.StartNewStateHandler(new Uri("http://127.0.0.1:1/"), new EmptyTokenCache(), oauthLogger);
			try
			{
				// Wait returns false after 30 seconds with no error logged, and the assertion then
				// fails instead of hanging.
				Assert.True(basicLogger.Logged.Wait(30000));
				Assert.Contains("/ManagementServer/StateService.svc failed", basicLogger.Message);
				Assert.True(oauthLogger.Logged.Wait(30000));
				Assert.Contains("/ManagementServer/StateServiceOAuth.svc failed", oauthLogger.Message);
				// The server never answered, so no states can have been collected.
				Assert.Empty(basic.ObservableStatesCollection);
			}
			finally
			{
				basic.Stop();
				oauth.Stop();
			}
		}

		private class ErrorLogger : ILogger
		{
			public readonly ManualResetEventSlim Logged = new ManualResetEventSlim();
			public string Message;

			public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
			{
				// Only the first error is kept, so Message stays the one the test waited for even
				// if the handler keeps retrying and logging.
				if (logLevel == LogLevel.Error && !Logged.IsSet)
				{
					Message = formatter(state, exception);
					Logged.Set();
				}
			}

			/// <summary>
			/// Reporting every level as enabled means no log call is skipped before it reaches Log.
			/// </summary>
			public bool IsEnabled(LogLevel logLevel) => true;

			public IDisposable BeginScope<TState>(TState state) => null;
		}

		private class EmptyTokenCache : ITokenCache
		{
			/// <summary>
			/// Always completes with a null token, and IsTokenExpired is always true, so no usable
			/// token ever exists.
			/// </summary>
			public Task<JwtSecurityToken> RefreshToken() => Task.FromResult<JwtSecurityToken>(null);
			public Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken) => RefreshToken();
			public bool IsTokenExpired() => true;
			public Task Start() => Task.CompletedTask;
			public Task Start(CancellationToken cancellationToken) => Task.CompletedTask;
			public Task Stop() => Task.CompletedTask;
			public string GetClaimValue(string key) => null;
			public string UserName => null;
			public void Dispose() { }
		}
	}
}
