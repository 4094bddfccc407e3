using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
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
			using (var key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + type.GUID.ToString("B")))
			{
				key.CreateSubKey("Control").Close();
				using (var miscStatus = key.CreateSubKey("MiscStatus"))
					miscStatus.SetValue("", "131457");
				using (var categories = key.CreateSubKey("Implemented Categories"))
					foreach (ComCategoryAttribute category in type.GetCustomAttributes(typeof(ComCategoryAttribute), false))
						categories.CreateSubKey(category.CategoryId).Close();
			}
		}

		[ComUnregisterFunction]
		internal static void UnregisterClass(Type type)
		{
			using (var key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + type.GUID.ToString("B"), true))
			{
				if (key == null) return;
				key.DeleteSubKeyTree("Control", false);
				key.DeleteSubKeyTree("MiscStatus", false);
				key.DeleteSubKeyTree("Implemented Categories", false);
			}
		}
	}
}
