/*
 * Describes a view layout as a name, an Id and an array of rectangles. Its icon is a shared
 * unknown-layout image until SetIcon replaces it. The parameterless constructor builds a
 * placeholder with a single rectangle and marks it hidden, which makes PluginLicenseOk false for
 * it.
 */
using System;
using System.Drawing;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal class PlatformLayout : ViewLayoutBase
    {
        /// <summary>
        /// Standard Unknown ViewLayoutBase image, in VideoOSIconBitmapSource
        /// </summary>
        private static readonly VideoOSIconBitmapSource UnknownImage = ConvertToIconBitmapSource(
            new Uri( @"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout Unknown 16 n p.png"));

        private readonly string _name;
        private readonly Guid _id;
        /// <summary>
        /// Size reports this array's length.
        /// </summary>
        private readonly Rectangle[] _viewLayoutArray;
        private VideoOSIconBitmapSource _iconSource;
        /// <summary>
        /// The plugin is disabled if HidePlugin = true
        /// </summary>
        private readonly bool _hidePlugin;

        static PlatformLayout()
        {
        }

        /// <summary>
        /// new PlatformLayout() when plugins does not provide layouts
        /// </summary>
        public PlatformLayout() : this(String.Empty, Guid.NewGuid(), new[] { new Rectangle(0, 0, 1000, 1000) })
        {
            _hidePlugin = true;
        }

        public PlatformLayout(string name, Guid id, Rectangle[] array)
        {
            _name = name;
            _id = id;
            _viewLayoutArray = array;
            _iconSource = UnknownImage;
        }

        /// <summary>
        /// Both the base check and the hidden flag must pass, so a placeholder layout always
        /// reports false.
        /// </summary>
        public override bool PluginLicenseOk => (base.PluginLicenseOk && !_hidePlugin);

        public override string DisplayName
        {
            get
            {
                return _name;
            }
        }

        public override int Size
        {
            get
            {
                return _viewLayoutArray.Length;
            }
        }

        public override Rectangle[] ViewLayoutArray
        {
            get
            {
                // Returns the stored array itself, so changes a caller makes to its elements show
                // up in this layout.
                return _viewLayoutArray;
            }
        }

        public override Guid Id
        {
            get
            {
                return _id;
            }
        }

        public override VideoOSIconBitmapSource IconSource => _iconSource;
        
        /// <summary>
        /// Write-only; from then on IconSource returns the new icon in place of UnknownImage.
        /// </summary>
        public VideoOSIconBitmapSource SetIcon
        {
            set
            {
                _iconSource = value;
            }
        }
    }
}
