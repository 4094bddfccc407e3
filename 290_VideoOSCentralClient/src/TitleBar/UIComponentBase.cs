/*
 * Abstract base for components that wrap a UIComponentFormBase. It keeps the form in a protected
 * field and exposes it as a plain Control for hosting.
 */
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Client.Panels;

namespace VideoOS.Central.Client.TitleBar
{
	public abstract class UIComponentBase
	{
        protected UIComponentFormBase _uiComponentForm;

		public UIComponentBase(UIComponentFormBase uiComponentFormBase)
		{
            _uiComponentForm = uiComponentFormBase;
		}

        public virtual Control FormControl
        {
            get
            {
                return _uiComponentForm;
            }
        }

        /// <summary>
        /// Forwards to the form class's static value, which is 0 by 0.
        /// </summary>
        public static Size PreferredSize { get { return UIComponentFormBase.PreferredSize; }} 
	}
}
