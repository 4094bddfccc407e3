using System;

namespace VideoOS.Common.Proxy.Server
{
	/// <summary>
	/// internal object - do not reference
	/// </summary>
	[Serializable]
	public class CustomSettingInfo : VideoOS.Shared.ServerAPI.WCF.Interface.ICustomSettingInfo
	{
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public DateTime LastModifiedTime { get; set; }

		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public string LastModifiedUser { get; set; }
	}
}
