/*
 * Checks that DatabaseUtility.IsDatabase judges a folder by its contents: a fresh empty temporary
 * folder is NotDatabase, and the same folder counts as MM025 once it holds one empty file with an
 * index-style name.
 */
using System.IO;
using VideoOS.DatabaseUtility;
using Xunit;

namespace VideoOS.Tests.MM025
{
	public class DatabaseUtilityTests
	{
		[Fact]
		public void AFolderIsAnMM025DatabaseWhenItHoldsIndexFiles()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			try
			{
				Assert.Equal(DatabaseUtility.DatabaseUtility.DatabaseType.NotDatabase, DatabaseUtility.DatabaseUtility.IsDatabase(folder));

				File.WriteAllText(Path.Combine(folder, "00408C_1.pqz.0"), string.Empty);
				Assert.Equal(DatabaseUtility.DatabaseUtility.DatabaseType.MM025, DatabaseUtility.DatabaseUtility.IsDatabase(folder));
			}
			finally
			{
				// The recursive delete also removes the written file, so the temporary folder is
				// gone whether the test passes or fails.
				Directory.Delete(folder, true);
			}
		}
	}
}
