/*
 * WPF user control that hosts a UI element passed in after construction through Initialize.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    public partial class MainTimelineControl : UserControl
    {
        public MainTimelineControl()
        {
            InitializeComponent();
        }

        internal void Initialize(UIElement uIElement)
        {
            // AddChild on a content control places the element as this control's content.
            AddChild(uIElement);
        }
    }
}
