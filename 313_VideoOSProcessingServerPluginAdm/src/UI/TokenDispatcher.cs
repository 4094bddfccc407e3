/*
 * Keeps the current site's identity token string and checks it for renewal on a timer. The first
 * read of ActiveToken copies the token from the login settings cache and starts a repeating timer.
 * Each tick reads the token's "exp" claim. Within five minutes of expiry it re-reads the cache and
 * ticks every 10 seconds; otherwise it sleeps until five minutes before expiry. TokenRenewed fires
 * whenever the cached string differs from the held one. Every member locks on the instance, so
 * reads, renewals and ticks never overlap, and handlers run while that lock is held.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Timers;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using Timer = System.Timers.Timer;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI
{
    public class TokenDispatcher
    {
        public delegate void TokenRenewedEventHandler(object source, EventArgs args);

        public event TokenRenewedEventHandler TokenRenewed
        {
            add
            {
                // Removing first means adding the same handler twice still leaves it subscribed
                // once.
                _tokenRenewedEventHandler -= value;
                _tokenRenewedEventHandler += value;
            }
            remove { _tokenRenewedEventHandler -= value; }
        }

        public string ActiveToken
        {
            get
            {
                lock (this)
                {
                    // The timer is created lazily on the first read. Later reads return the held
                    // string and do not consult the cache.
                    if (_expireTimer == null)
                    {
                        UpdateActiveToken();
                        // The first tick comes after 5000 ms, and that tick recomputes the
                        // interval from the token's expiry.
                        _expireTimer = new Timer(NumOfMsToCheckIfTokenShouldBeRenewed);
                        _expireTimer.Elapsed += OnActiveTokenCloseToExpire;
                        _expireTimer.AutoReset = true;
                        _expireTimer.Enabled = true;
                    }

                    return _activeToken;
                }
            }
        }

        public DateTime ActiveTokenExpireTime
        {
            get
            {
                lock (this)
                {
                    try
                    {
                        var jwtHandler = new JwtSecurityTokenHandler();
                        var jwtToken = jwtHandler.ReadToken(_activeToken) as JwtSecurityToken;
                        // "exp" is in seconds since the Unix epoch, so it is multiplied by 1000 to
                        // get milliseconds.
                        long expTime = long.Parse(jwtToken.Payload["exp"].ToString());
                        DateTimeOffset dateTimeOffset = DateTimeOffset.FromUnixTimeMilliseconds(expTime * 1000);
                        return dateTimeOffset.UtcDateTime;
                    }
                    catch (Exception exception)
                    {
                        // A missing or unreadable token, or one without an "exp" claim, is logged
                        // here and the exception is rethrown to the caller.
                        EnvironmentManager.Instance.Log(nameof(TokenDispatcher), true,
                            nameof(ActiveTokenExpireTime), exception.Message, exception);
                        throw;
                    }
                }
            }
        }

        private void UpdateActiveToken()
        {
            lock (this)
            {
                var tokenString = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.CurrentSite)
                    .IdentityTokenCache.Token;
                // Assigning and raising the event only on a change keeps a cache that has not
                // changed from firing TokenRenewed on every tick.
                if (tokenString != _activeToken)
                {
                    _activeToken = tokenString;
                    OnTokenRenewed();
                }
            }
        }

        private void OnActiveTokenCloseToExpire(object source, ElapsedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    var utcTimeNow = DateTime.Now.ToUniversalTime();
                    var excpTime = ActiveTokenExpireTime;

                    // For example, if the token expires in 3 minutes, now plus 5 minutes is past
                    // expiry, so the token is re-read and polled every 10 seconds until the cache
                    // holds a new one.
                    if (utcTimeNow.AddMinutes(NumOfMinutesBeforeExpirationToRenewToken) >= excpTime)
                    {
                        UpdateActiveToken();
                        _expireTimer.Interval = 10000; // 10000ms = 10 sek
                    }
                    else
                    {
                        // For example, if the token expires in 20 minutes, the interval is
                        // 1,200,000 - 300,000 = 900,000 ms. The tick then lands at the five-minute
                        // threshold. Math.Max keeps the interval at 1000 ms or more.
                        _expireTimer.Interval = Math.Max(1000, (excpTime - utcTimeNow).TotalMilliseconds -
                                                               NumOfMinutesBeforeExpirationToRenewToken * 60 * 1000);
                    }
                }
                catch (Exception exception)
                {
                    EnvironmentManager.Instance.Log(nameof(TokenDispatcher), true, nameof(OnActiveTokenCloseToExpire),
                        exception.Message, exception);
                    throw;
                }
            }
        }

        protected virtual void OnTokenRenewed()
        {
            // Copying to a local first means an unsubscribe between the null check and the call
            // cannot null the delegate being invoked.
            TokenRenewedEventHandler handler = _tokenRenewedEventHandler;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private const int NumOfMsToCheckIfTokenShouldBeRenewed =
            5000; // Interval specified in ms.

        /// <summary>
        /// The same value is both the renewal threshold and the lead time subtracted when the next
        /// tick is scheduled.
        /// </summary>
        private const int NumOfMinutesBeforeExpirationToRenewToken =
            5; // Num of minutes to reduce time to with _expireTimer interval

        private TokenRenewedEventHandler _tokenRenewedEventHandler;
        private string _activeToken;
        private Timer _expireTimer;
    }
}
