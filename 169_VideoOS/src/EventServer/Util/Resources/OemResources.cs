using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Xml;
using VideoOS.Utilities.OemResource;

namespace VideoOS.EventServer.Util.Resources
{
    /// <summary>
    /// Provides a set of oem resources that is differs between customers.
    /// </summary>
    public static class OemResources
    {
        /// <summary>
        /// Resource file name. Do not change since this is used by the application installer.
        /// </summary>
        private const string ResourceFilename = "resources.xml";

        /// <summary>
        /// Resource file.
        /// </summary>
        private static OemResourcePackage _oemResourcePackage;

        /// <summary>
        /// Resource icon.
        /// </summary>
        private static Icon _icon;

        /// <summary>
        /// Path to data directory.
        /// </summary>
        public static string DataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyNameShort, EventServerApplicationNameShort);

        /// <summary>
        /// Short name for the company that develops the MeltaLio Event Server.
        /// Used for registry location. Shall not contain any spaces or strange characters.
        /// </summary>
        public static string CompanyNameShort => GetResourceString();

        /// <summary>
        /// Company name used for customer presentation.
        /// Do not include "Corporation" or other long-note names like "A/S".
        /// </summary>
        public static string CompanyName => GetResourceString();

        /// <summary>
        /// Gets the manufacturer name.
        /// </summary>
        public static string Manufacturer => GetResourceString();

        /// <summary>
        /// Readable product version for product with version.
        /// </summary>
        public static string ProductVersionText => GetResourceString();

        /// <summary>
        /// Management Client help URL.
        /// </summary>
        /// <value>The management client help URL.</value>
        public static string ManagerApplicationHelpUrl => GetResourceString();

        /// <summary>
        /// Gets the name of the plain event server application. This is used in places such
        /// as installer and as the name of the PRIBEZO object handle. 
        /// </summary>
        /// <value>The name of the plain event server application.</value>
        public static string EventServerApplicationNamePlain => GetResourceString();

        /// <summary>
        /// Short version of the application name.
        /// This is used in directories paths.
        /// </summary>
        public static string EventServerApplicationNameShort => GetResourceString();

        /// <summary>
        /// The event server application name.
        /// </summary>
        public static string EventServerApplicationName => GetResourceString();
        
        /// <summary>
        /// The name of the Event Server windows service.
        /// </summary>
        public static string EventServerServiceName => GetResourceString();

        /// <summary>
        /// A display name of the Event Server windows service.
        /// </summary>
        public static string EventServerServiceDisplayName => GetResourceString();

        /// <summary>
        /// MeltaLio Corporate product name
        /// </summary>
        public static string ProductNameCorporate => GetResourceString();

        /// <summary>
        /// MeltaLio Expert product name.
        /// </summary>
        public static string ProductNameExpert => GetResourceString();

        /// <summary>
        /// MeltaLio Enterprise product name.
        /// </summary>
        public static string ProductNameEnterprise => GetResourceString();

        /// <summary>
        /// MeltaLio Professional product name.
        /// </summary>
        public static string ProductNameProfessional => GetResourceString();

        /// <summary>
        /// MeltaLio Express product name.
        /// </summary>
        public static string ProductNameExpress => GetResourceString();

        /// <summary>
        /// MeltaLio Essential product name.
        /// </summary>
        public static string ProductNameEssential => GetResourceString();

        /// <summary>
        /// MeltaLio GO product name.
        /// </summary>
        public static string ProductNameGO => GetResourceString();

        /// <summary>
        /// The icon used in tray indicator and various NotifyIcon controls.
        /// </summary>
        public static Icon EventServerTrayIcon => _icon ?? (_icon = GetResourceIcon());

        /// <summary>
        /// MeltaLio Institutional Small Wizard Logo. 
        /// </summary>
        public static Image WizardSmallLogo => GetResourceImage();
        
        /// <summary>
        /// MeltaLio Institutional Small Top banner for wizards.Png. 
        /// </summary>
        public static Image WizardSmallTopBar => GetResourceImage();

        /// <summary>
        /// Color of the name in the small top bar image
        /// </summary>
        public static Color WizardSmallTopBarTextColorName => Color.FromName(GetResourceString());

        /// <summary>
        /// Loads the resource file and validates its signature.
        /// </summary>
        public static void LoadAndValidate()
        {
            // The locator searches next to the executing assembly first, then the application base
            // or private bin path.
            LoadAndValidate(new ResourcesFolderLocator(ResourceFilename));
        }

        /// <summary>
        /// Loads the resource file found by the given locator and validates its signature.
        /// </summary>
        public static void LoadAndValidate(IResourcesFolderLocator resourcesFolderLocator)
        {
            if (resourcesFolderLocator == null)
            {
                throw new ArgumentNullException(nameof(resourcesFolderLocator));
            }

            var xmlDocument = new XmlDocument();
            // A missing file or malformed XML throws here and leaves any previously loaded package
            // in place.
            xmlDocument.Load(resourcesFolderLocator.GetResourceFilePath);
            _oemResourcePackage = new OemResourcePackage(xmlDocument);

            // The package is assigned before validation, so after a failed signature check it
            // stays loaded and later getters will not reload it.
            if (!_oemResourcePackage.ValidateSignature())
            {
                throw new SecurityException("The OEM resource file is signed with an invalid signature.");
            }
        }

        /// <summary>
        /// Gets the resource string. Name must be the same is either the class
        /// property name or matching
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <returns>The string value.</returns>
        private static string GetResourceString([CallerMemberName] string name = "")
        {
            // Lazy load on first access; there is no locking, so concurrent first calls may each
            // load the file.
            if (_oemResourcePackage == null)
            {
                LoadAndValidate();
            }

            // CallerMemberName supplies the property name, so each resource key must match the
            // name of the property that reads it.
            var result = _oemResourcePackage.GetResourceItem(name);
            if (result == null)
            {
                // A missing string resource is shown as the bracketed key, such as
                // "[CompanyName]", instead of failing.
                return "[" + name + "]";
            }

            // Returns null if the item exists but is not a string.
            return result.ResourceValueAsObject as string;
        }

        /// <summary>
        /// Gets the resource icon. Name must be the same is either the class
        /// property name or matching
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <returns>The icon.</returns>
        private static Icon GetResourceIcon([CallerMemberName] string name = "")
        {
            if (_oemResourcePackage == null)
            {
                LoadAndValidate();
            }

            // Unlike strings, a missing icon item throws a NullReferenceException here.
            return _oemResourcePackage.GetResourceItem(name).ResourceValueAsObject as Icon;
        }

        /// <summary>
        /// Gets the resource image. Name must be the same is either the class property name or matching
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Image</returns>
        private static Image GetResourceImage([CallerMemberName] string name = "")
        {
            if (_oemResourcePackage == null)
            {
                LoadAndValidate();
            }
            // A missing item throws NullReferenceException, and an item of another type throws
            // InvalidCastException.
            return ((OemResourceItemImage)_oemResourcePackage.GetResourceItem(name)).ResourceValue;
        }

    }
}
