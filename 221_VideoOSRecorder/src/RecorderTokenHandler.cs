/*
 * Resolves security token strings to SecurityToken objects and keeps them in the base class's
 * Tokens cache. When a token is missing or marked unavailable and a callback has been set, one
 * worker request is queued per token string. Any number of threads looking up that token block on
 * the same wait object for up to RequestTimeoutMs. The worker stores the outcome, drops the
 * pending entry and wakes every waiter. Tokens is locked before any wait object, in both paths,
 * and FindToken releases Tokens before it waits, so the worker can finish.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Security.Principal;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Threading;
using VideoOS.Common.Telemetry;

namespace VideoOS.Recorder
{
    internal sealed class RecorderTokenHandler : TokenHandlerBase
    {
        private static readonly ILogger Logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("SecurityTokenHandler");

        private ITokenRequestCallback tokenRequestCallback;
        private SmartThreadPool smartThreadPool;
        /// <summary>
        /// Guarded by the Tokens lock. Holds at most one in-flight request per token string, which
        /// lets concurrent lookups of the same token share it.
        /// </summary>
        private readonly Dictionary<string, TokenWaitObject> pendingRequests = new Dictionary<string, TokenWaitObject>();

        private const int RequestTimeoutMs = 20 * 1000;         // 20 seconds
        private const int MaxWorkerThreads = 25;                // We will never have more then this amount of threads in the SmartThreadPool

        private class TokenWaitObject
        {
            public string Token { get; private set; }
            public SecurityToken SecurityToken { get; set; }

            public TokenWaitObject(string token)
            {
                Token = token;
            }
        }

        internal interface ITokenRequestCallback
        {
            SecurityToken GetSecurityToken(string token);
        }

        public RecorderTokenHandler() : base(Logger)
        {
            Logger.LogInformation("TokenHandler started");
        }

        /// <summary>
        /// Lookups go to the server only after a non-null callback is set here. Each non-null call
        /// creates a new worker pool, capped at MaxWorkerThreads threads.
        /// </summary>
        internal void SetTokenRequestCallback(ITokenRequestCallback tokenCallback)
        {
            tokenRequestCallback = tokenCallback;
            if (tokenCallback != null)
            {
                smartThreadPool = new SmartThreadPool(60 * 1000, MaxWorkerThreads, 2, 256*1024) { Name = "Token handler" };
            }
        }

        protected override void AddToken(SecurityToken securityToken)
        {
            if (securityToken == null)
                throw new ArgumentNullException(nameof(securityToken));

            // An existing token object is updated in place instead of being replaced, so code that
            // already holds the reference sees the new Identity.
            lock (Tokens)
            {
                SecurityToken existingToken;
                if (Tokens.TryGetValue(securityToken.Value, out existingToken))
                {
                    // Update the identity associated with this token!
                    existingToken.Identity = securityToken.Identity;
                    Logger.LogInformation("Token updated ({TokenCount})", Tokens.Count);
                }
                else
                {
                    Tokens.Add(securityToken.Value, securityToken);
                    Logger.LogInformation("Token added ({TokenCount})", Tokens.Count);
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread. Exceptions from the callback other than OutOfMemoryException are
        /// only logged, which leaves securityToken null, and the waiters are still woken below.
        /// </summary>
        private object ThreadPoolCallback(object obj)
        {
            var twObj = obj as TokenWaitObject;
            SecurityToken securityToken = null;
            try
            {
                Logger.LogInformation("Requested token from server");
                securityToken = tokenRequestCallback.GetSecurityToken(twObj.Token);
                if (securityToken == null)
                {
                    Logger.LogWarning("Token requested from server failed (null token returned)");
                }
                else if (securityToken.IsUnavailable)
                {
                    Logger.LogWarning("Token requested from server is unavailable");
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("Token requested from server failed. Exception: {ExceptionMessage}", ex.Message);
            }
            // AddToken takes the Tokens lock again. Monitor locks are re-entrant, so this nested
            // lock does not block.
            lock (Tokens)
            {
                if (securityToken != null)
                {
                    AddToken(securityToken);
                }
                // The pending entry is removed before waiters are woken. A later lookup that still
                // finds no token therefore queues a new request instead of joining this finished
                // one.
                pendingRequests.Remove(twObj.Token);

                // The result is written under the wait object's own lock, which is the lock
                // FindToken waits on, so PulseAll reaches every thread blocked in Monitor.Wait.
                lock (twObj)
                {
                    twObj.SecurityToken = securityToken;
                    System.Threading.Monitor.PulseAll(twObj);
                }
            }
            return twObj;
        }

        protected override SecurityToken FindToken(string token)
        {
            SecurityToken securityToken = null;
            TokenWaitObject twObj = null;
            lock (Tokens)
            {
                // A cached token marked unavailable is evicted, and the lookup then falls through
                // to a fresh server request as if the token had never been cached.
                Tokens.TryGetValue(token, out securityToken);

                // Remove existing token if it is unavailable
                if (securityToken != null && securityToken.IsUnavailable == true)
                {
                    Tokens.Remove(token);
                    securityToken = null;
                }

                if (securityToken == null && tokenRequestCallback != null)
                {
                    // Only the first caller for a token queues work. Later callers pick up the
                    // same TokenWaitObject and wait on it.
                    if (!pendingRequests.TryGetValue(token, out twObj))
                    {
                        twObj = new TokenWaitObject(token);
                        pendingRequests.Add(token, twObj);
                        smartThreadPool.QueueWorkItem(ThreadPoolCallback, twObj);
                    }
                }
            }
            // The Tokens lock is released before this point. Waiting while still holding it would
            // block the worker, which needs Tokens before it can publish.
            if (twObj != null)
            {
                lock (twObj) // ensure thread worker is done
                {
                    // If the worker has already published a token, the wait is skipped. If the
                    // published result was null, the thread still waits up to the full 20 seconds
                    // before it returns null.
                    if (twObj.SecurityToken == null)
                    {
                        System.Threading.Monitor.Wait(twObj, RequestTimeoutMs);
                    }
                    securityToken = twObj.SecurityToken;
                }
            }
            return securityToken;
        }
    }
}
