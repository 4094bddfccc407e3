/*
 * Resolves a token string to a user id, answering from an in-memory cache when it can and
 * otherwise by an HTTP GET to the default configured host, whose reply is then cached. Two
 * dictionaries hold the cache, one keyed by user name and then token string, the other by token
 * string alone. AddTokenToCache and RemoveTokenFromCache keep the two in step under one
 * reader/writer lock. Start launches a background loop that purges expired tokens. Close cancels
 * that loop and empties both caches, and Dispose also releases the lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml;

using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;

using VideoOS.EventServer.UserValidation;
using VideoOS.EventServer.Utils;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.UserValidation
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
	public class TokenValidation : UserValidation, IDisposable
	{
		/// <summary>
		/// Per-user index: user name to that user's tokens keyed by token string;
		/// RemoveTokenFromCache drops a user's entry once its last token is gone.
		/// </summary>
		private Dictionary<string, Dictionary<string, IToken>> _tokenUserCache = new Dictionary<string, Dictionary<string, IToken>>();
		/// <summary>
		/// Flat index by token string, used by the lookup in Validate and by the expiry sweep.
		/// </summary>
		private Dictionary<string, IToken> _tokenStringCache = new Dictionary<string, IToken>();

		/// <summary>
		/// Recursion is required because the sweep and Validate already hold the write lock when
		/// they call RemoveTokenFromCache, which enters it again.
		/// </summary>
		private ReaderWriterLockSlim _tokenCacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

		private bool _disposed = false;
		/// <summary>
		/// Non-null only between Start and Close; Start uses it to avoid launching a second sweep
		/// loop.
		/// </summary>
		CancellationTokenSource _cancellationToken = null;

		public TokenValidation(IUserIdCache userIdCache)
			: base(userIdCache)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionsTypes")]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		protected virtual UserId DoRequest(Uri uri, string tokenString)
		{
			try
			{
				// Client must send the "#" characers encoded otherwise it will be treated as a "fragment"
				string encodedToken = HttpUtility.UrlEncode(tokenString);

				UriBuilder uriBuilder = new UriBuilder(uri);

				uriBuilder.Path += "tokenvalidation.xml";

				uriBuilder.Query = string.Format(CultureInfo.InvariantCulture, "token={0}", encodedToken);

				XmlDocument document = DoRequestDocument(uriBuilder.Uri, "GET", null);

				XmlElement userElement = document.SelectSingleNode("methodresponse/user") as XmlElement;
				if (!string.IsNullOrEmpty(userElement.InnerText))
				{
					string accountName = userElement.InnerText.Replace('/', '\\');
					if (accountName.ToUpperInvariant().StartsWith(@"WINNT:\\", StringComparison.OrdinalIgnoreCase))
					{
						accountName = accountName.Remove(0, 8).ToLowerInvariant();
					}

					return CreateUserId(accountName);
				}
			}
			catch (Exception exception)
			{
				Log.Debug("TokenValidation", string.Format(CultureInfo.InvariantCulture, "Error validating token with error: {0}", exception.Message));
			}

			return null;
		}

		/// <summary>
		/// Sends a synchronous HTTP/1.1 request with a 30-second timeout and at most 10 redirects.
		/// A body is written only when content is non-null, and the whole response is parsed as
		/// XML. Error status codes and unparsable bodies reach the caller as exceptions.
		/// </summary>
		protected virtual XmlDocument DoRequestDocument(Uri requestUri, string method, byte[] content)
		{
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(requestUri);
			webRequest.AllowAutoRedirect = true;
			webRequest.MaximumAutomaticRedirections = 10;
			webRequest.Method = method;
			webRequest.ProtocolVersion = new Version(1, 1);
			webRequest.Timeout = (int)new TimeSpan(0, 0, 30).TotalMilliseconds;
			webRequest.ContentType = "text/xml";
			webRequest.Accept = "*/*";

			if (content != null)
			{
				webRequest.ContentLength = content.Length;
				using (Stream outputStream = webRequest.GetRequestStream())
				{
					outputStream.Write(content, 0, content.Length);
				}
			}

			using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
			{
				using (Stream inputStream = webResponse.GetResponseStream())
				{
					using (XmlReader reader = XmlReader.Create(inputStream))
					{
						XmlDocument document = new XmlDocument();
						document.Load(reader);

						return document;
					}
				}
			}
		}

		/// <summary>
		/// Runs one sweep, then schedules the next through ContinueAfterDelay with a 5000 delay, so
		/// the loop is a chain of tasks. Sweep errors are logged without stopping the chain, and
		/// cancellation ends it silently.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Since this method is called in a Task, we want to catch all exceptions")]
		private void CheckForTokenExperation(CancellationToken cancellationToken)
		{
			try
			{
				cancellationToken.ThrowIfCancellationRequested();

				try
				{
					_tokenCacheLock.EnterWriteLock();
					try
					{
						// Expired tokens are collected first and removed afterwards, because
						// removing from _tokenStringCache while enumerating its Values would break
						// the enumeration.
						List<IToken> expired = new List<IToken>();
						foreach (IToken token in _tokenStringCache.Values)
						{
							if (token.IsExpired())
							{
								expired.Add(token);
							}
						}
						foreach (IToken token in expired)
						{
							RemoveTokenFromCache(token);
						}
					}
					finally
					{
						_tokenCacheLock.ExitWriteLock();
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception exception)
				{
					Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in TokenValidation main inner loop with message: {0}", exception.GetInnerMessage()));
				}

				// Checked again after the sweep so no further sweep is scheduled once Close has
				// cancelled.
				cancellationToken.ThrowIfCancellationRequested();

				Task.Factory.StartNew(() => { }).ContinueAfterDelay(5 * 1000, x => CheckForTokenExperation(cancellationToken));
			}
			catch (OperationCanceledException)
			{ }
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in TokenValidation main loop with message: {0}", exception.GetInnerMessage()));
			}
		}

		/// <summary>
		/// Inserts or overwrites the token in both indexes. It returns true only when this user's
		/// dictionary already held the same token string, i.e. an existing entry was replaced.
		/// </summary>
		protected bool AddTokenToCache(IToken token)
		{
			bool replaced;

			_tokenCacheLock.EnterWriteLock();
			try
			{
				Dictionary<string, IToken> userTokens;

				if (!_tokenUserCache.TryGetValue(token.UserName, out userTokens))
				{
					userTokens = new Dictionary<string, IToken>();
					_tokenUserCache.Add(token.UserName, userTokens);
				}

				if (!userTokens.ContainsKey(token.TokenString))
				{
					userTokens.Add(token.TokenString, token);
					replaced = false;
				}
				else
				{
					userTokens[token.TokenString] = token;
					replaced = true;
				}

				_tokenStringCache[token.TokenString] = token;
			}
			finally
			{
				_tokenCacheLock.ExitWriteLock();
			}

			return replaced;
		}

		/// <summary>
		/// Removes whatever is stored under the token's string, not necessarily this instance;
		/// absent entries are ignored.
		/// </summary>
		protected void RemoveTokenFromCache(IToken token)
		{
			_tokenCacheLock.EnterWriteLock();
			try
			{
				Dictionary<string, IToken> userTokens;

				if (_tokenUserCache.TryGetValue(token.UserName, out userTokens))
				{
					if (userTokens.Remove(token.TokenString))
					{
						if (userTokens.Count == 0)
						{
							_tokenUserCache.Remove(token.UserName);
						}
					}
				}

				_tokenStringCache.Remove(token.TokenString);
			}
			finally
			{
				_tokenCacheLock.ExitWriteLock();
			}
		}

		protected bool ValidateTokenHeader(string tokenHeader)
		{
			// Case-insensitive match on "TOKEN"; null gives false.
			return tokenHeader != null && tokenHeader.ToUpper(CultureInfo.InvariantCulture) == "TOKEN";
		}

		protected bool ValidateTokenGuid(string tokenGuid)
		{
			Guid valueGuid;

			return Guid.TryParse(tokenGuid, out valueGuid);
		}

		protected virtual UserId CreateUserId(string userName)
		{
			UserId userId = new UserId();
			userId.Name = userName;

			return userId;
		}

		/// <summary>
		/// The string must split on '#' into at least two parts, the first "TOKEN" in any case and
		/// the second a GUID, e.g. "Token#&lt;guid&gt;". The whole original string, not the GUID
		/// alone, is the cache key and what is sent to the server. Returns null for malformed
		/// input, an unknown token or a failed request.
		/// </summary>
		public virtual UserId Validate(string tokenString)
		{
			if (!string.IsNullOrWhiteSpace(tokenString))
			{
				string[] tokenParts = tokenString.Split('#');

				if (tokenParts.Length >= 2 && ValidateTokenHeader(tokenParts[0]) && ValidateTokenGuid(tokenParts[1]))
				{
					// Token exists, but is expired
					IToken expiredToken = null;

					try
					{
						_tokenCacheLock.EnterReadLock();
						try
						{
							IToken token;

							// if we find a valid token in the cache return its userId,
							// an expired one is remembered for removal
							if (_tokenStringCache.TryGetValue(tokenString, out token))
							{
								if (!token.IsExpired())
								{
									// Every successful validation, cached or fresh, is reported to
									// the shared user id cache.
									UserIdCache.UserValidated(token.UserID);

									return token.UserID;
								}
								else
								{
									expiredToken = token;
								}
							}
						}
						finally
						{
							_tokenCacheLock.ExitReadLock();
						}

						// The read lock is already released here, so other validations and the
						// sweep are not blocked during the network request.
						VideoOS.EventServer.Common.Domain.ConfigHost configHost = VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetConfigHost(VideoOS.Event.Server.Communication.ServerConfigManager.Instance.DefaultHostGuid);

						UriBuilder uriBuilder = new UriBuilder(configHost.URIs.Default);
						// XPServer hosts get the path "ServerConnector/"; other hosts keep the
						// default URI's path, to which DoRequest appends the endpoint name.
						if (configHost.Type.Equals(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer))
						{
							uriBuilder.Path = "ServerConnector/";
						}

						UserId userId = DoRequest(uriBuilder.Uri, tokenString);
						if (userId != null)
						{
							IToken token = new Token(tokenString, userId);
							if (AddTokenToCache(token))
							{
								// only clear this token if it was not replaced
								expiredToken = null;
							}

							UserIdCache.UserValidated(token.UserID);

							return token.UserID;
						}
					}
					finally
					{
						// Rechecked under the write lock with ReferenceEquals, because another
						// thread may have cached a new token under the same string after the read
						// lock was released.
						if (expiredToken != null)
						{
							_tokenCacheLock.EnterWriteLock();
							try
							{
								IToken currentToken;
								if (_tokenStringCache.TryGetValue(expiredToken.TokenString, out currentToken) && ReferenceEquals(currentToken, expiredToken))
								{
									RemoveTokenFromCache(expiredToken);
								}
							}
							finally
							{
								_tokenCacheLock.ExitWriteLock();
							}
						}
					}
				}
				else
				{
					Log.Debug("TokenValidation", "Error validating token: invalid token");
				}
			}
			else
			{
				Log.Debug("TokenValidation", "Error validating token, token is null or empty");
			}

			return null;
		}

		public override void Start()
		{
			if (_cancellationToken == null)
			{
				_cancellationToken = new CancellationTokenSource();
				Task.Factory.StartNew(() => CheckForTokenExperation(_cancellationToken.Token));
			}
		}

		/// <summary>
		/// Discarding both caches makes later validations go back to the server; Start may be
		/// called again afterwards.
		/// </summary>
		public override void Close()
		{
			if (_cancellationToken != null)
			{
				_cancellationToken.Cancel();
				_cancellationToken.Dispose();
				_cancellationToken = null;
			}

			_tokenCacheLock.EnterWriteLock();
			try
			{
				_tokenStringCache.Clear();
				_tokenUserCache.Clear();
			}
			finally
			{
				_tokenCacheLock.ExitWriteLock();
			}
		}

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The cancellation source is disposed here only if Close has not already disposed and
		/// cleared it.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_tokenCacheLock.Dispose();

					if (_cancellationToken != null)
					{
						_cancellationToken.Cancel();
						_cancellationToken.Dispose();
					}
				}

				_disposed = true;
			}
		}
		#endregion
	}
}
