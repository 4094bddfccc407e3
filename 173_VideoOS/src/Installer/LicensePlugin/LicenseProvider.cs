/*
 * Selects a license check by licenseType. An empty license string and an unrecognized type both
 * give NotFound. For 'LicenseFile', license is a file path that goes through LicenseChecker's
 * decrypt-and-verify check.
 */
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.LicensePlugin
{
	public class LicenseProvider : LicenseProviderBase
	{
		public override LicenseStatus CheckLicense(string license, string licenseType, string productKey)
		{
			if (license.Length == 0)
			{
				return LicenseStatus.NotFound;
			}
			
			switch (licenseType)
			{
				case "LicenseFile": return CheckLicenseFile(license, productKey);
				case "LicenseKey": return CheckLicenseKey(license);
				case "LicenseService": return CheckLicenseService(license);
				default: return LicenseStatus.NotFound;
			}
		}

		private LicenseStatus CheckLicenseFile(string file, string productKey)
		{
			// A new checker is made per call, so no license state carries over between checks.
			LicenseChecker checker = new LicenseChecker();
			return checker.Check(file, productKey);
		}

		private LicenseStatus CheckLicenseKey(string key)
		{
			return TestCaseCheckLicense(key);
		}

		private LicenseStatus CheckLicenseService(string url)
		{
			return LicenseStatus.Ok;
		}

		private LicenseStatus TestCaseCheckLicense(string key)
		{
			if (key.Contains("ok"))
			{
				return LicenseStatus.Ok;
			}
			if (key.Contains("expired"))
			{
				return LicenseStatus.Expired;
			}
			if (key.Contains("invalid"))
			{
				return LicenseStatus.Invalid;
			}
			if (key.Contains("demo"))
			{
				return LicenseStatus.Demo;
			}
			if (key.Contains("trial"))
			{
				return LicenseStatus.Demo;
			}

			return LicenseStatus.Invalid;
		}
	}
}
