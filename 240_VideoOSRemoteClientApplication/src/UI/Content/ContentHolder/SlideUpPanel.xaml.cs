/*
 * Keeps a stack of WPF elements in _stackPanel and copies the stack's new height into the panel's
 * own Height each time the stack resizes. Adding or removing elements therefore grows or shrinks
 * the panel to fit them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Content.ContentHolder
{
    /// <summary>
    /// Panel where a list of WPF controls can be added.
    /// </summary>
    public partial class SlideUpPanel : UserControl
    {
        public SlideUpPanel()
        {
            InitializeComponent();
        }

        internal void AddControl(FrameworkElement frameworkElement, bool addToEnd = false)
        {
            // An element already in the stack is ignored. New elements go to index 0 by default,
            // so the latest one appears first unless addToEnd is true.
            if (!_stackPanel.Children.Contains(frameworkElement))
            {
                if(addToEnd)
                    _stackPanel.Children.Add(frameworkElement);
                else
                    _stackPanel.Children.Insert(0, frameworkElement);
            }
        }

        internal void RemoveControl(FrameworkElement frameworkElement)
        {
            _stackPanel.Children.Remove(frameworkElement);
            _stackPanel.InvalidateMeasure();
        }

        private void _stackPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Height = e.NewSize.Height;
        }
    }
}
