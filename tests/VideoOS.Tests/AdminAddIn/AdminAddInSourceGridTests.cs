using System.Reflection;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.PlatformAddIn;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	/// <summary>
	/// The plug-in pages' source grid (080): a click on a button cell names the row as GetTag and GetRow take it.
	/// </summary>
	public class AdminAddInSourceGridTests
	{
		[Fact]
		public void AButtonClickNamesTheRowWhoseTagAndValuesTheHandlerReads()
		{
			using (var grid = new UserControlSourceGrid())
			{
				grid.SetHeaders(new object[] { "Name", "Action" });
				grid.AddRow(new object[] { "first", new GridCell("Edit") { CellType = typeof(Button) } }, "tag 1");
				grid.AddRow(new object[] { "second", new GridCell("Edit") { CellType = typeof(Button) } }, "tag 2");
				RowColEventArgs click = null;
				grid.ButtonClickEvent += (sender, e) => click = e;

				typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(grid.Grid, new object[] { new DataGridViewCellEventArgs(1, 1) });

				Assert.Equal("tag 2", grid.GetTag(click.Row));
				Assert.Equal("second", grid.GetRow(click.Row)[0]);
				Assert.Equal(1, click.Col);
			}
		}
	}
}
