using System;
using System.Runtime.InteropServices;
using System.Text;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Manager;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Helper class to store package installation state with possibility for custom DisplayName formatting used on Components page
    /// </summary>
    public class ComponentHelper
    {
        /// <summary>
        /// Component ID
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Component displayName
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Component description
        /// </summary>
        public string Description { get; }
        
        public ConditionType Condition { get; }
        
        /// <summary>
        /// State if component alredy installed by any installation
        /// </summary>
        public bool IsAlreadyInstalled { get; }
        
        /// <summary>
        /// Flag if the component was found in package that can be upgraded in some Treck
        /// If this Flag is false and IsAlreadyInstalled is true the component is installed externally
        /// </summary>
        public bool FoundAsInstalledPackage { get; }

        /// <summary>
        /// Flag if the component is installed from external source
        /// </summary>
        public bool ExternalComponent => IsAlreadyInstalled && !FoundAsInstalledPackage;

        public ComponentHelper(string id, string displayName, string description, ConditionType condition, bool alreadyInstalled, bool foundAsInstalledPackage)
        {
            Id = id;
            DisplayName = displayName;
            Description = description;
            Condition = condition;
            IsAlreadyInstalled = alreadyInstalled;
            FoundAsInstalledPackage = foundAsInstalledPackage;
        }

        /// <summary>
        /// Custom format function applied when displaying DisplayName.
        /// </summary>
        public Func<string, string> DisplayNameCustomFormat { get; set; } = null;

        /// <summary>
        /// Overriden ToString() method used in Components page checklist box text rendering
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The format applies only to the rendered text. DisplayName itself is unchanged.
            return DisplayNameCustomFormat != null ? DisplayNameCustomFormat.Invoke(DisplayName) : DisplayName;
        }
        
    }

    
    public static class ComponentInstalledHelper
    {
        public enum InstallationState
        {
            InstalledByOtherSource = 0,
            InstalledByThisSource = 1,
            NotInstalled = 2
        }

        #region MSI api monitor

        /// <summary>
        /// Function verify if component is installed.
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="fileName"></param>
        /// <param name="productName"> Returns product name installed, else empty string/not touched by caller</param>
        /// <returns>Installation state of the component</returns>
        public static InstallationState ComponentIsInstalled(string productCode, string fileName, ref string productName)
        {
            int sizeBuffer = 512;
            var returnValue = new StringBuilder(sizeBuffer);

            var stat = MsiGetProductInfo(productCode, "ProductName", returnValue, ref sizeBuffer);

            // A status of 0 means the product code is installed. Any other status goes to the
            // upgrade-code lookup.
            if (stat == 0)
            {
                // Product is installed
                if (fileName != null)
                {
                    // The product name read from the package file is compared with the installed
                    // name, case- and culture-sensitive. productName is set only for another
                    // source.
                    var state = string.Compare(InstallerManager.Instance.ClMsiHandler.GetProductName(fileName), returnValue.ToString())==0 ? InstallationState.InstalledByThisSource : InstallationState.InstalledByOtherSource;
                    if(state == ComponentInstalledHelper.InstallationState.InstalledByOtherSource)
                        productName = returnValue.ToString();
                    return state;
                }
                else
                { // ProductCode is installed
                    // With no file to compare, the result is always "other source", including a
                    // product found through its upgrade code.
                    productName = returnValue.ToString();
                    return InstallationState.InstalledByOtherSource;
                }
            }
            else
            {
                int sizeBuffer1 = 1024;

                StringBuilder buf1 = new StringBuilder(sizeBuffer1);
                StringBuilder upgradeCode = new StringBuilder(sizeBuffer1);

                InstallerManager.Instance.ClMsiHandler.FindProductAndUpgradeCode(fileName, buf1, sizeBuffer1, upgradeCode, sizeBuffer1);

                // Only the first related product, index 0, is examined.
                StringBuilder relatedProduct = InstallerManager.Instance.ClMsiHandler.EnumRelatedProducts(upgradeCode, 0);

                if (relatedProduct != null)
                {
                    return ComponentIsInstalled(relatedProduct.ToString(), null, ref productName);
                }
            }

            return InstallationState.NotInstalled;
        }

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        static extern int MsiGetProductInfo(string product, string property, [Out] StringBuilder valueBuf, ref int len);

        #endregion
    }
}
