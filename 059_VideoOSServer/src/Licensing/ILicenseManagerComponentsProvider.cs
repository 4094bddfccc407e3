namespace VideoOS.Server.Licensing
{
	/// <summary>
	/// Factory contract that creates IDevicePackInfo instances for licensing code.
	/// </summary>
	internal interface ILicenseManagerComponentsProvider
	{
		IDevicePackInfo CreateDevicePackInfo();
	}
}
