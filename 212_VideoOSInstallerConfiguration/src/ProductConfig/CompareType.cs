using System;
using System.Xml.Serialization;

namespace Microsoft.Installer.ProductConfig
{
    /// <summary>
    /// How a detected value is compared with the one a prerequisite's condition requires; each
    /// Filter type compares like its plain counterpart.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public enum CompareType
    {
        EqualTo,
        NotEqualTo,
        GreaterThan,
        GreaterThanEqualTo,
        LessThan,
        LessThanEqualTo,
        EqualFilter,
        NotEqualToFilter,
        GreaterThanFilter,
        GreaterThanEqualToFilter,
        LessThanFilter,
        LessThanEqualToFilter,
    }
}
