using System;

namespace VideoOS.Common.Proxy.Server
{
	/// <summary>
	/// internal object - do not reference
	/// </summary>
	[Serializable]
	public class ViewGroupInfo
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

		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public bool ReadOnly { get; set; }

		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public ViewGroupType ViewGroupType { get; set; }
	}
}
