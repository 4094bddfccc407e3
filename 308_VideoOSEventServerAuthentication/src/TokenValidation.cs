/*
 * Validates "TOKEN#guid" strings against a remote HTTP endpoint and caches the resulting users for
 * ten minutes per token. Validate checks the token's shape and returns a cached, unexpired user
 * straight away. Otherwise it calls DoRequest, which fetches XML through DoRequestDocument and
 * builds the user through CreateUserID, and stores the result with AddTokenToCache. Two
 * dictionaries, one grouped by user name and one by token string, are kept in step under one
 * recursive reader-writer lock. User events fire when a name's first token arrives or its last one
 * leaves. Start launches the one-minute expiry sweep, and Close stops it and empties the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Net;
using System.Xml;
using System.Text;
using System.Timers;
using VideoOS.EventServer.Authentication.Data;
using System.Web;
using VideoOS.Platform;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.EventServer.Authentication
{
    /// <summary>
    /// DoRequest, DoRequestDocument and CreateUserID are the override points. VmoTokenValidation
    /// overrides CreateUserID, and TokenValidationEx overrides DoRequest.
    /// </summary>
    public class TokenValidation : UserValidation
    {
        /// <summary>
        /// Maps each user name to that user's tokens, keyed by token string. An inner dictionary is
        /// dropped as soon as it becomes empty, so every remaining name has at least one cached
        /// token.
        /// </summary>
        private Dictionary<string, Dictionary<string, IToken>> _tokenUserCache;
        /// <summary>
        /// Flat index from token string to token, used by Validate for lookups and by the expiry
        /// sweep. Every change goes through AddTokenToCache or RemoveTokenFromCache, so it stays in
        /// step with the per-user map.
        /// </summary>
        private Dictionary<string, IToken> _tokenStringCache;
        /// <summary>
        /// Recursion is enabled because RemoveTokenFromCache takes the write lock itself. The
        /// sweep, Close and Validate call it while already holding that lock, and without recursion
        /// those nested entries would throw LockRecursionException.
        /// </summary>
        private ReaderWriterLockSlim _tokenCacheLock;

        //memory cleaning
        private System.Timers.Timer _cacheCleanupTimer;
        /// <summary>
        /// 0 when no sweep is running and 1 during one. It is set with Interlocked, so a timer tick
        /// that overlaps a running sweep skips instead of waiting on the lock.
        /// </summary>
        private int _syncPoint;

        /// <summary>
        /// Validate compares this against "XPCO" to decide whether to replace the path of the
        /// validation URI.
        /// </summary>
        private string _serverType;
        private Uri _serverUri;
         
        /// <summary>
        /// Only stores the settings and creates empty caches and the lock. Nothing expires until
        /// Start runs the timer.
        /// </summary>
        public TokenValidation(string serverType, Uri serverUri)
        {
            _serverType = serverType;
            _serverUri = serverUri;

            _syncPoint = 0;
            _tokenUserCache = new Dictionary<string, Dictionary<string, IToken>>();
            _tokenStringCache = new Dictionary<string, IToken>();
            _tokenCacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }

        #region Virtual Members
        // Do an HTTP request to the verification end point
        protected virtual UserId DoRequest(Uri uri, string tokenString)
        {
            // Every exception becomes a null result, which Validate treats as a rejected token.
            // This includes a failed HTTP call, unreadable XML, and a response without a
            // methodresponse/user element, which fails when its InnerText is read. The error is
            // logged before null is returned.
            try
            {
                UriBuilder builder = new UriBuilder(uri);                
                // URL-encoding keeps characters in the token such as '+', '&' and '#' from
                // breaking the query string. The '#' that every accepted token contains would
                // otherwise start a URI fragment.
                string encodedTokenString = System.Web.HttpUtility.UrlEncode(tokenString);

                // get the name corresponding to the token
                builder.Path += "tokenvalidation.xml";
                // Assigning Query replaces any query already on the URI. The path, however, is
                // appended without a separator, so a base path of ServerConnector/ becomes
                // ServerConnector/tokenvalidation.xml.
                builder.Query = string.Format(CultureInfo.InvariantCulture, "token={0}", encodedTokenString);

                XmlDocument document = DoRequestDocument(builder.Uri, "GET", null);

                XmlElement userElement = document.SelectSingleNode("methodresponse/user") as XmlElement;
                // An empty user element means the server named no user. That case falls through to
                // the log below and a null result.
                if (!string.IsNullOrEmpty(userElement.InnerText))
                {
                    string domainUser = userElement.InnerText.Replace('/', '\\');
                    if (domainUser.ToUpperInvariant().StartsWith("WINNT:\\\\", StringComparison.OrdinalIgnoreCase))
                    {
                        domainUser = domainUser.Remove(0, 8).ToLowerInvariant();
                    }
                    // The base CreateUserID only sets Name. Subclasses can replace it with a full
                    // identity lookup.
                    return CreateUserID(domainUser);
                }

                if (EnvironmentManager.Instance != null)
                {
                    EnvironmentManager.Instance.Log(true, "TokenValidation", "Error validating token. Cannot resolve user: The request was not sent from a trusted server.");
                }
            }
            catch (Exception error)
            {
                if (EnvironmentManager.Instance != null)
                {
                    EnvironmentManager.Instance.Log(true, "TokenValidation", string.Format(CultureInfo.InvariantCulture, "Error validating token with error: {0}", error.Message));
                }
            }
            return null;
        }

        /// <summary>
        /// Sends one HTTP request and parses the whole response body as XML. It catches nothing, so
        /// network errors, non-success statuses (reported by HttpWebRequest as WebException) and
        /// malformed XML all propagate to the caller.
        /// </summary>
        protected virtual XmlDocument DoRequestDocument(Uri requestUri, string method, byte[] content)
        {
            // Send request and get response
            HttpWebRequest request = WebRequest.Create(requestUri) as HttpWebRequest;
            request.AllowAutoRedirect = true;
            request.MaximumAutomaticRedirections = 10;
            request.Method = method;
            request.ProtocolVersion = new Version(1, 1);
            // 30 seconds converted to 30,000 ms, the unit that HttpWebRequest.Timeout uses.
            request.Timeout = (int)new TimeSpan(0, 0, 30).TotalMilliseconds;
            request.ContentType = "text/xml";
            request.Accept = "*/*";

            // Only POST callers pass a body. A GET sends none and leaves ContentLength unset.
            if (content != null)
            {
                // ContentLength is set before GetRequestStream. The using block closes the request
                // stream before GetResponse is called.
                request.ContentLength = content.Length;

                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(content, 0, content.Length);
                }
            }

            // The document is fully loaded before the using blocks dispose the reader, stream and
            // response, so the returned XmlDocument no longer depends on the connection.
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                // load xml document from response stream
                using (Stream stream = response.GetResponseStream())
                {
                    using (XmlReader xmlReader = XmlReader.Create(stream))
                    {
                        XmlDocument document = new XmlDocument();
                        document.Load(xmlReader);
                        return document;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Called on a thread-pool thread each minute by the timer from Start. Expired tokens are
        /// gathered first and removed afterwards, because RemoveTokenFromCache edits
        /// _tokenStringCache and changing a dictionary during enumeration throws.
        /// </summary>
        protected void OnCacheCleanupTimerEvent(object source, ElapsedEventArgs e)
        {
            // Only the caller that switches _syncPoint from 0 to 1 sweeps. A tick that arrives
            // while a sweep is still running returns at once.
            if (Interlocked.CompareExchange(ref _syncPoint, 1, 0) == 0)
            {
                _tokenCacheLock.EnterWriteLock();
                try
                {
                    List<IToken> removeList = new List<IToken>();
                    foreach (IToken token in _tokenStringCache.Values)
                    {
                        if (token.IsExpired())
                        {
                            removeList.Add(token);
                        }
                    }
                    foreach (IToken token in removeList)
                    {
                        RemoveTokenFromCache(token);
                    }
                }
                finally
                {
                    _tokenCacheLock.ExitWriteLock();
                }
                // Reset after the write lock has been released, so the next tick can sweep again.
                _syncPoint = 0;
            }
        }

        /// <summary>
        /// Stores the token in both indexes. It returns true when the same token string was already
        /// listed under that user name and false when it is new. The user-validated event fires
        /// only when the token is that name's first. For example, a second, different token for the
        /// same name adds an entry without an event.
        /// </summary>
        protected bool AddTokenToCache(IToken token)
        {
            // Optimistic locking: We expect the token is not expired or already in cache
            _tokenCacheLock.EnterWriteLock();
            bool bAlreadyExist;
            try
            {
                Dictionary<string, IToken> tokenDictionary;
                if (!_tokenUserCache.TryGetValue(token.UserName, out tokenDictionary))
                {
                    tokenDictionary = new Dictionary<string, IToken>();
                    _tokenUserCache.Add(token.UserName, tokenDictionary);
                }

                if (!tokenDictionary.ContainsKey(token.TokenString))
                {
                    tokenDictionary.Add(token.TokenString, token);
                    if (tokenDictionary.Count == 1)
                    {
                        FireUserSuccesfullyValidatedEvent(token.UserID);
                    }
                    bAlreadyExist = false;
                }
                else
                {
                    // A repeated token string replaces the older instance. Because a new Token
                    // carries a fresh ten-minute deadline, this renews the token's expiry.
                    tokenDictionary[token.TokenString] = token;
                    bAlreadyExist = true;
                }

                // The indexer is used instead of Add, so a revalidated token string overwrites its
                // old entry instead of throwing.
                _tokenStringCache[token.TokenString] = token;
            }
            finally
            {
                _tokenCacheLock.ExitWriteLock();
            }
            return bAlreadyExist;
        }

        /// <summary>
        /// Removes the token string from both indexes, and a token that is not cached changes
        /// nothing. When it was the last token of its user name, the name is dropped and the
        /// user-removed event fires while the write lock is still held, so handlers run with the
        /// cache locked.
        /// </summary>
        protected void RemoveTokenFromCache(IToken token)
        {
            _tokenCacheLock.EnterWriteLock();
            try
            {
                bool fireEvent = false;
                Dictionary<string, IToken> tokenDictionary;
                if (_tokenUserCache.TryGetValue(token.UserName, out tokenDictionary))
                {
                    if (tokenDictionary.Remove(token.TokenString))
                    {
                        if (tokenDictionary.Count == 0)
                        {
                            fireEvent = true;
                            _tokenUserCache.Remove(token.UserName);
                        }
                    }
                }
                // Removed from the flat index whether or not a per-user entry was found.
                _tokenStringCache.Remove(token.TokenString);
                if (fireEvent)
                {
                    FireUserRemovedEvent(token.UserID);
                }
            }
            finally
            {
                _tokenCacheLock.ExitWriteLock();
            }
        }

        #region Virtual methods

        /// <summary>
        /// Builds a user holding only the name. No SID or type is filled in.
        /// </summary>
        protected virtual UserId CreateUserID(string userName)
        {
            return new UserId {Name = userName};
        }

        protected bool ValidateTokenHeader(string tokenHeader)
        {
            // Matches the literal TOKEN case-insensitively, so "token" and "Token" also pass,
            // while null fails.
            return ((tokenHeader != null) &&
                    String.Equals(tokenHeader.ToUpper(CultureInfo.InvariantCulture), "TOKEN", StringComparison.Ordinal));
        }

        protected bool ValidateTokenGuid(string tokenGuid)
        {
            Guid guid;
            // Accepts any layout that Guid.TryParse understands, for example with or without
            // braces or hyphens.
            return Guid.TryParse(tokenGuid, out guid);
        }

        #endregion

        #region UserValidation implementation

        /// <summary>
        /// Returns the resolved user, or null when the token is malformed or rejected. Example:
        /// "TOKEN#&lt;a GUID&gt;" passes the shape check, while "TOKEN#abc" fails it and is only
        /// logged, without contacting the server. Text after a second '#' is not checked but
        /// remains part of the cache key and of the value sent to the server.
        /// </summary>
        public virtual UserId Validate(string tokenString)
        {
            if (!string.IsNullOrWhiteSpace(tokenString))
            {
                // check if the token has the correct structure before sending it to the remote server
                string[] tokenStringParts = tokenString.Split('#');
                if ((tokenStringParts.Length >= 2) && (ValidateTokenHeader(tokenStringParts[0]) && ValidateTokenGuid(tokenStringParts[1])))
                {
                    // Holds an expired cached token, so the finally block can evict it if the
                    // server no longer returns a user for that string.
                    IToken removedToken = null;
                    try
                    {
                        // The read lock lets concurrent lookups proceed. Returning from inside the
                        // try still releases it through the inner finally.
                        _tokenCacheLock.EnterReadLock();
                        try
                        {
                            IToken cachedToken;
                            if (_tokenStringCache.TryGetValue(tokenString, out cachedToken))
                            {
                                // We have the token in the list
                                if (!cachedToken.IsExpired())
                                    return cachedToken.UserID;
                                else
                                    removedToken = cachedToken;
                            }
                        }
                        finally
                        {
                            _tokenCacheLock.ExitReadLock();
                        }

                        // We need the set the uri to the correct path for validating the token.
                        UriBuilder validationUri = new UriBuilder(_serverUri);

                        // Is only relevant for evaluation against the MeltaLio Corporate Management server
                        if (_serverType.Equals("XPCO"))
                            validationUri.Path = "ServerConnector/";

                        // The remote call runs with no lock held, so a slow server does not block
                        // other validations or the sweep. The cache can change in the meantime,
                        // which the identity check in the finally block accounts for.
                        UserId userId = DoRequest(validationUri.Uri, tokenString);
                        if (userId != null)
                        {
                            IToken token = new Token(tokenString, userId);
                            // True means the token string was still cached under this user and has
                            // just been replaced by the new instance, so nothing is left to evict.
                            if (AddTokenToCache(token))
                            {
                                // It is already in the cache, so we don't need to remove it
                                removedToken = null;
                            }
                            return token.UserID;
                        }
                    }
                    finally
                    {
                        // Runs on every exit, including the early return of a cached user, when
                        // removedToken is still null.
                        if (removedToken != null)
                        {
                            // We could not resolve the name so remove it from the cache
                            _tokenCacheLock.EnterWriteLock();
                            try
                            {
                                IToken currentToken;
                                // The token is evicted only if the cache still holds that exact
                                // expired instance. If another call has since stored a fresh token
                                // for the same string, it is left alone.
                                if (_tokenStringCache.TryGetValue(removedToken.TokenString, out currentToken) && ReferenceEquals(currentToken, removedToken))
                                {
                                    RemoveTokenFromCache(removedToken);
                                }
                            }
                            finally
                            {
                                _tokenCacheLock.ExitWriteLock();
                            }
                        }
                    }
                }
                else if (EnvironmentManager.Instance != null)
                {
                    EnvironmentManager.Instance.Log(true, "TokenValidation", string.Format(CultureInfo.InvariantCulture, "Error validating token. Invalid format."));
                }
            }
            else if (EnvironmentManager.Instance != null)
            {
                EnvironmentManager.Instance.Log(true, "TokenValidation", string.Format(CultureInfo.InvariantCulture, "Error validating token. Token is null or empty."));

            }
            return null;
        }

        #endregion

        #region AbstractUserValidationBase implementation

        /// <summary>
        /// Without this call, expired tokens stay cached until Close, or until Validate replaces
        /// them. System.Timers.Timer raises Elapsed on thread-pool threads, which is why every
        /// cache access takes the lock.
        /// </summary>
        public override void Start()
        {
            _cacheCleanupTimer = new System.Timers.Timer();
            _cacheCleanupTimer.AutoReset = true;
            _cacheCleanupTimer.Interval = 60000; //1 Min
            _cacheCleanupTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnCacheCleanupTimerEvent);
            _cacheCleanupTimer.Start();
        }

        /// <summary>
        /// Stops the sweep first, then empties the cache. The user-removed event fires once for
        /// each user name that still had tokens.
        /// </summary>
        public override void Close()
        {
            if (_cacheCleanupTimer != null)
            {
                _cacheCleanupTimer.Stop();
                _cacheCleanupTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnCacheCleanupTimerEvent);
                _cacheCleanupTimer.Dispose();
            }

            _tokenCacheLock.EnterWriteLock();
            try
            {
                // The values are copied into an array first, because RemoveTokenFromCache edits
                // the dictionary being iterated.
                IToken[] tokens = new IToken[_tokenStringCache.Count];
                _tokenStringCache.Values.CopyTo(tokens, 0);
                foreach (IToken token in tokens)
                {
                    RemoveTokenFromCache(token);
                }
            }
            finally
            {
                _tokenCacheLock.ExitWriteLock();
            }
        }

        #endregion
    }

    /// <summary>
    /// Replaces the lookup with a single POST whose reply carries the name, SID, type, GUID and
    /// groups directly, so the result is not built through CreateUserID.
    /// </summary>
    public class TokenValidationEx : TokenValidation
    {
        private Uri _serverUri;

        public TokenValidationEx(Uri serverUri)
            : base("XPE", serverUri)
        {
            _serverUri = serverUri;
        }

        /// <summary>
        /// The request always goes to tokenvalidationex.xml at the root of _serverUri, because Path
        /// is assigned rather than appended.
        /// </summary>
        protected override UserId DoRequest(Uri uri, string tokenString)
        {
            try
            {
                UriBuilder builder = new UriBuilder(_serverUri) { Path = "tokenvalidationex.xml" };

                // SecurityElement.Escape replaces XML special characters such as < and &, so they
                // stay as text inside the token element. The resulting body looks like
                // inputxml=<methodcall><token>TOKEN#…</token><retrievegroups /></methodcall>, and
                // retrievegroups asks for the group list read below.
                string content = string.Format(CultureInfo.InvariantCulture, "inputxml={0}", string.Format(CultureInfo.InvariantCulture, "<methodcall><token>{0}</token><retrievegroups /></methodcall>", System.Security.SecurityElement.Escape(tokenString)));

                XmlDocument document = DoRequestDocument(builder.Uri, "POST", Encoding.UTF8.GetBytes(content));

                // get all xml elements that we might need later
                XmlElement nameElement = document.SelectSingleNode("methodresponse/name") as XmlElement;
                XmlElement sidElement = document.SelectSingleNode("methodresponse/sid") as XmlElement;
                XmlElement displayNameElement = document.SelectSingleNode("methodresponse/displayname") as XmlElement;
                XmlElement typeElement = document.SelectSingleNode("methodresponse/type") as XmlElement;
                XmlElement guidElement = document.SelectSingleNode("methodresponse/guid") as XmlElement;
                XmlNodeList memberOfGroups = document.SelectNodes("methodresponse/retrievedgroups/group");

                // A non-empty name signals success. Every other element is optional.
                if ((nameElement != null) && (!String.IsNullOrEmpty(nameElement.InnerText)))
                {
                    UserId userId = new UserId();
                    userId.Name = nameElement.InnerText;
                    if ((sidElement != null) && (!String.IsNullOrEmpty(sidElement.InnerText)))
                    {
                        userId.Sid = sidElement.InnerText;
                    }
                    else
                    {
                        // With no SID in the reply, the SID falls back to
                        // InternalSID.CreateInternalSID applied to the name.
                        userId.Sid = InternalSID.CreateInternalSID(userId.Name);
                    }
                    if (displayNameElement != null)
                    {
                        userId.DisplayName = displayNameElement.InnerText;
                    }
                    if (typeElement != null)
                    {
                        // Matching is case-insensitive, so "adUser" becomes WindowsUser while any
                        // unlisted text becomes InvalidIdentity. Without a type element, Type
                        // keeps the UserId default.
                        switch (typeElement.InnerText.ToUpperInvariant())
                        {
                            case "BASICUSER":
                                userId.Type = UserIdType.BasicUser;
                                break;
                            case "ADUSER":
                                userId.Type = UserIdType.WindowsUser;
                                break;
                            case "ADGROUP":
                                userId.Type = UserIdType.WindowsGroup;
                                break;
                           default:
                                userId.Type = UserIdType.InvalidIdentity;
                                break;
                        }
                    }
                    Guid guid;
                    // A Windows user whose SID passes Utils.IsNetworkService gets
                    // Utils.NetworkServiceID, whatever the guid element says. Otherwise a missing
                    // or unparsable guid leaves Guid untouched.
                    if (userId.Type == UserIdType.WindowsUser && Utils.IsNetworkService(userId.Sid))
                    {
                        userId.Guid = Utils.NetworkServiceID;
                    }
                    else if (guidElement != null && Guid.TryParse(guidElement.InnerText, out guid))
                    {
                        userId.Guid = guid;
                    }

                    // SelectNodes gives an empty list when the reply has no groups, so MemberOf
                    // then becomes an empty array.
                    if (memberOfGroups != null)
                    {
                        var groups = new string[memberOfGroups.Count];

                        for (int i = 0; i < memberOfGroups.Count; i++)
                        {
                            groups[i] = memberOfGroups[i].InnerText;
                        }
                        userId.MemberOf = groups;
                    }

                    return userId;
                }

                // If there is no name, check if there is a result
                XmlElement resultElement = document.SelectSingleNode("methodresponse/result") as XmlElement;
                XmlElement errorIdElement = document.SelectSingleNode("methodresponse/errorid") as XmlElement;
                if ((resultElement != null) && (errorIdElement != null) && (EnvironmentManager.Instance != null))
                {
                    EnvironmentManager.Instance.Log(true, "TokenValidationEx", String.Format(CultureInfo.InvariantCulture, "Token validation failed with result: {0}, error: {1}", resultElement.InnerText, errorIdElement.InnerText));
                }
            }
            catch (Exception error)
            {
                if (EnvironmentManager.Instance != null)
                {
                    EnvironmentManager.Instance.Log(true, "TokenValidationEx", String.Format(CultureInfo.InvariantCulture, "Error validating token with error: {0}", error.Message)); 
                }
            }
            return null;
        }
    }

}
