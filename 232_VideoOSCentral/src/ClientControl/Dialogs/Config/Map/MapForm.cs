/*
 * Dialog that edits a map's name, colour and background image, then saves it to the server. The
 * background list holds a blank entry for no background, the server's images, and the map's
 * current file. Accept writes the values into the same MapInfo object and saves it through
 * ServerData.
 */
using System;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Dialogs.Config.Map
{
	/// <summary>
	/// A map's name, colour and background image (one the server holds); OK saves the map.
	/// </summary>
	public class MapForm : EditForm
	{
		private readonly MapInfo mapInfo;
		private readonly ServerData serverData;
		private readonly TextBox name;
		private readonly Button color = new Button { Text = "Colour..." };
		private readonly ComboBox background = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

		public MapForm(MapInfo mapInfo, ServerData serverData, SharedGUIdata sharedGUIdata) : base("Map")
		{
			this.mapInfo = mapInfo;
			this.serverData = serverData;
			AddRow("Name", name = NewTextBox(mapInfo.name));
			color.BackColor = mapInfo.color;
			color.Click += new EventHandler(OnColor);
			AddRow("Colour", color);
			// The blank entry stands for "no background".
			background.Items.Add("");
			foreach (string image in serverData.getImages())
				background.Items.Add(image);
			// Adds the current file when the server no longer lists it, so it can still be
			// selected and kept. A null file counts as the blank entry, so null is never added.
			if (!background.Items.Contains(mapInfo.backgroundFile ?? ""))
				background.Items.Add(mapInfo.backgroundFile);
			background.SelectedItem = mapInfo.backgroundFile ?? "";
			AddRow("Background", background);
		}

		private void OnColor(object sender, EventArgs e)
		{
			using (ColorDialog dialog = new ColorDialog { Color = color.BackColor })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					color.BackColor = dialog.Color;
			}
		}

		protected override bool Accept()
		{
			if (name.Text.Trim() == "")
				return false;
			mapInfo.name = name.Text.Trim();
			mapInfo.color = color.BackColor;
			// If nothing is selected, the background is stored as an empty string.
			mapInfo.backgroundFile = (string)background.SelectedItem ?? "";
			// The map is saved to the server before the dialog closes; a blank name returns false
			// above, so nothing is saved in that case.
			serverData.saveObject(mapInfo.id, typeof(MapInfo), mapInfo);
			return true;
		}
	}
}
