/*
 * Converts WPF message box button sets and images into their Windows Forms counterparts, so code
 * holding WPF values can call Windows Forms message box APIs, for example with an owner wrapped by
 * Win32Window. Each method is a one-to-one switch that throws ArgumentOutOfRangeException for any
 * value it does not list.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace VideoOS.Administration.WpfControls.Interop
{
    public static class MessageBoxButtonExtensions
    {
        public static System.Windows.Forms.MessageBoxButtons AsWinFormsMessageBoxButtons(this System.Windows.MessageBoxButton buttons)
        {
            // Each of the four WPF button sets has a Windows Forms member of the same name; any
            // other value, such as an integer cast to the enum, falls to the default branch and
            // throws.
            switch(buttons)
            {
                case System.Windows.MessageBoxButton.OK:
                    return System.Windows.Forms.MessageBoxButtons.OK;
                case System.Windows.MessageBoxButton.OKCancel:
                    return System.Windows.Forms.MessageBoxButtons.OKCancel;
                case System.Windows.MessageBoxButton.YesNoCancel:
                    return System.Windows.Forms.MessageBoxButtons.YesNoCancel;
                case System.Windows.MessageBoxButton.YesNo:
                    return System.Windows.Forms.MessageBoxButtons.YesNo;
                default:
                    throw new System.ArgumentOutOfRangeException("buttons");
            }
        }
    }

    public static class MessageBoxImageExtensions
    {
        public static System.Windows.Forms.MessageBoxIcon AsWinFormsMessageBoxIcon(this System.Windows.MessageBoxImage image)
        {
            // WPF aliases share values with the listed members, so Error and Stop take the Hand
            // case, Warning takes Exclamation and Information takes Asterisk; only undefined
            // values reach the throw.
            switch (image)
            {
                case System.Windows.MessageBoxImage.None:
                    return System.Windows.Forms.MessageBoxIcon.None;
                case System.Windows.MessageBoxImage.Hand:
                    return System.Windows.Forms.MessageBoxIcon.Hand;
                case System.Windows.MessageBoxImage.Question:
                    return System.Windows.Forms.MessageBoxIcon.Question;
                case System.Windows.MessageBoxImage.Exclamation:
                    return System.Windows.Forms.MessageBoxIcon.Exclamation;
                case System.Windows.MessageBoxImage.Asterisk:
                    return System.Windows.Forms.MessageBoxIcon.Asterisk;
                default:
                    throw new System.ArgumentOutOfRangeException("image");
            }
        }
    }
}
