using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform.SDK.Interface;
using System;
using VideoOS.Common.Proxy;
using SetCustomSettingResultType = VideoOS.Platform.SDK.Interface.SetCustomSettingResultType;

namespace VideoOS.Shared.ServerAPI
{
	/// <summary>
	/// Provides access to the server service you are connected to using the <see cref="Login.LoginSettings"/> <see cref="Login.LoginSettings.LoginServerService"/>.
	/// </summary>
	public partial class ServerApiSvcDecorator : IServerService, IDisposable
	{
		#region IServerService Members

		/// <summary>
		/// Gets the version of the server software.
		/// </summary>
		/// <param name="asyncResult">Representing an asynchronous operation.</param>
		/// <returns>The version of the server software.</returns>
		/// <remarks>Do not use when reentrance is not supported.</remarks>
		public int EndGetVersion( System.IAsyncResult asyncResult )
		{
			// The End call is also routed through CallWithRetry. A retried End call is passed the
			// same asyncResult it was given the first time.
			return CallWithRetry(client => { return client.EndGetVersion(asyncResult); });
		}

		/// <summary>
		/// Returns all discoverable VMO service.
		/// </summary>
		/// <returns>List of all discoverable VMO service</returns>
		public IDictionaryEntry[] GetVmoServicesList()
		{
			// The proxy returns its own entry type, and ConvertDictionaryEntry turns it into
			// IDictionaryEntry items. The conversion runs only after CallWithRetry has finished,
			// so it is not itself retried.
			return ConvertDictionaryEntry(CallWithRetry(client => { return client.GetVmoServicesList(); }));
		}

		/// <summary>
		/// Returns all discoverable VMO service.
		/// </summary>
		public void GetVmoServicesListAsync()
		{
			// The event-based Async variants only start the operation. CallWithRetry covers
			// starting it, while the result arrives later through the proxy's completion event.
			CallWithRetry(client => client.GetVmoServicesListAsync());
		}

		public void GetVmoServicesListAsync( object userState )
		{
			CallWithRetry(client => client.GetVmoServicesListAsync(userState));
		}

		public System.IAsyncResult BeginGetVmoServicesList( AsyncCallback callback, object asyncState )
		{
			// Only the Begin call is retried here. The returned IAsyncResult belongs to whichever
			// client attempt succeeded, and it must be passed to EndGetVmoServicesList.
			return CallWithRetry(client => { return client.BeginGetVmoServicesList(callback, asyncState); });
		}

		public IDictionaryEntry[] EndGetVmoServicesList( System.IAsyncResult asyncResult )
		{
			// The End result is converted the same way as in GetVmoServicesList, so callers of
			// both styles receive the same element type.
			return ConvertDictionaryEntry(CallWithRetry(client => { return client.EndGetVmoServicesList(asyncResult); }));
		}

		/// <summary>
		/// An Authorization can't be acquired in generally to a remote server. Use this function to set
		/// the AuthorizationId used in the Login process when authorizating a remote server.
		/// </summary>
		/// <param name="authorizationId">AuthorizationId used for subsequent login</param>
		public void SetDualAuthorizationId( string authorizationId )
		{
			// This only stores the id in _loginAuthorizationId; no server call is made here. It is
			// kept for a later Login, so it must be set before that call to have any effect, and a
			// second call replaces the earlier value.
			_loginAuthorizationId = authorizationId;
		}

		public string Authorize( string userDomainName, AuthorizationActionType type )
		{
			// The local AuthorizationActionType is translated to the proxy's own type before the
			// call, so a value added to one enum must also be handled in
			// ConvertAuthorizationActionType.
			return CallWithRetry(client => { return client.Authorize(userDomainName, ConvertAuthorizationActionType(type)); });
		}

