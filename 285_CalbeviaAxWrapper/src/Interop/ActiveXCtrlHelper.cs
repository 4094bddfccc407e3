using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Calbevia.AxWrapper.Interop
{
	/// <summary>
	/// What regasm leaves to a class's own registration functions: the component categories of its
	/// <see cref="ComCategoryAttribute"/>s and, for a control, the keys that make containers
	/// offer it as an ActiveX control.
	/// </summary>
	internal static class ActiveXCtrlHelper
	{
		public static void RegasmRegisterClass(Type type)
		{
			using (var key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + type.GUID.ToString("B")))
			{
				if (typeof(Control).IsAssignableFrom(type))
				{
					key.CreateSubKey("Control").Close();
					using (var miscStatus = key.CreateSubKey("MiscStatus"))
						miscStatus.SetValue("", "131457");
				}
				using (var categories = key.CreateSubKey("Implemented Categories"))
					foreach (ComCategoryAttribute category in type.GetCustomAttributes(typeof(ComCategoryAttribute), false))
						categories.CreateSubKey(category.CategoryId).Close();
			}
		}

		public static void RegasmUnregisterClass(Type type)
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
