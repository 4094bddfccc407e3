using System;
using System.Collections.Generic;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Performs sorting of a devices by their deviceType and then by name.
	/// </summary>
	public class DeviceComparer : IComparer<Device>
	{
		/// <summary>
		/// Compare the two devices to determine which device shall be listed as first when you sort the devices.
		/// </summary>
		/// <param name="x">First device.</param>
		/// <param name="y">Second device.</param>
		/// <returns>-1 = x less than y, 0 = x equal y, 1 = x greater than y</returns>
		public int Compare(Device x, Device y)
		{
			// Both devices must be non-null; null is rejected rather than sorted first or last.
			if (x == null)
			{
				throw new ArgumentNullException("x");
			}

			if (y == null)
			{
				throw new ArgumentNullException("y");
			}

			// The registered device types are looked up by each device's DeviceType, so both types
			// must be registered for the comparison to work.
			RegisteredDeviceType typeX = App.ServerConfigurationManager.ConfigurationManager.RegisteredDeviceTypes[x.DeviceType];
			RegisteredDeviceType typeY = App.ServerConfigurationManager.ConfigurationManager.RegisteredDeviceTypes[y.DeviceType];
			// Devices are grouped by the SortOrder of their registered type first; a lower
			// SortOrder sorts earlier.
			if (typeX.SortOrder != typeY.SortOrder)
			{
				return typeX.SortOrder.CompareTo(typeY.SortOrder);
			}

			// Within the same type, names are compared alphanumerically, so a name with 2 sorts
			// before one with 10.
			return AlphanumericComparatorFast.CompareStrings(x.Name, y.Name);
		}
	}
}
