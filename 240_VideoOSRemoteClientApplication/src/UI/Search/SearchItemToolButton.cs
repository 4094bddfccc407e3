/*
 * Describes one button on a search row: image resource key, tooltip and command are fixed at
 * construction, while Tag stays settable, and a camera row stores its camera there.
 */
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Search
{
	public class SearchItemToolButton
	{
		#region Constructor

		public SearchItemToolButton(string imageResourceKey, string toolTip, ICommand command)
		{
			ImageResourceKey = imageResourceKey;
			ToolTip = toolTip;
			Command = command;
		}

		#endregion

		#region Public properties

		public string ImageResourceKey { get; }
		public string ToolTip { get; }
		public ICommand Command { get; }
		public object Tag { get; set; }

		#endregion
	}
}
