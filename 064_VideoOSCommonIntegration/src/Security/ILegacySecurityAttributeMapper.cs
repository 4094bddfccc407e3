using System;

namespace VideoOS.Common.Integration.Security
{
	/// <summary>
	/// Contains the mapping of legacy security attributes to the security action of the common security model.
	/// </summary>
	public interface ILegacySecurityAttributeMapper
	{
		/// <summary>
		/// Returns the security action information corresponding to the specified legacy security attribute identifier.
		/// </summary>
		/// <param name="legacySecurityAttributeId">The legacy security attribute identifier to get the information about</param>
		/// <returns>The security action information corresponding to the legacySecurityAttributeId</returns>
		LegacySecurityActionInformation GetSecurityActionInformation(string legacySecurityAttributeId);

		/// <summary>
		/// Converts the specified namespaceId and securityAction to the security action information.
		/// </summary>
		/// <param name="namespaceId">Namespace identifier</param>
		/// <param name="securityAction">Security action</param>
		/// <returns>Security action information</returns>
		LegacySecurityActionInformation GetSecurityActionInformation(Guid namespaceId, string securityAction);
	}

	/// <summary>
	/// Represents VideoOS namespace for legacy security model.
	/// </summary>
	public static class LegacySecurityArea
	{
		/// <summary>
		/// Device.
		/// </summary>
		public const string Device = "Device";

		/// <summary>
		/// Matrix.
		/// </summary>
		public const string Matrix = "Matrix";

        /// <summary>
        /// Application.
        /// </summary>
        public const string Application = "Application";

		/// <summary>
		/// View group
		/// </summary>
		public const string ViewGroup = "ViewGroup";
	}
}