		/// <summary>
		/// Login to the target server.
		/// </summary>
		/// <param name="instanceId">Identifies the uniqueness of this login</param>
		/// <param name="currentToken">Token to use when logging out, changing time or performing operations</param>
		/// <returns>Information about current login</returns>
		public ILoginInfo Login( Guid instanceId, string currentToken )
		{
			// The same instanceId and currentToken are used for Logout, so callers need to keep
			// both values for the lifetime of the login.
			return CallWithRetry(client => { return client.Login(instanceId, currentToken); });
		}

		public void LoginAsync( Guid instanceId, string currentToken )
		{
			CallWithRetry(client => client.LoginAsync(instanceId, currentToken));
		}

		public void LoginAsync( Guid instanceId, string currentToken, object userState )
		{
			CallWithRetry(client => client.LoginAsync(instanceId, currentToken, userState));
		}

		public System.IAsyncResult BeginLogin( Guid instanceId, string currentToken, AsyncCallback callback, object asyncState )
		{
			return CallWithRetry(client => { return client.BeginLogin(instanceId, currentToken, callback, asyncState); });
		}

		public ILoginInfo EndLogin( System.IAsyncResult asyncResult )
		{
			return CallWithRetry(client => { return client.EndLogin(asyncResult); });
		}

		/// <summary>
		/// Logout from the target server.
		/// </summary>
		/// <param name="currentToken">Token to use</param>
		/// <param name="instanceId">Identifies the uniqueness of this login</param>
		public void Logout( Guid instanceId, string currentToken )
		{
			// Logout is retried on connection failure like the other calls, so the same token may
			// reach the server more than once.
			CallWithRetry(client => client.Logout(instanceId, currentToken));
		}

		public void LogoutAsync( Guid instanceId, string currentToken )
		{
			CallWithRetry(client => client.LogoutAsync(instanceId, currentToken));
		}

		public void LogoutAsync( Guid instanceId, string currentToken, object userState )
		{
			CallWithRetry(client => client.LogoutAsync(instanceId, currentToken, userState));
		}

		public System.IAsyncResult BeginLogout( Guid instanceId, string currentToken, AsyncCallback callback, object asyncState )
		{
			return this.CallWithRetry(client => { return client.BeginLogout(instanceId, currentToken, callback, asyncState); });
		}

		public void EndLogout( System.IAsyncResult asyncResult )
		{
			CallWithRetry(client => client.EndLogout(asyncResult));
		}

		public void MatrixMonitorActivateCamera( string token, Guid matrixMonitorId, Guid deviceId )
		{
			// The token is the one obtained at login and is passed through unchanged, as it is for
			// every token-taking call in this class.
			CallWithRetry(client => client.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId));
		}

