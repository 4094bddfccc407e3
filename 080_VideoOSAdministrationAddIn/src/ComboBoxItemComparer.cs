/*
 * Orders combo box entries so that untagged entries come before tagged ones, tagged entries sort
 * by name ignoring case, and among untagged entries the select-device entry precedes the none
 * entry.
 */
using System;
using System.Collections.Generic;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
	public class ComboBoxItemComparer : IComparer<ComboBoxItem>
	{
		public int Compare(ComboBoxItem x, ComboBoxItem y)
		{
			if (x == null)
			{
				throw new ArgumentNullException("x");
			}
			if (y == null)
			{
				throw new ArgumentNullException("y");
			}
			if (x.Tag != null && y.Tag != null)
			{
				return string.Compare(x.Name, y.Name, comparisonType: StringComparison.OrdinalIgnoreCase);
			}
			if (x.Tag is null && y.Tag != null)
			{
				return -1;
			}
			if (x.Tag != null && y.Tag is null)
			{
				return 1;
			}
			if (x.Name == ReplaceHardwareResources.SelectDevice && y.Name == ReplaceHardwareResources.DeviceNone)
			{
				return -1;
			}
			if (x.Name == ReplaceHardwareResources.DeviceNone && y.Name == ReplaceHardwareResources.SelectDevice)
			{
				return 1;
			}
			// Any other pair of untagged entries compares equal, so their order is left to the
			// sort.
			return 0;
		}
	}
}
