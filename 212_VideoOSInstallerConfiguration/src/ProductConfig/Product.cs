using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Microsoft.Installer.ProductConfig
{
    /// <summary>
    /// A product manifest in the Microsoft bootstrapper format (product.xml), read by
    /// InstallerConfigManager.LoadProduct.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    [XmlRoot(Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper", IsNullable = false)]
    public partial class Product
    {
    }
}
