/*
 * User control for the PTZ panel of a video view. It holds a 3×3 grid of direction and home
 * buttons, zoom buttons, a preset list, a digital zoom check box and buttons to load and save Ipix
 * views. Every button stores its PTZ type in its Tag, and one handler turns clicks into PtzEvent.
 * The view then enables the controls that the selected camera supports and fills in its presets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl
{
	/// <summary>
	/// The PTZ panel of a video view: direction, home and zoom buttons, the camera's presets and the
	/// digital zoom switch. It only reports what the operator asks for (PtzEvent,
	/// PresetSelectedEvent); the view sends it to the selected camera.
	/// </summary>
	public class PtzPanelControlForm : UserControl
	{
		/// <summary>
		/// A PTZ command asked for on the panel (or an auxiliary output switched by the view).
		/// </summary>
		public class PtzEventArgs : EventArgs
		{
			/// <summary>
			/// The panel has buttons only for Up through ZoomOut; the Aux values are never raised
			/// by this control.
			/// </summary>
			public enum PtzTypes
			{
				Up, Down, Left, Right, UpLeft, UpRight, DownLeft, DownRight, Home, ZoomIn, ZoomOut,
				Aux1On, Aux1Off, Aux2On, Aux2Off, Aux3On, Aux3Off, Aux4On, Aux4Off
			}

			public PtzEventArgs(PtzTypes ptzType)
			{
				PtzType = ptzType;
			}

			public PtzTypes PtzType { get; private set; }
		}

		/// <summary>
		/// The preset chosen on the panel.
		/// </summary>
		public class PresetSelectedEventArgs : EventArgs
		{
			public PresetSelectedEventArgs(string preset)
			{
				Preset = preset;
			}

			public string Preset { get; private set; }
		}

		public delegate void PtzEventHandler(object sender, PtzEventArgs e);
		public delegate void PresetSelectedEventHandler(object sender, PresetSelectedEventArgs e);

		public event PtzEventHandler PtzEvent;
		public event PresetSelectedEventHandler PresetSelectedEvent;
		public event EventHandler IpixLoadActivatedEvent;
		public event EventHandler IpixSaveActivatedEvent;

		private readonly Button[] panButtons;
		private readonly Button[] tiltButtons;
		private readonly Button[] panTiltButtons;
		private readonly Button[] zoomButtons;
		private readonly ComboBox presets = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly CheckBox digitalZoom = new CheckBox { Text = "Digital zoom", AutoSize = true };
		private readonly Button ipixLoad = new Button { Text = "Load view" };
		private readonly Button ipixSave = new Button { Text = "Save view" };

		public PtzPanelControlForm()
		{
			const int size = 28;
			// Buttons sit in a grid of 28-pixel cells offset by 4 pixels. For example, column 2
			// and row 1 place upRight's neighbour "right" at (60, 32). Zoom buttons go in column
			// 4, leaving column 3 as a gap.
			Button upLeft = NewButton("\u2196", PtzEventArgs.PtzTypes.UpLeft, 0, 0, size);
			Button up = NewButton("\u2191", PtzEventArgs.PtzTypes.Up, 1, 0, size);
			Button upRight = NewButton("\u2197", PtzEventArgs.PtzTypes.UpRight, 2, 0, size);
			Button left = NewButton("\u2190", PtzEventArgs.PtzTypes.Left, 0, 1, size);
			// Home is kept in no array, so SetPtzControlsEnableStatus never disables it.
			NewButton("\u2302", PtzEventArgs.PtzTypes.Home, 1, 1, size);
			Button right = NewButton("\u2192", PtzEventArgs.PtzTypes.Right, 2, 1, size);
			Button downLeft = NewButton("\u2199", PtzEventArgs.PtzTypes.DownLeft, 0, 2, size);
			Button down = NewButton("\u2193", PtzEventArgs.PtzTypes.Down, 1, 2, size);
			Button downRight = NewButton("\u2198", PtzEventArgs.PtzTypes.DownRight, 2, 2, size);
			Button zoomIn = NewButton("+", PtzEventArgs.PtzTypes.ZoomIn, 4, 0, size);
			Button zoomOut = NewButton("-", PtzEventArgs.PtzTypes.ZoomOut, 4, 2, size);
			panButtons = new[] { left, right };
			tiltButtons = new[] { up, down };
			panTiltButtons = new[] { upLeft, upRight, downLeft, downRight };
			zoomButtons = new[] { zoomIn, zoomOut };

			// The preset list and the other controls start at x = 6 × 28 = 168, to the right of
			// the button grid.
			presets.Location = new Point(6 * size, 4);
			presets.Width = 120;
			presets.SelectedIndexChanged += new EventHandler(OnPresetSelected);
			digitalZoom.Location = new Point(6 * size, 34);
			ipixLoad.Location = new Point(6 * size, 60);
			ipixSave.Location = new Point(6 * size, 88);
			ipixLoad.Click += delegate { IpixLoadActivatedEvent?.Invoke(this, EventArgs.Empty); };
			ipixSave.Click += delegate { IpixSaveActivatedEvent?.Invoke(this, EventArgs.Empty); };
			Controls.Add(presets);
			Controls.Add(digitalZoom);
			Controls.Add(ipixLoad);
			Controls.Add(ipixSave);
			Size = new Size(290, 182);
			// The Ipix buttons start disabled until the view enables them for a camera that
			// supports them.
			SetIpixEnabledStatus(false);
		}

		private Button NewButton(string text, PtzEventArgs.PtzTypes type, int column, int row, int size)
		{
			// The Tag carries the button's PTZ type, which OnPtzButton casts back when the button
			// is clicked.
			Button button = new Button { Text = text, Location = new Point(4 + column * size, 4 + row * size), Size = new Size(size, size), Tag = type };
			button.Click += new EventHandler(OnPtzButton);
			Controls.Add(button);
			return button;
		}

		private void OnPtzButton(object sender, EventArgs e)
		{
			PtzEvent?.Invoke(this, new PtzEventArgs((PtzEventArgs.PtzTypes)((Button)sender).Tag));
		}

		private void OnPresetSelected(object sender, EventArgs e)
		{
			// The list can change selection with nothing selected, for example after SetPresets
			// clears it; no event is raised in that case.
			if (presets.SelectedItem != null)
				PresetSelectedEvent?.Invoke(this, new PresetSelectedEventArgs((string)presets.SelectedItem));
		}

		/// <summary>
		/// The presets of the selected camera.
		/// </summary>
		public void SetPresets(string[] names)
		{
			presets.Items.Clear();
			presets.Items.AddRange(names);
			// The list is disabled when the camera has no presets.
			presets.Enabled = names.Length > 0;
		}

		/// <summary>
		/// Enables the buttons of what the selected camera can do.
		/// </summary>
		public void SetPtzControlsEnableStatus(bool pan, bool tilt, bool zoom)
		{
			foreach (Button b in panButtons) b.Enabled = pan;
			foreach (Button b in tiltButtons) b.Enabled = tilt;
			// Diagonal moves need both pan and tilt.
			foreach (Button b in panTiltButtons) b.Enabled = pan && tilt;
			foreach (Button b in zoomButtons) b.Enabled = zoom;
		}

		/// <summary>
		/// Enables loading and saving the view of a 360-degree (Ipix) camera.
		/// </summary>
		public void SetIpixEnabledStatus(bool enabled)
		{
			ipixLoad.Enabled = enabled;
			ipixSave.Enabled = enabled;
		}

		/// <summary>
		/// These two properties let the view enable the digital zoom box and read or set its state.
		/// </summary>
		public bool EnableDigitalZoomCheckBox
		{
			get { return digitalZoom.Enabled; }
			set { digitalZoom.Enabled = value; }
		}

		public bool EnableDigitalZoomCheckedState
		{
			get { return digitalZoom.Checked; }
			set { digitalZoom.Checked = value; }
		}
	}
}
