using System;
using System.Drawing;
using System.Globalization;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Provides application specific support for the retrieval of resources from the OEM resource package.
	/// </summary>
	public abstract class ApplicationResources
	{
        /// <summary>
        /// Set once in the constructor; every lookup below reads from it.
        /// </summary>
        private OemResourcePackage resourcePackage;

	    /// <summary>
        /// Constructs a new instance of the <see cref="ApplicationResources"/> and initializes it with an <see cref="OemResourcePackage"/>.
        /// </summary>
        /// <param name="resourcePackage">Resource package that this instance of <see cref="ApplicationResources"/> will work with.</param>
        public ApplicationResources(OemResourcePackage resourcePackage)
		{
            this.resourcePackage = resourcePackage;
		}

        /// <summary>
        /// Gets an image from the current <see cref="OemResourcePackage"/> by using a resource name.
        /// </summary>
        /// <returns>The requested resource image.</returns>
        /// <param name="name">The resource name to load.</param>
        /// <exception cref="ArgumentNullException">Thrown if the name is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Thrown if the resource is not an image resource.</exception>
        protected Image GetResourceImage(string name)
        {
            // A missing item or an item of another type gives a runtime exception from the cast or
            // dereference, not a default value.
            return ((OemResourceItemImage)this.resourcePackage.GetResourceItem(name)).ResourceValue;
        }

        /// <summary>
        /// Gets an integer using the given resource name.
        /// </summary>
        /// <returns>The retrieved integer.</returns>
        /// <param name="name">The resource name to load.</param>
        /// <exception cref="ArgumentNullException">Thrown if the name is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Thrown if the resource is not an integer resource.</exception>
        protected int GetResourceInt32(string name)
        {
            // Fails the same way as GetResourceImage when the item is missing or has the wrong
            // type.
            return ((OemResourceItemInteger)this.resourcePackage.GetResourceItem(name)).ResourceValue;
        }

        /// <summary>
        /// Gets an icon using the given resource name.
        /// </summary>
        /// <returns>The retrieved icon.</returns>
        /// <param name="name">The resource name to load.</param>
        /// <exception cref="ArgumentNullException">Thrown if the name is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Thrown if the resource is not an icon resource.</exception>
        protected Icon GetResourceIcon(string name)
        {
            // A cast through object: a missing item throws NullReferenceException and a wrong type
            // throws InvalidCastException.
            return (Icon)this.resourcePackage.GetResourceItem(name).ResourceValueAsObject;
        }

        /// <summary>
        /// Gets a string using the given resource name.
        /// </summary>
        /// <returns>The retrieved string.</returns>
        /// <param name="name">The resource name to load.</param>
        /// <exception cref="ArgumentNullException">Thrown if the name is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Thrown if the resource is not a string resource.</exception>
        protected string GetResourceString(string name)
        {
            // A missing item throws on dereference; callers that can tolerate absence should use
            // TryGetResourceString.
            return (string)this.resourcePackage.GetResourceItem(name).ResourceValueAsObject;
        }

        /// <summary>
        /// Gets a string using the given resource name.
        /// </summary>
        /// <param name="name">The resource name to load.</param>
        /// <param name="value">The string resource that had the specified resource name.</param>
        /// <returns><c>true</c> if the resource name matched a string resource; otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the name is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Thrown if the resource is not a string resource.</exception>
        protected bool TryGetResourceString(string name, out string value)
        {
            // value is always assigned, so callers may read it even when the result is false.
            value = null;

            OemResourceItemBase item = this.resourcePackage.GetResourceItem(name);
            if (item != null)
            {
                // The hard cast still throws if the item exists but does not hold a string.
                value = (string)item.ResourceValueAsObject;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a culture specific resource string based on culture convention name extension.
        /// </summary>
        /// <param name="name">The resource string key to load.</param>
        /// <param name="cultureInfo">The <see cref="CultureInfo"/> that specifies the preferred culture of the resource to load.</param>
        /// <param name="defaultCultureInfo">The <see cref="CultureInfo"/> to use if the preferred culture is not available.</param>
        /// <param name="options">The <see cref="OemResourceCultureLookupOption"/> that describes the desired behaviour.</param>
        /// <returns>The retrieved resource string or <c>null</c> if no resource string was found.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="cultureInfo"/> or <paramref name="defaultCultureInfo"/> is <c>null</c>.</exception>
        protected string GetResourceString(string name, CultureInfo cultureInfo, CultureInfo defaultCultureInfo, OemResourceCultureLookupOption options)
        {
            // Both cultures are checked before any lookup so that an error cannot depend on which
            // keys exist.
            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }
            if (defaultCultureInfo == null)
            {
                throw new ArgumentNullException("defaultCultureInfo");
            }

            // Keys are "name.culture". Example: name "X" with culture "da-DK" looks up "X.da-DK".
            string resourceName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", name, cultureInfo.Name);
            OemResourceItemBase item = this.resourcePackage.GetResourceItem(resourceName);

            if (item == null && options == OemResourceCultureLookupOption.ExactThenParent)
            {
                // Goes up the culture chain until just below the invariant culture. Example:
                // "de-AT" tries "X.de". The parent's own ToString gives its name.
                while (!cultureInfo.Parent.Equals(CultureInfo.InvariantCulture))
                {
                    cultureInfo = cultureInfo.Parent;

                    resourceName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", name, cultureInfo);
                    item = this.resourcePackage.GetResourceItem(resourceName);
                    if (item != null)
                    {
                        break;
                    }
                }
            }

            // The default culture is the last resort, tried only by its exact name and not up its
            // parents.
            if (item == null)
            {
                resourceName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", name, defaultCultureInfo.Name);
                item = this.resourcePackage.GetResourceItem(resourceName);
            }

            if (item != null)
            {
                // Unlike the plain overload, a non-string item gives null here instead of
                // throwing.
                return item.ResourceValueAsObject as string;
            }

            return null;
        }

        /// <summary>
        /// Gets a string that contains the version.
        /// </summary>
        public virtual string Version
        {
            // Virtual so derived classes can get the version some other way; this one throws when
            // the key is missing.
            get { return GetResourceString("Version"); }
        }
	}
}
