/*
 * Takes device pack info as XML; reports license method and count per product id.
 */
namespace VideoOS.Server.Licensing
{
	internal interface IDevicePackInfo
	{
		void Initialize(string devicePackInfoXml);

		void GetLicenseInfo(string productId, out string licenseMethod, out int licenseCount);
	}
}
