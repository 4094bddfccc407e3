/*
 * Defines fixed Guid identifiers for service types, one public static readonly field each, built
 * once when the class is first used. Every field carries a CA1707 suppression since the names
 * contain underscores.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common.Services
{
    public static class ServiceTypes
    {
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public static readonly Guid ServiceType_EventServerService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public static readonly Guid ServiceType_LogService = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");

        // Services built into the Service Registry
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public static readonly Guid ServiceType_TransactService = new Guid("50CE62AA-2CDB-4eed-BB5E-6C487D41EE81");

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public static readonly Guid ServiceType_RegisteredService = new Guid("DC4E7BB6-D8C9-4179-80B9-37ED9715EE9A");

        /// <summary>
        /// Guid parsing ignores case, so the lowercase groups here and above produce the same
        /// values as uppercase would.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public static readonly Guid ServiceType_ServiceChannel = new Guid("517AFD85-CDEE-4d50-A9EA-991C0801DA21");

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public static readonly Guid ServiceType_EnterpriseRecorder = new Guid("46ECECAA-5890-4B91-89B2-D071C312321F");

		/// <summary>
		/// Like the others, this literal is parsed during type initialization, so a malformed
		/// string would surface as a failure on first access to any field.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
		public static readonly Guid ServiceType_LPRServerService = new Guid("BA177CB7-5A9B-42B8-988D-CFBA91CA44E3");
	}
}
