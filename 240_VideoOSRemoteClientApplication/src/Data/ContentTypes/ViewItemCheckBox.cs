using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// The check box over a view item that includes the item (in an export, for example). The WinForms holder reaches the
    /// inner check box itself; the WPF holder listens to IsCheckedChanged.
    /// </summary>
    public class ViewItemCheckBox : UserControl, IRehomeableOverlayElement
    {
        internal readonly CheckBox checkBox = new CheckBox { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        public ViewItemCheckBox()
        {
            ToolTipService.SetShowOnDisabled(this, true);
            checkBox.Click += (sender, e) => IsCheckedChanged(this, EventArgs.Empty);
            IsEnabledChanged += (sender, e) => ToolTip = IsEnabled ? null : Strings.ViewItemCheckBoxDisabledTooltip;
            Content = checkBox;
        }

        public event EventHandler IsCheckedChanged = delegate { };

        public bool IsChecked
        {
            get { return checkBox.IsChecked == true; }
            set { checkBox.IsChecked = value; }
        }

        public void RefreshOverlayLayout()
        {
            InvalidateMeasure();
        }
    }
}
