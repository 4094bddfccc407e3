/*
 * Checks how MM025Decryption picks an encryption type from a list of file names. A name with an
 * unrelated extension is passed over, and the earlier .MZE file gives EncryptedAndCompressed ahead
 * of the later .men one. A lone .pqz name gives NotEncrypted.
 */
using System.Collections.Generic;
using VideoOS.DatabaseUtility.MM025;
using Xunit;

namespace VideoOS.Tests.MM025
{
	public class MM025DecryptionTests
	{
		[Fact]
		public void FirstIndexFileWithAKnownExtensionDecidesTheEncryption()
		{
			var files = new List<string> { @"C:\db\notes.txt", @"C:\db\00408C_1.MZE", @"C:\db\00408C_2.men" };

			Assert.Equal(MM025Decryption.EncryptionType.EncryptedAndCompressed, new MM025Decryption(files).GetEncryptionType());
			Assert.Equal(MM025Decryption.EncryptionType.NotEncrypted, new MM025Decryption(new List<string> { "00408C_1.pqz" }).GetEncryptionType());
		}
	}
}
