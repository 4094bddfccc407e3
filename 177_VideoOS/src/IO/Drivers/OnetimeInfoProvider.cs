/*
 * Holds a fixed URI, user name, password and token so a Central proxy can log on once with
 * supplied values. QueryToken returns the constructor's token unchanged on every call.
 */
using System;
using VideoOS.ICPDriver.Proxies;

namespace VideoOS.IO.Drivers
{
    public class OnetimeInfoProvider : IInfoProvider
    {
        private string _token;

        public OnetimeInfoProvider(Uri uri, string userName, string password, string token)
		{
			Uri = uri;
			UserName = userName;
			Password = password;
            _token = token;
		}

		public Uri Uri { get; }

		public string UserName { get; }

		public string Password { get; }

        public string QueryToken()
        {
            return _token;
        }
	}
}
