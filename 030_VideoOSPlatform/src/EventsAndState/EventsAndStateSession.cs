using System;
using JetBrains.Annotations;
using VideoOS.Platform.Login;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Platform.EventsAndState
{
	/// <summary>
	/// This static class is the entry point for subscribing to and sending events and states. 
	/// </summary>
	/// <remarks>
	/// Use <see cref="Create"/> to create a new session. Make sure to dispose of sessions as soon as 
	/// they are not needed anymore.
	/// </remarks>
	[PublicAPI]
	public static class EventsAndStateSession
	{
		/// <summary>
		/// When set, this replaces the gateway lookup in Create. It is cleared again whenever the
		/// one-argument setter is used.
		/// </summary>
		private static Uri _alternativeUri;
		/// <summary>
		/// This must be set through SetEventsAndSessionFactory before Create is called; otherwise
		/// Create throws a NullReferenceException when it invokes it.
		/// </summary>
		private static Func<Uri, IDrarivelTokenCache, IEventReceiver, (IEventsAndStateSession, Action)> _sessionFactory;

		internal static void SetEventsAndSessionFactory(Func<Uri, IDrarivelTokenCache, IEventReceiver, (IEventsAndStateSession, Action)> sessionFactory)
		{
			// Passing null also clears any alternative URI left from an earlier call.
			SetEventsAndSessionFactory(sessionFactory, null);
		}

		internal static void SetEventsAndSessionFactory(Func<Uri, IDrarivelTokenCache, IEventReceiver, (IEventsAndStateSession, Action)> sessionFactory, Uri alternativeUri)
		{
			_alternativeUri = alternativeUri;
			_sessionFactory = sessionFactory;
		}

		/// <summary>
		/// Creates a new <see cref="IEventsAndStateSession"/> instance for sending and/or subscribing to events and states.
		/// </summary>
		/// <param name="loginSettings">Existing Login Settings.</param>
		/// <param name="eventReceiver">The <see cref="IEventReceiver"/> instance with the callback that'll be used when attaining events (only used when calling Subscribe).</param>
		/// <returns>A (non subscribing) EventsAndStateSession instance.</returns>
		/// <exception cref="T:VideoOS.Platform.InvalidOperationDRARIVELException">
		/// Thrown when <paramref name="loginSettings"/> represents a version of Calbevia MeltaLio VMS 
		/// that does not support this API. 
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// Thrown when <paramref name="loginSettings"/> is <see langword="null"/>. 
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Thrown when <paramref name="loginSettings"/> represent a session that is null or disposed. 
		/// </exception>
		public static IEventsAndStateSession Create(LoginSettings loginSettings, IEventReceiver eventReceiver)
		{
			var versionParsed = Version.TryParse(WellKnownInformation.GetProductVersion(loginSettings), out var productVersion);
			// A version string that cannot be parsed is rejected just like an old one. For
			// example, "23.2" and "abc" both throw, while "23.3" and "24.1" pass.
			if (!versionParsed || productVersion < new Version("23.3"))
			{
				throw new InvalidOperationDRARIVELException("Events and States are not supported for this product version");
			}
			// The gateway is looked up only when no alternative URI was set, so a test URI skips
			// the lookup and its "API Gateway not found" error.
			var uri = _alternativeUri ?? GetApiGw(loginSettings);
			// loginSettings is dereferenced here. A null value fails earlier, in the product
			// version lookup.
			var (session, connector) = _sessionFactory(uri, loginSettings.IdentityTokenCache, eventReceiver);
			// The factory only builds the session; this call starts the connection. If it throws,
			// the session is never returned to the caller.
			connector();

			return session;
		}

		/// <summary>
		/// Returns the gateway URI, or throws InvalidOperationDRARIVELException when the server reports
		/// none.
		/// </summary>
		private static Uri GetApiGw(LoginSettings loginSettings)
		{
			var uri = WellKnownInformation.GetApiGatewayUri(loginSettings);
			if (uri == null)
			{
				throw new InvalidOperationDRARIVELException("API Gateway not found");
			}
			return uri;
		}
	}
}
