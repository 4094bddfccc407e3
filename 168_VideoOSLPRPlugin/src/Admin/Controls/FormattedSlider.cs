/*
 * Shows the fixed AutoTooltip text in place of a WPF Slider's own drag tooltip. The base's private
 * tooltip is read by reflection and cached; both drag handlers run the base first, then overwrite
 * its content.
 */
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VideoOS.LPR.Plugin.Admin.Controls
{
	public class FormattedSlider : Slider
	{
		private ToolTip __autoToolTipControl;
		public string AutoTooltip { get; set; }

		protected override void OnThumbDragStarted(DragStartedEventArgs e)
		{
			base.OnThumbDragStarted(e);
			if (!string.IsNullOrEmpty(AutoTooltip) && AutoToolTipControl != null)
			{
				AutoToolTipControl.Content = AutoTooltip;
			}
		}

		protected override void OnThumbDragDelta(DragDeltaEventArgs e)
		{
			base.OnThumbDragDelta(e);
			if (!string.IsNullOrEmpty(AutoTooltip) && AutoToolTipControl != null)
			{
				AutoToolTipControl.Content = AutoTooltip;
			}
		}

		private ToolTip AutoToolTipControl
		{
			get
			{
				// A null result isn't cached, so the lookup repeats on later drags.
				if (__autoToolTipControl == null)
				{
					FieldInfo finfo = typeof (Slider).GetField("_autoToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
					__autoToolTipControl = finfo.GetValue(this) as ToolTip;
				}
				return __autoToolTipControl;
			}
		}
	}
}
