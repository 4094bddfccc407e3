using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Calbevia.AxWrapper.Interop;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Base of the Windows Forms controls that outside ActiveX containers host: the stock
	/// properties of <see cref="IWinFormsActiveXCtrl"/> in OLE colors, and the control's
	/// registration as an ActiveX control (the Control key, its component categories).
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class WinFormsActiveXCtrl : UserControl, IWinFormsActiveXCtrl
	{
		int IWinFormsActiveXCtrl.ForeColor
		{
			get { return ColorTranslator.ToOle(ForeColor); }
			set { ForeColor = ColorTranslator.FromOle(value); }
		}

		int IWinFormsActiveXCtrl.BackColor
		{
			get { return ColorTranslator.ToOle(BackColor); }
			set { BackColor = ColorTranslator.FromOle(value); }
		}

		[ComRegisterFunction]
		internal static void RegisterClass(Type type)
		{
			ActiveXCtrlHelper.RegasmRegisterClass(type);
		}

		[ComUnregisterFunction]
		internal static void UnregisterClass(Type type)
		{
			ActiveXCtrlHelper.RegasmUnregisterClass(type);
		}
	}
}
