/*
 * Implements IDriverResourcesLookup by passing each display-name lookup, with its reference id and
 * culture, straight to the static DriverResourcesLookup.
 */
using System.Globalization;
using VideoOS.Common.DriverResources;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Administration.Client
{
	internal class AdminIDriverResourcesLookup : IDriverResourcesLookup
	{
		public string GetDisplayNameByGuid(string displayNameReferenceId, CultureInfo culture)
		{
			return DriverResourcesLookup.GetDisplayNameByGuid(displayNameReferenceId, culture);
		}
	}
}
