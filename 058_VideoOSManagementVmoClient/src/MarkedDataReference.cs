using System;
using System.Collections.ObjectModel;

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// A thin MarkedData reference, which is response from VirtualMaterialObjectClient.MarkedData.AddMarkedData.
	/// </summary>
	public sealed class MarkedDataReference
	{
		/// <summary>
		/// Wraps the passed array without copying it; later changes to that array show through.
		/// </summary>
		readonly ReadOnlyCollection<string> devices;

		internal MarkedDataReference(IVmoRepositories repositories, string reference, DateTime time, string[] devices)
		{
			Repositories = repositories;
			Reference = reference;
			Time = time;
			this.devices = new ReadOnlyCollection<string>(devices);
		}

		/// <summary>
		/// Passed on to MarkedData so it uses the same repositories as the call that produced this
		/// reference.
		/// </summary>
		internal IVmoRepositories Repositories { get; set; }

		/// <summary>
		/// Gets the reference. If this is used as an input argument in QueryMarkedData, the system will created a Uri reference to open the marked data in external components, e.g. the Smart Client it self.
		/// </summary>
		public string Reference { get; internal set; }

		/// <summary>
		/// Gets the Time at which the MarkedData was created.
		/// </summary>
		public DateTime Time { get; internal set; }

		/// <summary>
		/// Gets the device ids of the marked data.
		/// </summary>
		public ReadOnlyCollection<string> Devices => devices;
	}
}
