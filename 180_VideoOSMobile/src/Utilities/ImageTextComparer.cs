using System.Collections;
using System.Windows.Forms;

namespace VideoOS.Mobile.Utilities
{
	/// <summary>
	/// Compares two ListViewItems by their image first and then by their text, case-insensitively
	/// (the first column of ListViewColumnSorter).
	/// </summary>
	public class ImageTextComparer : IComparer
	{
		private readonly CaseInsensitiveComparer _textCompare = new CaseInsensitiveComparer();

		public int Compare(object x, object y)
		{
			var itemX = (ListViewItem)x;
			var itemY = (ListViewItem)y;
			var result = itemX.ImageIndex.CompareTo(itemY.ImageIndex);
			if (result == 0)
			{
				result = string.Compare(itemX.ImageKey ?? "", itemY.ImageKey ?? "", System.StringComparison.Ordinal);
			}
			return result != 0 ? result : _textCompare.Compare(itemX.Text, itemY.Text);
		}
	}
}
