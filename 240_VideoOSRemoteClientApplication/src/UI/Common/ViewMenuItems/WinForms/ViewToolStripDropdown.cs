/*
 * A WinForms drop-down that hosts a ViewToolStripControl showing one view and forwards tile
 * clicks. The shorter constructors fill in the main window's selected workroom and an enabler that
 * enables every item. A click on the hosted control is re-raised as ViewItemButtonClicked carrying
 * this drop-down's workroom, after which the drop-down closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers;
using View = VideoOS.RemoteClient.Application.Data.Configuration.View;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms
{
	class ViewToolStripDropdown : ToolStripDropDown
	{
		private IWorkroom _workroom;
		private ViewToolStripControl _control;

		internal ViewToolStripDropdown(View view, Size size) : this(view, size, Application.MainWindowManager.WorkroomController.SelectedWorkroom)
		{
			
		}

		internal ViewToolStripDropdown(View view, Size size, IWorkroom workroom) : this(view, size, workroom, new ViewItemButtonEnabler())
		{	
		}

		/// <summary>
		/// Create a dropdown containing a view.
		/// </summary>
		/// <param name="view">The view to be displayed in the dropdown</param>
		/// <param name="size">The size of the dropdown</param>
		internal ViewToolStripDropdown(View view, Size size, IWorkroom workroom, IViewItemButtonEnabler itemButtonEnabler)
		{
            this._workroom = workroom;

			_control = new ViewToolStripControl();
			// Size and enabler are set before Initialize receives the view.
			_control.Size = size;
			_control.ItemButtonEnabler = itemButtonEnabler;
			_control.Initialize(view);
			_control.ViewItemButtonClicked += _control_ViewItemButtonClicked;
			
			ToolStripControlHost host = new ToolStripControlHost(_control);
			// No margins and a one-pixel padding, so the drop-down fits closely around the
			// preview.
			host.Margin = Padding.Empty;
			
			Items.Add(host);
			Padding = new Padding(1);
			Margin = Padding.Empty;
		}

		internal event ViewItemButtonClickedEventHandler ViewItemButtonClicked;

		private void OnViewItemButtonClicked(ViewItemButtonClickedEventArgs e)
		{
			ViewItemButtonClickedEventHandler handler = ViewItemButtonClicked;
			if (handler != null) 
				handler(this, e);
		}

		void _control_ViewItemButtonClicked(object sender, ViewItemButtonClickedEventArgs e)
		{
			// New args replace the control's and add the workroom captured at construction. The
			// drop-down closes with ItemClicked only after the handlers have run.
			OnViewItemButtonClicked(new ViewItemButtonClickedEventArgs(e.Number, e.View, _workroom));
			Close(ToolStripDropDownCloseReason.ItemClicked);
		}

		protected override void OnOpening(CancelEventArgs e)
		{
			base.OnOpening(e);

			// Matches the hosted control's background to the drop-down background when the
			// professional renderer is in use.
			ToolStripProfessionalRenderer renderer = Renderer as ToolStripProfessionalRenderer;
			if (renderer != null)
				_control.BackColor = renderer.ColorTable.ToolStripDropDownBackground;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Unhooks the control, then disposes every item, including the host of the
				// control.
				if(_control != null)
				{
					_control.ViewItemButtonClicked -= _control_ViewItemButtonClicked;
				}

				for (int i = 0; i < Items.Count; i++)
				{
					Items[i].Dispose();
				}
				Items.Clear();
			}
			base.Dispose(disposing);
		}

		protected override void OnOpened(EventArgs e)
		{
			base.OnOpened(e);
			// Gives the control keyboard focus once the drop-down is shown.
			_control.Focus();
		}
	}
}
