/*
 * Reads and sets a WinForms ListView selection by item text. GetSelectionText returns the first
 * selected item's text, or "" when nothing is selected. SetSelection adds the first item whose
 * text matches exactly and reports whether one was found.
 */
using System.Windows.Forms;

namespace VideoOS.Mobile.Utilities
{
	public class ListViewHelper
	{
		public static string GetSelectionText(ListView listView)
		{
			string resultText = "";
			// Takes the first selected index; -1 stands for no selection.
			int[] selectedIndices = new int[] { -1 };
			if (listView.SelectedIndices.Count > 0)
				selectedIndices[0] = listView.SelectedIndices[0];
			if (selectedIndices[0] >= 0 && selectedIndices[0] < listView.Items.Count)
				resultText = listView.Items[selectedIndices[0]].Text;
			return resultText;
		}

		public static bool SetSelection(ListView listView, string text)
		{
			bool found = false;
			int index;
			for (index = 0; index < listView.Items.Count; index++)
			{
				if (listView.Items[index].Text == text)
					break;
			}
			// After the loop, index equals Items.Count when no item matched.
			if (index < listView.Items.Count)
			{
				listView.SelectedIndices.Add(index);
				found = true;
			}
			return found;
		}

	}
}