		/// <summary>
		/// Activates a device for viewing (only used for Matrix)
		/// </summary>
		/// <param name="token"></param>
		/// <param name="matrixMonitorId"></param>
		/// <param name="deviceId"></param>
		public void MatrixMonitorActivateCameraAsync( string token, Guid matrixMonitorId, Guid deviceId )
		{
			CallWithRetry(client => client.MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId));
		}

		public void MatrixMonitorActivateCameraAsync( string token, Guid matrixMonitorId, Guid deviceId, object userState )
		{
			CallWithRetry(client => client.MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId, userState));
		}

		public System.IAsyncResult BeginMatrixMonitorActivateCamera( string token, Guid matrixMonitorId, Guid deviceId, AsyncCallback callback, object asyncState )
		{
			return CallWithRetry(client => { return client.BeginMatrixMonitorActivateCamera(token, matrixMonitorId, deviceId, callback, asyncState); });
		}

		public void EndMatrixMonitorActivateCamera( System.IAsyncResult asyncResult )
		{
			CallWithRetry(client => client.EndMatrixMonitorActivateCamera(asyncResult));
		}

		/// <summary>
		/// Returns a list of Items that has 
		/// been created, updated or deleted since the last time QueryChanges was called. If the changes are to big to
		/// report null will be returned and the changes must be queried in other ways by the caller.
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="changesFrom">Changes are counted from this time</param>
		/// <returns>List of Changed Items</returns>
		public IChange[] QueryChanges( string token, System.DateTime changesFrom )
		{
			// As the summary says, null here means the changes were too many to report, not that
			// nothing changed, so callers must tell null apart from an empty array.
			return CallWithRetry(client => { return client.QueryChanges(token, changesFrom); });
		}

		public void QueryChangesAsync( string token, System.DateTime changesFrom )
		{
			CallWithRetry(client => client.QueryChangesAsync(token, changesFrom));
		}

		/// <summary>
		/// Returns a list of Items that has 
		/// been created, updated or deleted since the last time QueryChanges was called. If the changes are to big to
		/// report null will be returned and the changes must be queried in other ways by the caller.
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="changesFrom">Changes are counted from this time</param>
		/// <param name="userState">userState that is sent to the EndQueryChanges</param>
		public void QueryChangesAsync( string token, System.DateTime changesFrom, object userState )
		{
			CallWithRetry(client => client.QueryChangesAsync(token, changesFrom, userState));
		}

		public System.IAsyncResult BeginQueryChanges( string token, System.DateTime changesFrom, AsyncCallback callback, object asyncState )
		{
			return CallWithRetry(client => { return client.BeginQueryChanges(token, changesFrom, callback, asyncState); });
		}

		public IChange[] EndQueryChanges( System.IAsyncResult asyncResult )
		{
			// EndQueryChanges has the same null-versus-empty meaning as QueryChanges.
			return CallWithRetry(client => { return client.EndQueryChanges(asyncResult); });
		}

		public IRecorderInfo QueryRecorderInfo(string token, Guid recorderId)
		{
			return CallWithRetry(client => { return client.QueryRecorderInfo(token, recorderId); });
		}

		public void QueryRecorderInfoAsync(string token, Guid recorderId)
		{
			CallWithRetry(client => client.QueryRecorderInfoAsync(token, recorderId));
		}

		public void QueryRecorderInfoAsync(string token, Guid recorderId, object userState)
		{
			CallWithRetry(client => client.QueryRecorderInfoAsync(token, recorderId, userState));
		}

		public System.IAsyncResult BeginQueryRecorderInfo(string token, Guid recorderId, AsyncCallback callback, object asyncState)
		{
			return CallWithRetry(client => { return client.BeginQueryRecorderInfo(token, recorderId, callback, asyncState); });
		}

		public IRecorderInfo EndQueryRecorderInfo(System.IAsyncResult asyncResult)
		{
			return CallWithRetry(client => { return client.EndQueryRecorderInfo(asyncResult); });
		}

		#region Consolidated configuration API

		public SetCustomSettingResultType SetCustomSettingDataGlobal( string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride )
		{
			// The "as" cast yields null when the caller passes any ICustomSettingData that is not
			// a CustomSettingInternalData, and that null is what gets sent to the server. Callers
			// must pass the internal data class for the setting to be carried over.
			CustomSettingInternalData customSettingDataClass = customSettingData as CustomSettingInternalData;

			// The proxy returns its own SetCustomSettingResultType from the WCF namespace, which
			// the alias at the top of the file keeps distinct from the SDK type this method
			// returns. The switch below maps one to the other by name.
			VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType returnValue = CallWithRetry(client => { return client.SetCustomSettingDataGlobal(token, customSettingId, customSettingDataClass, forceOverride); });
			switch (returnValue)
			{
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
					return SetCustomSettingResultType.ModifiedError;
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
					return SetCustomSettingResultType.Success;
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
					return SetCustomSettingResultType.UnspecifiedError;
				// Any proxy result not listed above, such as a value added to the service contract
				// later, is reported as UnspecifiedError, so callers never receive a value outside
				// the three known results.
				default:
					return SetCustomSettingResultType.UnspecifiedError;
			}
		}

		public void SetCustomSettingDataGlobalAsync( string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride )
		{
			// Same cast as in the synchronous setter: an ICustomSettingData of another class
			// becomes null before it reaches the proxy.
			CustomSettingInternalData customSettingDataClass = customSettingData as CustomSettingInternalData;

			CallWithRetry(client => client.SetCustomSettingDataGlobalAsync(token, customSettingId, customSettingDataClass, forceOverride));
		}

		public void SetCustomSettingDataGlobalAsync( string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState )
		{
			CustomSettingInternalData customSettingDataClass = customSettingData as CustomSettingInternalData;

			CallWithRetry(client => client.SetCustomSettingDataGlobalAsync(token, customSettingId, customSettingDataClass, forceOverride, userState));
		}

		public System.IAsyncResult BeginSetCustomSettingDataGlobal( string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, AsyncCallback callback, object asyncState )
		{
			CustomSettingInternalData customSettingDataClass = customSettingData as CustomSettingInternalData;

			return CallWithRetry(client => { return client.BeginSetCustomSettingDataGlobal(token, customSettingId, customSettingDataClass, forceOverride, callback, asyncState); });
		}

		public SetCustomSettingResultType EndSetCustomSettingDataGlobal( System.IAsyncResult asyncResult )
		{
			// Results are mapped the same way as in SetCustomSettingDataGlobal, with anything
			// unknown reported as UnspecifiedError. Keep the four mapping switches in step when
			// the result type changes.
			VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType returnValue = CallWithRetry(client => { return client.EndSetCustomSettingDataGlobal(asyncResult); });
			switch (returnValue)
			{
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
					return SetCustomSettingResultType.ModifiedError;
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
					return SetCustomSettingResultType.Success;
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
					return SetCustomSettingResultType.UnspecifiedError;
				default:
					return SetCustomSettingResultType.UnspecifiedError;
			}
		}

		public SetCustomSettingResultType SetCustomSettingDataUser( string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride )
		{
			// Per-user variant of the global setter. It uses the same cast, so non-internal
			// setting data is sent as null.
			CustomSettingInternalData customSettingDataClass = customSettingData as CustomSettingInternalData;

			// The mapping from the proxy result type to the SDK result type matches the global
			// setter, with unknown values reported as UnspecifiedError.
			VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType returnValue = CallWithRetry(client => { return client.SetCustomSettingDataUser(token, customSettingId, customSettingDataClass, forceOverride); });
			switch (returnValue)
			{
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
					return SetCustomSettingResultType.ModifiedError;
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
					return SetCustomSettingResultType.Success;
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
					return SetCustomSettingResultType.UnspecifiedError;
				default:
					return SetCustomSettingResultType.UnspecifiedError;
			}
		}

		public void SetCustomSettingDataUserAsync( string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride )
		{
			CustomSettingInternalData customSettingDataClass = customSettingData as CustomSettingInternalData;

			CallWithRetry(client => client.SetCustomSettingDataUserAsync(token, customSettingId, customSettingDataClass, forceOverride));
		}

		public void SetCustomSettingDataUserAsync( string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, object userState )
		{
			CustomSettingInternalData customSettingDataClass = customSettingData as CustomSettingInternalData;

			CallWithRetry(client => client.SetCustomSettingDataUserAsync(token, customSettingId, customSettingDataClass, forceOverride, userState));
		}

		public System.IAsyncResult BeginSetCustomSettingDataUser( string token, Guid customSettingId, ICustomSettingData customSettingData, bool forceOverride, AsyncCallback callback, object asyncState )
		{
			CustomSettingInternalData customSettingDataClass = customSettingData as CustomSettingInternalData;

			return CallWithRetry(client => { return client.BeginSetCustomSettingDataUser(token, customSettingId, customSettingDataClass, forceOverride, callback, asyncState); });
		}

		public SetCustomSettingResultType EndSetCustomSettingDataUser( System.IAsyncResult asyncResult )
		{
			// The mapping here is identical to EndSetCustomSettingDataGlobal, so the two must
			// change together.
			VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType returnValue = CallWithRetry(client => { return client.EndSetCustomSettingDataUser(asyncResult); });
			switch (returnValue)
			{
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.ModifiedError:
					return SetCustomSettingResultType.ModifiedError;
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.Success:
					return SetCustomSettingResultType.Success;
				case VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType.UnspecifiedError:
					return SetCustomSettingResultType.UnspecifiedError;
				default:
					return SetCustomSettingResultType.UnspecifiedError;
			}
		}
		#endregion

		#region Bookmarks API

		/// <summary>
		/// Creates a bookmark.
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="deviceId">Camera/Microphone this bookmark is about</param>
		/// <param name="timeBegin">Start time of bookmark material</param>
		/// <param name="timeTrigged">Trigger time of bookmark (in between start and end time)</param>
		/// <param name="timeEnd">End time of bookmark material</param>
		/// <param name="reference">User settable reference to the bookmark</param>
		/// <param name="header">Header, typically, some title</param>
		/// <param name="description">The description of the bookmark; typically some longer text</param>
		/// <returns>Information about the bookmark that was just created</returns>
		public IBookmark BookmarkCreate( string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description )
		{
			// The three times are passed through as given, and no check here enforces that
			// timeBegin <= timeTrigged <= timeEnd.
			return CallWithRetry(client => { return client.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description); });
		}

		/// <summary>
		/// Creates a bookmark.
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="deviceId">Camera/Microphone this bookmark is about</param>
		/// <param name="timeBegin">Start time of bookmark material</param>
		/// <param name="timeTrigged">Trigger time of bookmark (in between start and end time)</param>
		/// <param name="timeEnd">End time of bookmark material</param>
		/// <param name="reference">User settable reference to the bookmark</param>
		/// <param name="header">Header, typically, some title</param>
		/// <param name="description">The description of the bookmark; typically some longer text</param>
		public void BookmarkCreateAsync( string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description )
		{
			CallWithRetry(client => client.BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
		}

		/// <summary>
		/// Creates a bookmark.
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="deviceId">Camera/Microphone this bookmark is about</param>
		/// <param name="timeBegin">Start time of bookmark material</param>
		/// <param name="timeTrigged">Trigger time of bookmark (in between start and end time)</param>
		/// <param name="timeEnd">End time of bookmark material</param>
		/// <param name="reference">User settable reference to the bookmark</param>
		/// <param name="header">Header, typically, some title</param>
		/// <param name="description">The description of the bookmark; typically some longer text</param>
		/// <param name="userState">userState that is sent to the Endcall</param>
		public void BookmarkCreateAsync( string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object userState )
		{
			CallWithRetry(client => client.BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, userState));
		}

		/// <summary>
		/// Creates a bookmark.
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="deviceId">Camera/Microphone this bookmark is about</param>
		/// <param name="timeBegin">Start time of bookmark material</param>
		/// <param name="timeTrigged">Trigger time of bookmark (in between start and end time)</param>
		/// <param name="timeEnd">End time of bookmark material</param>
		/// <param name="reference">User settable reference to the bookmark</param>
		/// <param name="header">Header, typically, some title</param>
		/// <param name="description">The description of the bookmark; typically some longer text</param>
		/// <param name="callback">Method to call when completed</param>
		/// <param name="asyncState">userState that is sent to the callback</param>
		/// <returns></returns>
		public System.IAsyncResult BeginBookmarkCreate( string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, AsyncCallback callback, object asyncState )
		{
			return CallWithRetry(client => { return client.BeginBookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState); });
		}

		public IBookmark EndBookmarkCreate( System.IAsyncResult asyncResult )
		{
			return CallWithRetry(client => { return client.EndBookmarkCreate(asyncResult); });
		}

		/// <summary>
		/// Deletes a bookmark
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="bookmarkId">Identifies bookmark to delete</param>
		public void BookmarkDelete( string token, Guid bookmarkId )
		{
			// Deletion is retried on connection failure, so a delete that reached the server
			// before the connection dropped may be sent a second time.
			CallWithRetry(client => client.BookmarkDelete(token, bookmarkId));
		}

		/// <summary>
		/// Deletes a bookmark
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="bookmarkId">Identifies bookmark to delete</param>
		public void BookmarkDeleteAsync( string token, Guid bookmarkId )
		{
			CallWithRetry(client => client.BookmarkDeleteAsync(token, bookmarkId));
		}

		/// <summary>
		/// Deletes a bookmark
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="bookmarkId">Identifies bookmark to delete</param>
		/// <param name="userState">userState that is sent to the EndBookmarkDelete</param>
		public void BookmarkDeleteAsync( string token, Guid bookmarkId, object userState )
		{
			CallWithRetry(client => client.BookmarkDeleteAsync(token, bookmarkId, userState));
		}

		public System.IAsyncResult BeginBookmarkDelete( string token, Guid bookmarkId, AsyncCallback callback, object asyncState )
		{
			return CallWithRetry(client => { return client.BeginBookmarkDelete(token, bookmarkId, callback, asyncState); });
		}

		public void EndBookmarkDelete( System.IAsyncResult asyncResult )
		{
			CallWithRetry(client => client.EndBookmarkDelete(asyncResult));
		}

		/// <summary>
		/// Gets information about a bookmark
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="bookmarkId">Identifies bookmark to get information about</param>
		/// <returns>Information about the bookmark; null if no such bookmark</returns>
		public IBookmark BookmarkGet( string token, Guid bookmarkId )
		{
			// As documented above, null means no such bookmark exists, and callers must check for
			// it.
			return CallWithRetry(client => { return client.BookmarkGet(token, bookmarkId); });
		}

		/// <summary>
		/// Gets information about a bookmark
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="bookmarkId">Identifies bookmark to get information about</param>
		public void BookmarkGetAsync( string token, Guid bookmarkId )
		{
			CallWithRetry(client => client.BookmarkGetAsync(token, bookmarkId));
		}

		/// <summary>
		/// Gets information about a bookmark
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="bookmarkId">Identifies bookmark to get information about</param>
		/// <param name="userState">userState that is sent to the EndBookmarkGet</param>
		public void BookmarkGetAsync( string token, Guid bookmarkId, object userState )
		{
			CallWithRetry(client => client.BookmarkGetAsync(token, bookmarkId, userState));
		}

		public System.IAsyncResult BeginBookmarkGet( string token, Guid bookmarkId, AsyncCallback callback, object asyncState )
		{
			return CallWithRetry(client => { return client.BeginBookmarkGet(token, bookmarkId, callback, asyncState); });
		}

		public IBookmark EndBookmarkGet( System.IAsyncResult asyncResult )
		{
			return CallWithRetry(client => { return client.EndBookmarkGet(asyncResult); });
		}

		/// <summary>
		/// Gets the correct reference to use when creating bookmarks
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="deviceId">Camera/Microphone a detached bookmark reference is to be created for</param>
		/// <param name="live">
		/// True if user is in Live mode; false if in playback mode
		/// Which mode the client is in is important for the server as it has information about attached reference
		/// </param>
		/// <returns>Information about the bookmark reference</returns>
		public IBookmarkReference BookmarkGetNewReference( string token, Guid deviceId, bool live )
		{
			// Obtain the reference from this call before BookmarkCreate and pass it as the
			// reference argument. The live flag has to reflect the mode the client is actually in.
			return CallWithRetry(client => { return client.BookmarkGetNewReference(token, deviceId, live); });
		}

		/// <summary>
		/// Gets the correct reference to use when creating bookmarks
		/// </summary>
		/// <param name="token">Logon Token</param>
		/// <param name="deviceId">Camera/Microphone a detached bookmark reference is to be created for</param>
		/// <param name="live">
		/// True if user is in Live mode; false if in playback mode
		/// Which mode the client is in is important for the server as it has information about attached reference
		/// </param>
		public void BookmarkGetNewReferenceAsync( string token, Guid deviceId, bool live )
		{
			// Only the start of the call is retried here; the result is delivered later through
			// the proxy's completion event.
			CallWithRetry(client => client.BookmarkGetNewReferenceAsync(token, deviceId, live));
		}
		#endregion

		#endregion
	}
}
