/*
 * Wraps a PACSPort service channel for access points and areas, and offers each operation three
 * ways: a blocking call, a Begin/End pair, and an event-based ...Async method. Operations with
 * request/response message types build the request object, call the explicit PACSPort member
 * through an interface cast, and unpack the response fields; the other operations pass their
 * arguments straight to base.Channel. Each ...Async method caches three delegates on the client
 * and hands them to ClientBase.InvokeAsync with the arguments boxed into an object array. The
 * begin delegate unboxes the arguments and calls Begin..., the end delegate calls End... and
 * repacks the outputs into an object array, and the completed delegate raises the matching
 * ...Completed event. List operations take Limit and StartReference and return NextStartReference
 * with the items.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml.Serialization;
using Microsoft;

namespace VideoOS.PriteTia.Communication.Pacs
{
	public partial class PACSPortClient : ClientBase<PACSPort>, PACSPort
	{
		/// <summary>
		/// Begin delegate for GetAccessPointInfoListAsync. inValues arrives exactly as packed in
		/// GetAccessPointInfoListAsync, so index 0 must hold a boxed int and index 1 a string. For
		/// example, GetAccessPointInfoListAsync(50, "a") packs {50, "a"}, which unboxes here to
		/// limit 50 and startReference "a". If either side is reordered, the (int) unbox throws
		/// InvalidCastException.
		/// </summary>
		private IAsyncResult OnBeginGetAccessPointInfoList(object[] inValues, AsyncCallback callback, object asyncState)
		{
			int limit = (int)inValues[0];
			string startReference = (string)inValues[1];
			return this.BeginGetAccessPointInfoList(limit, startReference, callback, asyncState);
		}

		/// <summary>
		/// End delegate. It finishes the call and packs the items at index 0 and the continuation
		/// reference at index 1. This array becomes e.Results, which is handed to
		/// GetAccessPointInfoListCompletedEventArgs, so that order is what the typed event args
		/// receive.
		/// </summary>
		private object[] OnEndGetAccessPointInfoList(IAsyncResult result)
		{
			// Starts as the default for an array type, which is null; the End call assigns it
			// through the out parameter.
			AccessPointInfo[] accessPointInfo = base.GetDefaultValueForInitialization<AccessPointInfo[]>();
			string nextStartReference = this.EndGetAccessPointInfoList(result, out accessPointInfo);
			return new object[2]
			{
				accessPointInfo,
				nextStartReference
			};
		}

		/// <summary>
		/// InvokeAsync runs this after the end delegate has returned or thrown, passing its
		/// InvokeAsyncCompletedEventArgs as state. If no handler is attached, the results and any
		/// Error are dropped without notice.
		/// </summary>
		private void OnGetAccessPointInfoListCompleted(object state)
		{
			if (this.GetAccessPointInfoListCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.GetAccessPointInfoListCompleted(this, new GetAccessPointInfoListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// Passes a null userState, so handlers cannot tell overlapping calls apart by their state.
		/// </summary>
		public void GetAccessPointInfoListAsync(int Limit, string StartReference)
		{
			this.GetAccessPointInfoListAsync(Limit, StartReference, null);
		}

		/// <summary>
		/// Each delegate is created on first use and kept in a field, so later calls on this client
		/// reuse it. InvokeAsync returns at once, and results arrive only through
		/// GetAccessPointInfoListCompleted.
		/// </summary>
		public void GetAccessPointInfoListAsync(int Limit, string StartReference, object userState)
		{
			if (this.onBeginGetAccessPointInfoListDelegate == null)
			{
				this.onBeginGetAccessPointInfoListDelegate = this.OnBeginGetAccessPointInfoList;
			}
			if (this.onEndGetAccessPointInfoListDelegate == null)
			{
				this.onEndGetAccessPointInfoListDelegate = this.OnEndGetAccessPointInfoList;
			}
			if (this.onGetAccessPointInfoListCompletedDelegate == null)
			{
				this.onGetAccessPointInfoListCompletedDelegate = this.OnGetAccessPointInfoListCompleted;
			}
			// The argument order here is the contract with OnBeginGetAccessPointInfoList: Limit
			// goes boxed at index 0 and StartReference at index 1.
			base.InvokeAsync(this.onBeginGetAccessPointInfoListDelegate, new object[2]
			{
				Limit,
				StartReference
			}, this.onEndGetAccessPointInfoListDelegate, this.onGetAccessPointInfoListCompletedDelegate, userState);
		}

		/// <summary>
		/// Explicit member taking the message wrapper. It is the only path in this operation that
		/// touches the channel; the public overloads reach it through a cast to PACSPort.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAccessPointInfoResponse PACSPort.GetAccessPointInfo(GetAccessPointInfoRequest request)
		{
			return base.Channel.GetAccessPointInfo(request);
		}

		/// <summary>
		/// Wraps the token array in a request, makes a blocking round trip, and returns only the
		/// response's AccessPointInfo array. Token is sent as given, whether null or empty, with no
		/// local check.
		/// </summary>
		public AccessPointInfo[] GetAccessPointInfo(string[] Token)
		{
			GetAccessPointInfoRequest request = new GetAccessPointInfoRequest();
			request.Token = Token;
			// The cast is required because the wrapper-typed GetAccessPointInfo is an explicit
			// interface implementation and is not visible on the class itself.
			GetAccessPointInfoResponse result = ((PACSPort)this).GetAccessPointInfo(request);
			return result.AccessPointInfo;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		IAsyncResult PACSPort.BeginGetAccessPointInfo(GetAccessPointInfoRequest request, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginGetAccessPointInfo(request, callback, asyncState);
		}

		/// <summary>
		/// Starts the same request without blocking. The returned IAsyncResult must later be passed
		/// to EndGetAccessPointInfo on this same client to obtain the array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginGetAccessPointInfo(string[] Token, AsyncCallback callback, object asyncState)
		{
			GetAccessPointInfoRequest request = new GetAccessPointInfoRequest();
			request.Token = Token;
			return ((PACSPort)this).BeginGetAccessPointInfo(request, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAccessPointInfoResponse PACSPort.EndGetAccessPointInfo(IAsyncResult result)
		{
			return base.Channel.EndGetAccessPointInfo(result);
		}

		/// <summary>
		/// Completes a Begin call and unwraps the response. A fault or transport failure from the
		/// call surfaces here as an exception, not at Begin.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public AccessPointInfo[] EndGetAccessPointInfo(IAsyncResult result)
		{
			GetAccessPointInfoResponse inValue = ((PACSPort)this).EndGetAccessPointInfo(result);
			return inValue.AccessPointInfo;
		}

		/// <summary>
		/// Takes the single token array from index 0, matching the one-element array built in
		/// GetAccessPointInfoAsync.
		/// </summary>
		private IAsyncResult OnBeginGetAccessPointInfo(object[] inValues, AsyncCallback callback, object asyncState)
		{
			string[] token = (string[])inValues[0];
			return this.BeginGetAccessPointInfo(token, callback, asyncState);
		}

		/// <summary>
		/// The AccessPointInfo array becomes element 0 of e.Results, which is the only slot the
		/// completed event args get.
		/// </summary>
		private object[] OnEndGetAccessPointInfo(IAsyncResult result)
		{
			AccessPointInfo[] accessPointInfo = this.EndGetAccessPointInfo(result);
			return new object[1]
			{
				accessPointInfo
			};
		}

		/// <summary>
		/// Copies Results, Error, Cancelled and UserState into typed event args and raises
		/// GetAccessPointInfoCompleted, but only when a handler is attached.
		/// </summary>
		private void OnGetAccessPointInfoCompleted(object state)
		{
			if (this.GetAccessPointInfoCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.GetAccessPointInfoCompleted(this, new GetAccessPointInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void GetAccessPointInfoAsync(string[] Token)
		{
			this.GetAccessPointInfoAsync(Token, null);
		}

		/// <summary>
		/// Creates the three delegates lazily and caches them, then queues the call with the token
		/// array as its only argument.
		/// </summary>
		public void GetAccessPointInfoAsync(string[] Token, object userState)
		{
			if (this.onBeginGetAccessPointInfoDelegate == null)
			{
				this.onBeginGetAccessPointInfoDelegate = this.OnBeginGetAccessPointInfo;
			}
			if (this.onEndGetAccessPointInfoDelegate == null)
			{
				this.onEndGetAccessPointInfoDelegate = this.OnEndGetAccessPointInfo;
			}
			if (this.onGetAccessPointInfoCompletedDelegate == null)
			{
				this.onGetAccessPointInfoCompletedDelegate = this.OnGetAccessPointInfoCompleted;
			}
			base.InvokeAsync(this.onBeginGetAccessPointInfoDelegate, new object[1]
			{
				Token
			}, this.onEndGetAccessPointInfoDelegate, this.onGetAccessPointInfoCompletedDelegate, userState);
		}

		/// <summary>
		/// Area listing follows the same wrapper pattern: only this explicit member talks to the
		/// channel.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAreaInfoListResponse PACSPort.GetAreaInfoList(GetAreaInfoListRequest request)
		{
			return base.Channel.GetAreaInfoList(request);
		}

		/// <summary>
		/// Blocking paged read. Limit and StartReference go into the request, the items come back
		/// through the out parameter, and NextStartReference is the return value. A caller can pass
		/// that returned reference as StartReference on the next call to continue the listing.
		/// </summary>
		public string GetAreaInfoList(int Limit, string StartReference, out AreaInfo[] AreaInfo)
		{
			GetAreaInfoListRequest request = new GetAreaInfoListRequest();
			request.Limit = Limit;
			request.StartReference = StartReference;
			GetAreaInfoListResponse result = ((PACSPort)this).GetAreaInfoList(request);
			AreaInfo = result.AreaInfo;
			return result.NextStartReference;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		IAsyncResult PACSPort.BeginGetAreaInfoList(GetAreaInfoListRequest request, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginGetAreaInfoList(request, callback, asyncState);
		}

		/// <summary>
		/// Builds the same request as the blocking form. The page can only be read by passing the
		/// returned IAsyncResult to EndGetAreaInfoList.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginGetAreaInfoList(int Limit, string StartReference, AsyncCallback callback, object asyncState)
		{
			GetAreaInfoListRequest request = new GetAreaInfoListRequest();
			request.Limit = Limit;
			request.StartReference = StartReference;
			return ((PACSPort)this).BeginGetAreaInfoList(request, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAreaInfoListResponse PACSPort.EndGetAreaInfoList(IAsyncResult result)
		{
			return base.Channel.EndGetAreaInfoList(result);
		}

		/// <summary>
		/// Splits the response the same way as the blocking form: areas go into the out parameter
		/// and the continuation reference is returned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string EndGetAreaInfoList(IAsyncResult result, out AreaInfo[] AreaInfo)
		{
			GetAreaInfoListResponse inValue = ((PACSPort)this).EndGetAreaInfoList(result);
			AreaInfo = inValue.AreaInfo;
			return inValue.NextStartReference;
		}

		/// <summary>
		/// Unboxes Limit from index 0 and StartReference from index 1, in the order
		/// GetAreaInfoListAsync packs them.
		/// </summary>
		private IAsyncResult OnBeginGetAreaInfoList(object[] inValues, AsyncCallback callback, object asyncState)
		{
			int limit = (int)inValues[0];
			string startReference = (string)inValues[1];
			return this.BeginGetAreaInfoList(limit, startReference, callback, asyncState);
		}

		/// <summary>
		/// Areas go at index 0 and the next reference at index 1 of e.Results, the order handed to
		/// GetAreaInfoListCompletedEventArgs.
		/// </summary>
		private object[] OnEndGetAreaInfoList(IAsyncResult result)
		{
			AreaInfo[] areaInfo = base.GetDefaultValueForInitialization<AreaInfo[]>();
			string nextStartReference = this.EndGetAreaInfoList(result, out areaInfo);
			return new object[2]
			{
				areaInfo,
				nextStartReference
			};
		}

		/// <summary>
		/// Raises GetAreaInfoListCompleted only when it has subscribers; otherwise any error from
		/// the call is lost.
		/// </summary>
		private void OnGetAreaInfoListCompleted(object state)
		{
			if (this.GetAreaInfoListCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.GetAreaInfoListCompleted(this, new GetAreaInfoListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void GetAreaInfoListAsync(int Limit, string StartReference)
		{
			this.GetAreaInfoListAsync(Limit, StartReference, null);
		}

		/// <summary>
		/// Same lazy caching of the begin, end and completed delegates, then an InvokeAsync call
		/// with {Limit, StartReference}.
		/// </summary>
		public void GetAreaInfoListAsync(int Limit, string StartReference, object userState)
		{
			if (this.onBeginGetAreaInfoListDelegate == null)
			{
				this.onBeginGetAreaInfoListDelegate = this.OnBeginGetAreaInfoList;
			}
			if (this.onEndGetAreaInfoListDelegate == null)
			{
				this.onEndGetAreaInfoListDelegate = this.OnEndGetAreaInfoList;
			}
			if (this.onGetAreaInfoListCompletedDelegate == null)
			{
				this.onGetAreaInfoListCompletedDelegate = this.OnGetAreaInfoListCompleted;
			}
			base.InvokeAsync(this.onBeginGetAreaInfoListDelegate, new object[2]
			{
				Limit,
				StartReference
			}, this.onEndGetAreaInfoListDelegate, this.onGetAreaInfoListCompletedDelegate, userState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAreaInfoResponse PACSPort.GetAreaInfo(GetAreaInfoRequest request)
		{
			return base.Channel.GetAreaInfo(request);
		}

		/// <summary>
		/// Looks up areas by a list of tokens and returns the response's AreaInfo array as
		/// received.
		/// </summary>
		public AreaInfo[] GetAreaInfo(string[] Token)
		{
			GetAreaInfoRequest request = new GetAreaInfoRequest();
			request.Token = Token;
			GetAreaInfoResponse result = ((PACSPort)this).GetAreaInfo(request);
			return result.AreaInfo;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		IAsyncResult PACSPort.BeginGetAreaInfo(GetAreaInfoRequest request, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginGetAreaInfo(request, callback, asyncState);
		}

		/// <summary>
		/// Non-blocking form of GetAreaInfo. It pairs with EndGetAreaInfo through the IAsyncResult
		/// it returns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginGetAreaInfo(string[] Token, AsyncCallback callback, object asyncState)
		{
			GetAreaInfoRequest request = new GetAreaInfoRequest();
			request.Token = Token;
			return ((PACSPort)this).BeginGetAreaInfo(request, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAreaInfoResponse PACSPort.EndGetAreaInfo(IAsyncResult result)
		{
			return base.Channel.EndGetAreaInfo(result);
		}

		/// <summary>
		/// Unwraps AreaInfo from the response. Failures of the remote call are thrown here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public AreaInfo[] EndGetAreaInfo(IAsyncResult result)
		{
			GetAreaInfoResponse inValue = ((PACSPort)this).EndGetAreaInfo(result);
			return inValue.AreaInfo;
		}

		/// <summary>
		/// Reads the token array from index 0, as packed in GetAreaInfoAsync.
		/// </summary>
		private IAsyncResult OnBeginGetAreaInfo(object[] inValues, AsyncCallback callback, object asyncState)
		{
			string[] token = (string[])inValues[0];
			return this.BeginGetAreaInfo(token, callback, asyncState);
		}

		/// <summary>
		/// A single-slot result array with the areas at index 0.
		/// </summary>
		private object[] OnEndGetAreaInfo(IAsyncResult result)
		{
			AreaInfo[] areaInfo = this.EndGetAreaInfo(result);
			return new object[1]
			{
				areaInfo
			};
		}

		private void OnGetAreaInfoCompleted(object state)
		{
			if (this.GetAreaInfoCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.GetAreaInfoCompleted(this, new GetAreaInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void GetAreaInfoAsync(string[] Token)
		{
			this.GetAreaInfoAsync(Token, null);
		}

		/// <summary>
		/// Caches the delegates on first use and then starts the call through InvokeAsync with the
		/// token array boxed as element 0.
		/// </summary>
		public void GetAreaInfoAsync(string[] Token, object userState)
		{
			if (this.onBeginGetAreaInfoDelegate == null)
			{
				this.onBeginGetAreaInfoDelegate = this.OnBeginGetAreaInfo;
			}
			if (this.onEndGetAreaInfoDelegate == null)
			{
				this.onEndGetAreaInfoDelegate = this.OnEndGetAreaInfo;
			}
			if (this.onGetAreaInfoCompletedDelegate == null)
			{
				this.onGetAreaInfoCompletedDelegate = this.OnGetAreaInfoCompleted;
			}
			base.InvokeAsync(this.onBeginGetAreaInfoDelegate, new object[1]
			{
				Token
			}, this.onEndGetAreaInfoDelegate, this.onGetAreaInfoCompletedDelegate, userState);
		}

		/// <summary>
		/// This operation has no wrapper message types, so the blocking, Begin and End forms
		/// forward plain arguments straight to base.Channel without an interface cast.
		/// </summary>
		public AccessPointState GetAccessPointState(string Token)
		{
			return base.Channel.GetAccessPointState(Token);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginGetAccessPointState(string Token, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginGetAccessPointState(Token, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public AccessPointState EndGetAccessPointState(IAsyncResult result)
		{
			return base.Channel.EndGetAccessPointState(result);
		}

		/// <summary>
		/// Casts index 0 back to the single token string packed in GetAccessPointStateAsync.
		/// </summary>
		private IAsyncResult OnBeginGetAccessPointState(object[] inValues, AsyncCallback callback, object asyncState)
		{
			string token = (string)inValues[0];
			return this.BeginGetAccessPointState(token, callback, asyncState);
		}

		/// <summary>
		/// The state returned by End becomes the sole entry in e.Results.
		/// </summary>
		private object[] OnEndGetAccessPointState(IAsyncResult result)
		{
			AccessPointState accessPointState = this.EndGetAccessPointState(result);
			return new object[1]
			{
				accessPointState
			};
		}

		/// <summary>
		/// Typed args carry the state result; nothing is raised when GetAccessPointStateCompleted
		/// has no handler.
		/// </summary>
		private void OnGetAccessPointStateCompleted(object state)
		{
			if (this.GetAccessPointStateCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.GetAccessPointStateCompleted(this, new GetAccessPointStateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void GetAccessPointStateAsync(string Token)
		{
			this.GetAccessPointStateAsync(Token, null);
		}

		/// <summary>
		/// Lazily sets up the three delegates and queues the call with the token as the only
		/// argument.
		/// </summary>
		public void GetAccessPointStateAsync(string Token, object userState)
		{
			if (this.onBeginGetAccessPointStateDelegate == null)
			{
				this.onBeginGetAccessPointStateDelegate = this.OnBeginGetAccessPointState;
			}
			if (this.onEndGetAccessPointStateDelegate == null)
			{
				this.onEndGetAccessPointStateDelegate = this.OnEndGetAccessPointState;
			}
			if (this.onGetAccessPointStateCompletedDelegate == null)
			{
				this.onGetAccessPointStateCompletedDelegate = this.OnGetAccessPointStateCompleted;
			}
			base.InvokeAsync(this.onBeginGetAccessPointStateDelegate, new object[1]
			{
				Token
			}, this.onEndGetAccessPointStateDelegate, this.onGetAccessPointStateCompletedDelegate, userState);
		}

		/// <summary>
		/// This call has no return value, so a failed call is reported only as an exception from
		/// this method.
		/// </summary>
		public void EnableAccessPoint(string Token)
		{
			base.Channel.EnableAccessPoint(Token);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginEnableAccessPoint(string Token, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginEnableAccessPoint(Token, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void EndEnableAccessPoint(IAsyncResult result)
		{
			base.Channel.EndEnableAccessPoint(result);
		}

		private IAsyncResult OnBeginEnableAccessPoint(object[] inValues, AsyncCallback callback, object asyncState)
		{
			string token = (string)inValues[0];
			return this.BeginEnableAccessPoint(token, callback, asyncState);
		}

		/// <summary>
		/// After End completes there is nothing to carry, so the result array is null. If End
		/// throws, InvokeAsync reports the exception through e.Error instead.
		/// </summary>
		private object[] OnEndEnableAccessPoint(IAsyncResult result)
		{
			this.EndEnableAccessPoint(result);
			return null;
		}

		/// <summary>
		/// Uses plain AsyncCompletedEventArgs because the operation has no results, only Error,
		/// Cancelled and UserState.
		/// </summary>
		private void OnEnableAccessPointCompleted(object state)
		{
			if (this.EnableAccessPointCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.EnableAccessPointCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}

		public void EnableAccessPointAsync(string Token)
		{
			this.EnableAccessPointAsync(Token, null);
		}

		/// <summary>
		/// Same delegate caching and InvokeAsync pattern, with the token boxed as element 0.
		/// </summary>
		public void EnableAccessPointAsync(string Token, object userState)
		{
			if (this.onBeginEnableAccessPointDelegate == null)
			{
				this.onBeginEnableAccessPointDelegate = this.OnBeginEnableAccessPoint;
			}
			if (this.onEndEnableAccessPointDelegate == null)
			{
				this.onEndEnableAccessPointDelegate = this.OnEndEnableAccessPoint;
			}
			if (this.onEnableAccessPointCompletedDelegate == null)
			{
				this.onEnableAccessPointCompletedDelegate = this.OnEnableAccessPointCompleted;
			}
			base.InvokeAsync(this.onBeginEnableAccessPointDelegate, new object[1]
			{
				Token
			}, this.onEndEnableAccessPointDelegate, this.onEnableAccessPointCompletedDelegate, userState);
		}

		/// <summary>
		/// Forwards straight to the channel. As with enabling, errors surface only as exceptions.
		/// </summary>
		public void DisableAccessPoint(string Token)
		{
			base.Channel.DisableAccessPoint(Token);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginDisableAccessPoint(string Token, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginDisableAccessPoint(Token, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void EndDisableAccessPoint(IAsyncResult result)
		{
			base.Channel.EndDisableAccessPoint(result);
		}

		private IAsyncResult OnBeginDisableAccessPoint(object[] inValues, AsyncCallback callback, object asyncState)
		{
			string token = (string)inValues[0];
			return this.BeginDisableAccessPoint(token, callback, asyncState);
		}

		/// <summary>
		/// A void operation, so null results are returned after End has confirmed completion or
		/// thrown.
		/// </summary>
		private object[] OnEndDisableAccessPoint(IAsyncResult result)
		{
			this.EndDisableAccessPoint(result);
			return null;
		}

		/// <summary>
		/// Raises DisableAccessPointCompleted with plain AsyncCompletedEventArgs when a handler is
		/// attached.
		/// </summary>
		private void OnDisableAccessPointCompleted(object state)
		{
			if (this.DisableAccessPointCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.DisableAccessPointCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}

		public void DisableAccessPointAsync(string Token)
		{
			this.DisableAccessPointAsync(Token, null);
		}

		/// <summary>
		/// Caches delegates and queues the call with {Token}.
		/// </summary>
		public void DisableAccessPointAsync(string Token, object userState)
		{
			if (this.onBeginDisableAccessPointDelegate == null)
			{
				this.onBeginDisableAccessPointDelegate = this.OnBeginDisableAccessPoint;
			}
			if (this.onEndDisableAccessPointDelegate == null)
			{
				this.onEndDisableAccessPointDelegate = this.OnEndDisableAccessPoint;
			}
			if (this.onDisableAccessPointCompletedDelegate == null)
			{
				this.onDisableAccessPointCompletedDelegate = this.OnDisableAccessPointCompleted;
			}
			base.InvokeAsync(this.onBeginDisableAccessPointDelegate, new object[1]
			{
				Token
			}, this.onEndDisableAccessPointDelegate, this.onDisableAccessPointCompletedDelegate, userState);
		}

		/// <summary>
		/// Passes the access point token, credential token, reason and decision in one channel
		/// call, with no local validation.
		/// </summary>
		public void ExternalAuthorization(string AccessPointToken, string CredentialToken, string Reason, Decision Decision)
		{
			base.Channel.ExternalAuthorization(AccessPointToken, CredentialToken, Reason, Decision);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginExternalAuthorization(string AccessPointToken, string CredentialToken, string Reason, Decision Decision, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginExternalAuthorization(AccessPointToken, CredentialToken, Reason, Decision, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void EndExternalAuthorization(IAsyncResult result)
		{
			base.Channel.EndExternalAuthorization(result);
		}

		/// <summary>
		/// Unpacks four values in the order they are packed in ExternalAuthorizationAsync: access
		/// point token, credential token, reason, decision. Index 3 is unboxed to Decision, so it
		/// must hold a boxed Decision value.
		/// </summary>
		private IAsyncResult OnBeginExternalAuthorization(object[] inValues, AsyncCallback callback, object asyncState)
		{
			string accessPointToken = (string)inValues[0];
			string credentialToken = (string)inValues[1];
			string reason = (string)inValues[2];
			Decision decision = (Decision)inValues[3];
			return this.BeginExternalAuthorization(accessPointToken, credentialToken, reason, decision, callback, asyncState);
		}

		/// <summary>
		/// No output, so null results after End completes or throws.
		/// </summary>
		private object[] OnEndExternalAuthorization(IAsyncResult result)
		{
			this.EndExternalAuthorization(result);
			return null;
		}

		/// <summary>
		/// Only Error, Cancelled and UserState reach ExternalAuthorizationCompleted handlers.
		/// </summary>
		private void OnExternalAuthorizationCompleted(object state)
		{
			if (this.ExternalAuthorizationCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.ExternalAuthorizationCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}

		public void ExternalAuthorizationAsync(string AccessPointToken, string CredentialToken, string Reason, Decision Decision)
		{
			this.ExternalAuthorizationAsync(AccessPointToken, CredentialToken, Reason, Decision, null);
		}

		/// <summary>
		/// Boxes the four arguments into a four-element array whose order must match
		/// OnBeginExternalAuthorization's indexes 0 to 3.
		/// </summary>
		public void ExternalAuthorizationAsync(string AccessPointToken, string CredentialToken, string Reason, Decision Decision, object userState)
		{
			if (this.onBeginExternalAuthorizationDelegate == null)
			{
				this.onBeginExternalAuthorizationDelegate = this.OnBeginExternalAuthorization;
			}
			if (this.onEndExternalAuthorizationDelegate == null)
			{
				this.onEndExternalAuthorizationDelegate = this.OnEndExternalAuthorization;
			}
			if (this.onExternalAuthorizationCompletedDelegate == null)
			{
				this.onExternalAuthorizationCompletedDelegate = this.OnExternalAuthorizationCompleted;
			}
			base.InvokeAsync(this.onBeginExternalAuthorizationDelegate, new object[4]
			{
				AccessPointToken,
				CredentialToken,
				Reason,
				Decision
			}, this.onEndExternalAuthorizationDelegate, this.onExternalAuthorizationCompletedDelegate, userState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAccessPointListResponse PACSPort.GetAccessPointList(GetAccessPointListRequest request)
		{
			return base.Channel.GetAccessPointList(request);
		}

		/// <summary>
		/// Blocking paged read of full access points. The items come through the out parameter and
		/// NextStartReference is the return value, which can be passed back as StartReference to
		/// continue.
		/// </summary>
		public string GetAccessPointList(int Limit, string StartReference, out AccessPoint[] AccessPoint)
		{
			GetAccessPointListRequest request = new GetAccessPointListRequest();
			request.Limit = Limit;
			request.StartReference = StartReference;
			GetAccessPointListResponse result = ((PACSPort)this).GetAccessPointList(request);
			AccessPoint = result.AccessPoint;
			return result.NextStartReference;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		IAsyncResult PACSPort.BeginGetAccessPointList(GetAccessPointListRequest request, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginGetAccessPointList(request, callback, asyncState);
		}

		/// <summary>
		/// Starts the paged request without blocking. EndGetAccessPointList must receive the
		/// returned IAsyncResult.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginGetAccessPointList(int Limit, string StartReference, AsyncCallback callback, object asyncState)
		{
			GetAccessPointListRequest request = new GetAccessPointListRequest();
			request.Limit = Limit;
			request.StartReference = StartReference;
			return ((PACSPort)this).BeginGetAccessPointList(request, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAccessPointListResponse PACSPort.EndGetAccessPointList(IAsyncResult result)
		{
			return base.Channel.EndGetAccessPointList(result);
		}

		/// <summary>
		/// Unpacks the response into the out array and the returned continuation reference.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string EndGetAccessPointList(IAsyncResult result, out AccessPoint[] AccessPoint)
		{
			GetAccessPointListResponse inValue = ((PACSPort)this).EndGetAccessPointList(result);
			AccessPoint = inValue.AccessPoint;
			return inValue.NextStartReference;
		}

		/// <summary>
		/// Index 0 must hold a boxed int Limit and index 1 the StartReference, as packed in
		/// GetAccessPointListAsync.
		/// </summary>
		private IAsyncResult OnBeginGetAccessPointList(object[] inValues, AsyncCallback callback, object asyncState)
		{
			int limit = (int)inValues[0];
			string startReference = (string)inValues[1];
			return this.BeginGetAccessPointList(limit, startReference, callback, asyncState);
		}

		/// <summary>
		/// Access points go at index 0 and the next start reference at index 1, the layout
		/// GetAccessPointListCompletedEventArgs is given.
		/// </summary>
		private object[] OnEndGetAccessPointList(IAsyncResult result)
		{
			AccessPoint[] accessPoint = base.GetDefaultValueForInitialization<AccessPoint[]>();
			string nextStartReference = this.EndGetAccessPointList(result, out accessPoint);
			return new object[2]
			{
				accessPoint,
				nextStartReference
			};
		}

		/// <summary>
		/// Raises GetAccessPointListCompleted with the two-slot Results only when a handler exists.
		/// </summary>
		private void OnGetAccessPointListCompleted(object state)
		{
			if (this.GetAccessPointListCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.GetAccessPointListCompleted(this, new GetAccessPointListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		public void GetAccessPointListAsync(int Limit, string StartReference)
		{
			this.GetAccessPointListAsync(Limit, StartReference, null);
		}

		/// <summary>
		/// Lazily creates the delegates and queues the call with {Limit, StartReference}.
		/// </summary>
		public void GetAccessPointListAsync(int Limit, string StartReference, object userState)
		{
			if (this.onBeginGetAccessPointListDelegate == null)
			{
				this.onBeginGetAccessPointListDelegate = this.OnBeginGetAccessPointList;
			}
			if (this.onEndGetAccessPointListDelegate == null)
			{
				this.onEndGetAccessPointListDelegate = this.OnEndGetAccessPointList;
			}
			if (this.onGetAccessPointListCompletedDelegate == null)
			{
				this.onGetAccessPointListCompletedDelegate = this.OnGetAccessPointListCompleted;
			}
			base.InvokeAsync(this.onBeginGetAccessPointListDelegate, new object[2]
			{
				Limit,
				StartReference
			}, this.onEndGetAccessPointListDelegate, this.onGetAccessPointListCompletedDelegate, userState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAccessPointResponse PACSPort.GetAccessPoint(GetAccessPointRequest request)
		{
			return base.Channel.GetAccessPoint(request);
		}

		/// <summary>
		/// Fetches access points by token list and returns the response's AccessPoint array
		/// unchanged.
		/// </summary>
		public AccessPoint[] GetAccessPoint(string[] Token)
		{
			GetAccessPointRequest request = new GetAccessPointRequest();
			request.Token = Token;
			GetAccessPointResponse result = ((PACSPort)this).GetAccessPoint(request);
			return result.AccessPoint;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		IAsyncResult PACSPort.BeginGetAccessPoint(GetAccessPointRequest request, AsyncCallback callback, object asyncState)
		{
			return base.Channel.BeginGetAccessPoint(request, callback, asyncState);
		}

		/// <summary>
		/// Builds a token request and starts it. The result is read with EndGetAccessPoint.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public IAsyncResult BeginGetAccessPoint(string[] Token, AsyncCallback callback, object asyncState)
		{
			GetAccessPointRequest request = new GetAccessPointRequest();
			request.Token = Token;
			return ((PACSPort)this).BeginGetAccessPoint(request, callback, asyncState);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetAccessPointResponse PACSPort.EndGetAccessPoint(IAsyncResult result)
		{
			return base.Channel.EndGetAccessPoint(result);
		}

		/// <summary>
		/// Unwraps the AccessPoint array; failures of the remote call are thrown here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public AccessPoint[] EndGetAccessPoint(IAsyncResult result)
		{
			GetAccessPointResponse inValue = ((PACSPort)this).EndGetAccessPoint(result);
			return inValue.AccessPoint;
		}

		/// <summary>
		/// Reads the token array from index 0 of the argument array.
		/// </summary>
		private IAsyncResult OnBeginGetAccessPoint(object[] inValues, AsyncCallback callback, object asyncState)
		{
			string[] token = (string[])inValues[0];
			return this.BeginGetAccessPoint(token, callback, asyncState);
		}

		/// <summary>
		/// Puts the access point array at index 0 of e.Results.
		/// </summary>
		private object[] OnEndGetAccessPoint(IAsyncResult result)
		{
			AccessPoint[] accessPoint = this.EndGetAccessPoint(result);
			return new object[1]
			{
				accessPoint
			};
		}

		/// <summary>
		/// Typed args are built and the event is raised only when GetAccessPointCompleted has
		/// subscribers.
		/// </summary>
		private void OnGetAccessPointCompleted(object state)
		{
			if (this.GetAccessPointCompleted != null)
			{
				InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
				this.GetAccessPointCompleted(this, new GetAccessPointCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// Convenience overload that passes a null userState.
		/// </summary>
		public void GetAccessPointAsync(string[] Token)
		{
			this.GetAccessPointAsync(Token, null);
		}
	}
}
