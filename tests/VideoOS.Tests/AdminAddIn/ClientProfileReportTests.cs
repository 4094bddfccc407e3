using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin;
using VideoOS.Common.SharedComponent.ClientProfile;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// The client profile settings report (080): a button setting's row is read through its cell, as the report's entries are made.
	/// </summary>
	public class ClientProfileReportTests
	{
		private static string Reported(IClientProfileButtonPlugin plugin, string value)
		{
			var cell = new DataGridViewButtonSettingCell(false, plugin) { SettingValue = value };
			return new ClientProfileSettingReportEntry(new ClientProfileUISetting("Key", "Title", cell, null, null)).LocalizedSettingValue;
		}

		[Fact]
		public void AnEncryptionKeyOrPasswordIsMaskedAndAnEmptyOneStaysEmpty()
		{
			Assert.Equal("********", Reported(new EncryptionKey(), "abc123"));
			Assert.Equal("********", Reported(new EncryptionPassword(), "secret"));
			Assert.Equal("", Reported(new EncryptionKey(), ""));
		}
	}
}
