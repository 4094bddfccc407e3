/*
 * Hosts a Windows Forms side-panel control inside a WPF side-panel control. Setting
 * WinFormsControl places the control into the host element and sizes the host to the control's
 * height. Init is forwarded to the hosted control, and Close detaches and disposes both the host
 * and the hosted control.
 */
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Interaction logic for SidePanelUserControlWpfWrapper.xaml
    /// </summary>
    internal partial class SidePanelUserControlWpfWrapper: SidePanelWpfUserControl
    {
        private SidePanelUserControl _winFormsControl;

        public SidePanelUserControlWpfWrapper()
        {
            InitializeComponent();
        }

        public SidePanelUserControl WinFormsControl
        {
            set
            {
                _winFormsControl = value;
                // The height is taken from the control at the moment it is assigned; a null value
                // throws here.
                _childHost.Height = _winFormsControl.Height;
                _childHost.Child = value;
            }
        }

        public override void Init()
        {
            // Init is forwarded only when a control was assigned.
            if(null != _winFormsControl)
                _winFormsControl.Init();
            base.Init();
        }

        public override void Close()
        {
            // The host is emptied and disposed first, and then the WinForms control is closed and
            // disposed on its own.
            _childHost.Child = null;
            _childHost.Dispose();
            if (null != _winFormsControl)
            {
                _winFormsControl.Close();
                _winFormsControl.Dispose();
                // Dropping the reference makes a later Close skip the control.
                _winFormsControl = null;
            }
            base.Close();
        }
    }

    /// <summary>
    /// A WPF UserControl, for adding to side panels.
    /// </summary>
    public class SidePanelWpfUserControl : UserControl
    {
        /// <summary>
        /// Init if associated with SidePanelPlugin
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Close if associated with SidePanelPlugin
        /// </summary>
        public virtual void Close()
        {
        }
    }
}
