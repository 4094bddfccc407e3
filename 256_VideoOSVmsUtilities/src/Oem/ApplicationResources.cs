/*
 * Base class for the OEM resource views: it holds one OemResourcePackage and turns named items
 * into strings, integers, images and icons for subclasses. Plain getters cast the item found under
 * the key, while the culture-aware GetResourceString builds keys of the form name.culture and
 * falls back step by step to a default culture.
 */
namespace VideoOS.Vms.Utilities.Oem
{
    using System;
    using System.Drawing;
    using System.Globalization;

    using VideoOS.Utilities.OemResource;

    public abstract class ApplicationResources
	{
		private OemResourcePackage resourcePackage;

		protected ApplicationResources(OemResourcePackage resourcePackage)
        {
            this.resourcePackage = resourcePackage;
        }

		/// <summary>
		/// Gets a <see cref="string"/> which is the version of the product.
		/// </summary>
		public virtual string Version
		{
			get { return GetResourceString("Version"); }
		}

		protected Image GetResourceImage(string name)
		{
			// Casts the item itself, so an item of another type throws InvalidCastException;
			// GetResourceInt32 does the same with the integer item type.
			return( ((OemResourceItemImage)(this.resourcePackage.GetResourceItem(name))).ResourceValue );
		}

		protected int GetResourceInt32(string name)
		{
			return (((OemResourceItemInteger)(this.resourcePackage.GetResourceItem(name))).ResourceValue);
		}

		protected Icon GetResourceIcon(string name)
		{
			return( (Icon)(this.resourcePackage.GetResourceItem(name).ResourceValueAsObject) );
		}

		protected string GetResourceString(string name)
		{
			// Reads the item without a null check, so a key the package cannot find throws instead
			// of returning null; TryGetResourceString covers that case.
			return( (string)(this.resourcePackage.GetResourceItem(name).ResourceValueAsObject) );
		}

	    protected bool TryGetResourceString(string name, out string value)
	    {
            value = null;
            OemResourceItemBase item = this.resourcePackage.GetResourceItem(name);
            if (item != null)
            {
                value = (string)(item.ResourceValueAsObject);
                return true;
            }

            return false;
        }

	    protected string GetResourceString(string name, CultureInfo cultureInfo, CultureInfo defaultCultureInfo, OemResourceCultureLookupOption options)
		{
            if (cultureInfo == null)
                throw new ArgumentNullException("cultureInfo");
            if (defaultCultureInfo == null)
                throw new ArgumentNullException("defaultCultureInfo");

            string str = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", name, cultureInfo.Name);
            OemResourceItemBase item = this.resourcePackage.GetResourceItem(str);

            // Tries name.culture first; with ExactThenParent it then walks up the parent cultures,
            // stopping before the invariant culture. For de-DE with default en-US the keys tried
            // are Foo.de-DE, Foo.de, then Foo.en-US.
            if ((item == null) && (options == OemResourceCultureLookupOption.ExactThenParent))
            {
                while (!cultureInfo.Parent.Equals(CultureInfo.InvariantCulture))
                {
                    cultureInfo = cultureInfo.Parent;
                    str = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", name, cultureInfo);
                    item = this.resourcePackage.GetResourceItem(str);
                    if (item != null)
                        break;
                }
            }

            if (item == null)
            {
                str = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", name, defaultCultureInfo.Name);
                item = this.resourcePackage.GetResourceItem(str);
            }

            // A found value that is not a string yields null here rather than throwing.
            if (item != null)
                return item.ResourceValueAsObject as string;
            else
                return null;
		}
	}
}
