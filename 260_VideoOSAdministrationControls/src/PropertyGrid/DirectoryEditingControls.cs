using System;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

using VideoOS.Platform;
using VideoOS.Platform.Client;

using VideoOS.Management.Common;

using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Administration.Controls.Properties;

namespace VideoOS.Administration.Controls.PropertyGrid
{
    /// <summary>
    /// Support for an editor for a directory identity
    /// In attribute for the identity set:
    /// [Editor(typeof(ADObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
    /// </summary>
    public class ADObjectEditor : UITypeEditor
    {
        /// <summary>
        /// Create a ADObjectEditor
        /// </summary>
        public ADObjectEditor() { }

        /// <summary>
        /// The style supported
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Perform the editing of the value
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="provider">provide to retrieve information</param>
        /// <param name="value">A directory identity</param>
        /// <returns>the new identity</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                DirectoryObject[] entries = null;

                // The currently active window is used as owner so the picker dialog stays modal
                // over the property grid.
                var handle = NativeMethods.GetActiveWindow();
                IWin32Window owner = new Win32Window(handle);
                try
                {
                    entries = VideoOS.Common.Controls.ObjectPickerEx.ShowUserObjectPicker(owner);
                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxErrorShowingADObjectPicker, comEx, owner);
                    // If the picker fails, an error is shown and the original value is returned,
                    // leaving the property unchanged.
                    return value;
                }
                if (entries != null)
                {
                    // Create an identity
                    Identity newIdentity = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentityFromSource(SearchFactor.DistinguishedName, entries[0].Path);
                    if (newIdentity == null)
                    {
                        // If the path does not resolve to an identity, the old value is kept and
                        // the user is told.
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Forms.MsgBoxCouldNotIdentifyUser, entries[0].Name));
                    }
                    else
                    {
                        value = newIdentity;
                    }
                }
            }

            // A cancelled picker, or a missing context, instance or provider, returns the value
            // unchanged.
            return value;
        }

        /// <summary>
        /// Internal support
        /// </summary>
        private class Win32Window : IWin32Window
        {
            private IntPtr handle;
            public Win32Window(IntPtr handle)
            {
                this.handle = handle;
            }

            public IntPtr Handle
            {
                get { return this.handle; }
            }
        }

        private static class NativeMethods
        {
            [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true)]
            public static extern IntPtr GetActiveWindow();
        }

    }

    /// <summary>
    /// Support for a TypeConverter for a directory identity
    /// In attribute for the identity set:
    /// [TypeConverter(typeof(ADObjectTypeConverter))]
    /// </summary>
    public class ADObjectTypeConverter : StringConverter
    {
        /// <summary>
        /// Create an ADObjectTypeConverter
        /// </summary>
        public ADObjectTypeConverter()
            : base()
        {

        }

        /// <summary>
        /// Convert from string SID to binary SID
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="culture">The culture</param>
        /// <param name="value">The value to convert</param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string sidValue = value as string;
            if(!String.IsNullOrEmpty(sidValue))
            {
                try
                {
                    // The string is looked up as a SID; a SID with no matching identity converts
                    // to null.
                    Identity identity = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentityFromSource(SearchFactor.Sid, sidValue);
                    if (identity != null)
                    {
                        return identity;
                    }
                    return null;
                }
                catch
                {
                    // On any lookup failure, conversion falls back to StringConverter's handling
                    // of the original string.
                    return base.ConvertFrom(context, culture, value);
                }
            }
            
            // A null, empty or non-string value converts to null.
            return null;
        }
    }
}
