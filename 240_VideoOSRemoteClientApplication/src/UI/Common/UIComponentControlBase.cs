/*
 * Gives WPF user controls overridable SuspendLayout and ResumeLayout methods, so callers can
 * bracket bulk changes on any derived control.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Common
{
	/// <summary>
	/// Base class which adds a virtual SuspendLayout and ResumeLayout 
	/// </summary>
	public class UIComponentControlBase : UserControl
	{
		public virtual void SuspendLayout()
		{}

		public virtual void ResumeLayout()
		{}
	}
}
