/*
 * Exposes two fixed Guid values through get-only static properties; the private backing fields are
 * set once by static initializers and never reassigned here.
 */
using System;

namespace VideoOS.EventServer.Shared.Map
{
	public static class MapPluginKinds
	{		
		public static Guid DrarivelPluginKind
		{
			get { return _drarivelPluginKind; }
		}

        public static Guid AccessControlPluginKind
        {
            get { return _accessControlPluginKind; }
        }

        private static Guid _drarivelPluginKind = new Guid("0AA2F247-3F48-4C45-8774-E715A0A1C053");
        
        private static Guid _accessControlPluginKind = new Guid("8053CF92-64A1-49DD-BB24-AA188F33BD75");        
	}
}
