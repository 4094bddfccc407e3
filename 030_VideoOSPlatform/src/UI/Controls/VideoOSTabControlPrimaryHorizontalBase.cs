using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An abstract primary tab control base from which any primary <see cref="VideoOSTabControlBase" /> with horizontal layout is derived.<br />
    /// This control has a large and small size variant.
    /// </summary>
    /// <seealso cref="VideoOSTabControlPrimaryHorizontalLarge" />
    /// <seealso cref="VideoOSTabControlPrimaryHorizontalSmall" />
    public abstract class VideoOSTabControlPrimaryHorizontalBase : VideoOSTabControlPrimaryBase
    {
        /// <summary>
        /// An enumeration used by <see cref="ItemSizeMode" />.
        /// </summary>
        /// <seealso cref="ItemSizeMode" />
        public enum ItemSizeModes
        {
            /// <summary>
            /// Default mode. Each item is sized on its own.
            /// </summary>
            Nonuniform,
            /// <summary>
            /// All items share one size.
            /// </summary>
            Uniform,
        }

        /// <summary>
        /// Identifies the ItemSizeMode <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemSizeMode" />
        public static readonly DependencyProperty ItemSizeModeProperty = DependencyProperty.Register(nameof(ItemSizeMode), typeof(ItemSizeModes), typeof(VideoOSTabControlPrimaryHorizontalBase), new PropertyMetadata(ItemSizeModes.Nonuniform));

        /// <summary>
        /// Gets or sets the item size mode.
        /// </summary>
        /// <seealso cref="ItemSizeModes" />
        public ItemSizeModes ItemSizeMode
        {
            get { return (ItemSizeModes)GetValue(ItemSizeModeProperty); }
            set { SetValue(ItemSizeModeProperty, value); }
        }

        /// <summary>
        /// Internal, so only this assembly can add horizontal variants.
        /// </summary>
        internal VideoOSTabControlPrimaryHorizontalBase()
        { }
    }
}
