/*
 * Exposes basic state of a WinForms control to ActiveX hosts through IDispatch: visibility,
 * enabled flag, foreground and background colours as integers, and a Refresh call.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Interop
{
	[ComVisible(true),
	Guid("2cf790d2-24a8-44ac-bd74-ca14100f1412"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWinFormsActiveXCtrl
	{
		[DispId(1610743808)]
		bool Visible { get; set; }

		[DispId(1610743810)]
		bool Enabled { get; set; }

		/// <summary>
		/// The colours are plain ints, so their packing is left to the implementing control.
		/// </summary>
		[DispId(1610743812)]
		int ForeColor { get; set; }

		[DispId(1610743814)]
		int BackColor { get; set; }

		[DispId(1610743816)]
		void Refresh();
	}
}
