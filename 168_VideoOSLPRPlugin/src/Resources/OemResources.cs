using VideoOS.LPR.Common.OEM;

namespace VideoOS.LPR.Plugin.Resources
{
	/// <summary>
	/// Provides access to the OEM and/or Language specific strings in the right culture.
	/// </summary>
	static internal class OemResources
	{
		/// <summary>
		/// Starts with the default package; replacing it changes the result of every property below
		/// from then on.
		/// </summary>
		static private OemResourcePackageHelper _resourcePackage = new OemResourcePackageHelper(false);

		/// <summary>
		/// This is the custom OEM resource package helper, it should be set to the definition provided by the OEM to
		/// obtain customized string for instance.
		/// </summary>
		/// <param name="oemResourcePackageHelper">Instance of the LPR create OemResourcePackageHelper object.</param>
		static public void SetCustomOemResourcePackageHelper(OemResourcePackageHelper oemResourcePackageHelper)
		{
			// Swaps the package used by all later reads; a null value makes each property throw
			// when it is read.
			_resourcePackage = oemResourcePackageHelper;
		}

		/// <summary>
		/// Get the OEM/Manufacturer/Company name with redundancy (OEM supported).
		/// </summary>
		static public string Manufacturer
		{
			get { return _resourcePackage.GetResourceString("Manufacturer"); }
		}

		/// <summary>
		/// Get the OEM/Manufacturer/Company short name (OEM supported).
		/// </summary>
		static public string CompanyNameShort
		{
			get { return _resourcePackage.GetResourceString("CompanyNameShort"); }
		}

		/// <summary>
		/// Get the shortest product name to be used by the Smart Client (OEM supported).
		/// </summary>
		static public string SmartClientProductName
		{
			get { return _resourcePackage.GetResourceString("SmartClientProductName"); }
		}

		/// <summary>
		/// Get a product name to be used (OEM supported, plain text).
		/// </summary>
		static public string LPRProductNamePlain
		{
			get { return _resourcePackage.GetResourceString("LPRProductNamePlain"); }
		}

		/// <summary>
		/// Gets a full and official product name (OEM supported).
		/// </summary>
		static public string LPRProductNameFull
		{
			get { return _resourcePackage.GetResourceString("LPRProductNameFull"); }
		}

		/// <summary>
		/// Gets a description of the supported plate styles to be used on 
		/// vendor web pages (OEM supported).
		/// </summary>
		static public string SupportedLicensePlateStylesWeb
		{
			get { return _resourcePackage.GetResourceString("SupportedLicensePlateStylesWeb"); }
		}

	}
}
