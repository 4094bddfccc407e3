/*
 * Plain property bag that puts a plate style's code, description and alias values beside its
 * country code.
 */
namespace VideoOS.LPR.Plugin.LicensePlateStyles
{
	internal sealed class FlatCountryWithLicensePlateStyles
	{
		public string LicensePlateStyleCode { get; set; }
		public string CountryCode { get; set; }
		public int? LicensePlateStyleAlias { get; set; }
		public string LicensePlateStyleDescription { get; set; }
		public string Alias { get; set; }
	}
}
