using System;
using System.Drawing;

namespace VideoOS.Utilities.OemResource
{
    public partial class OemResourceItemString
    {
        /// <summary>
        /// The names of the string items of an OEM resource package that support code reads.
        /// </summary>
        public enum Key
        {
            CompanyName,
            ProductNameWithoutCompany,
            UpgradeLicenseUrl,
            CertificateGuideUri,
        }
    }

    public partial class OemResourceItemIcon
    {
        /// <summary>
        /// The names of the icon items of an OEM resource package that support code reads.
        /// </summary>
        public enum Key
        {
            Icon,
        }
    }

    public partial class OemResourceItemImage
    {
        /// <summary>
        /// The names of the image items of an OEM resource package that support code reads.
        /// </summary>
        public enum Key
        {
            BackgroundImage,
        }
    }

    /// <summary>
    /// Typed reads of the items of an OEM resource package by their key, for example
    /// SupportResourceItems.String.ByKey(OemResourceItemString.Key.CompanyName).FromPackage(package).Value.
    /// </summary>
    public static class SupportResourceItems
    {
        public static SupportResourceItemType<OemResourceItemString.Key, string> String { get; } =
            new SupportResourceItemType<OemResourceItemString.Key, string>(item => ((OemResourceItemString)item).ResourceValue);

        public static SupportResourceItemType<OemResourceItemIcon.Key, Icon> Icon { get; } =
            new SupportResourceItemType<OemResourceItemIcon.Key, Icon>(item => ((OemResourceItemIcon)item).ResourceValue);

        public static SupportResourceItemType<OemResourceItemImage.Key, Bitmap> Image { get; } =
            new SupportResourceItemType<OemResourceItemImage.Key, Bitmap>(item => (Bitmap)((OemResourceItemImage)item).ResourceValue);
    }

    /// <summary>
    /// One type of resource item (strings, icons, images) and how its value is read.
    /// </summary>
    public sealed class SupportResourceItemType<TKey, TValue> where TKey : struct
    {
        private readonly Func<OemResourceItemBase, TValue> _read;

        internal SupportResourceItemType(Func<OemResourceItemBase, TValue> read)
        {
            _read = read;
        }

        /// <summary>
        /// The item whose name is the key's name.
        /// </summary>
        public SupportResourceItem<TValue> ByKey(TKey key)
        {
            return new SupportResourceItem<TValue>(key.ToString(), _read, default(TValue));
        }
    }

    /// <summary>
    /// A named resource item; Value is set once it is read from a package.
    /// </summary>
    public sealed class SupportResourceItem<TValue>
    {
        private readonly Func<OemResourceItemBase, TValue> _read;

        internal SupportResourceItem(string name, Func<OemResourceItemBase, TValue> read, TValue value)
        {
            Name = name;
            _read = read;
            Value = value;
        }

        public string Name { get; }

        public TValue Value { get; }

        /// <summary>
        /// Reads the item from the package; null when the package has no item of that name.
        /// </summary>
        public SupportResourceItem<TValue> FromPackage(OemResourcePackage package)
        {
            OemResourceItemBase item = package.GetResourceItem(Name);
            return item == null ? null : new SupportResourceItem<TValue>(Name, _read, _read(item));
        }
    }
}
