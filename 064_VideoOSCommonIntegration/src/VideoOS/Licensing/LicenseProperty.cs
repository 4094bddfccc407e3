/*
 * Plain holder for a license property's type, name and value, all as strings.
 */
namespace VideoOS.Licensing
{
	public class LicenseProperty
	{
		public LicenseProperty() {}

		public string PropertyType { get; set; }

		public string Name { get; set; }

		public string Value { get; set; }
	}
}
