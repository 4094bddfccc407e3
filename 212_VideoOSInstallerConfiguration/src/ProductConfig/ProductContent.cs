using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Microsoft.Installer.ProductConfig
{
    public partial class Product
    {
        /// <summary>
        /// The checks that find out whether, or in which version, the product is installed; each
        /// sets its Property to what it found.
        /// </summary>
        [XmlArrayItem("AssemblyCheck", typeof(InstallChecksTypeAssemblyCheck), IsNullable = false)]
        [XmlArrayItem("ExternalCheck", typeof(InstallChecksTypeExternalCheck), IsNullable = false)]
        [XmlArrayItem("FileCheck", typeof(InstallChecksTypeFileCheck), IsNullable = false)]
        [XmlArrayItem("MsiProductCheck", typeof(InstallChecksTypeMsiProductCheck), IsNullable = false)]
        [XmlArrayItem("RegistryCheck", typeof(InstallChecksTypeRegistryCheck), IsNullable = false)]
        [XmlArrayItem("RegistryFileCheck", typeof(InstallChecksTypeRegistryFileCheck), IsNullable = false)]
        public object[] InstallChecks { get; set; }

        /// <summary>
        /// The ways to install the product; the first whose conditions do not bypass it is run.
        /// </summary>
        [XmlArrayItem("Command", IsNullable = false)]
        public CommandsTypeCommand[] Commands { get; set; }

        [XmlAttribute]
        public string ProductCode { get; set; }
    }

    /// <summary>
    /// Finds an assembly loaded in the installer by name, version and public key token.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class InstallChecksTypeAssemblyCheck
    {
        [XmlAttribute]
        public string Property { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string PublicKeyToken { get; set; }
    }

    /// <summary>
    /// Runs a program beside the product file; exit code 0 means installed.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class InstallChecksTypeExternalCheck
    {
        [XmlAttribute]
        public string Property { get; set; }

        [XmlAttribute]
        public string PackageFile { get; set; }
    }

    /// <summary>
    /// Reads the version of a file in the system folder.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class InstallChecksTypeFileCheck
    {
        [XmlAttribute]
        public string Property { get; set; }

        [XmlAttribute]
        public string FileName { get; set; }
    }

    /// <summary>
    /// Asks Windows Installer for the state of one or more products (codes separated by ';').
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class InstallChecksTypeMsiProductCheck
    {
        [XmlAttribute]
        public string Property { get; set; }

        [XmlAttribute]
        public string Product { get; set; }
    }

    /// <summary>
    /// Reads a registry value below HKLM.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class InstallChecksTypeRegistryCheck
    {
        [XmlAttribute]
        public string Property { get; set; }

        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>
    /// Reads the version of the file that a registry value below HKLM names.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class InstallChecksTypeRegistryFileCheck
    {
        [XmlAttribute]
        public string Property { get; set; }

        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public string FileName { get; set; }
    }

    /// <summary>
    /// A program of the product's package that installs it, with the conditions under which it
    /// is skipped or fails and the meaning of its exit codes.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class CommandsTypeCommand
    {
        public CommandsTypeCommandInstallConditions InstallConditions { get; set; }

        public CommandsTypeCommandExitCodes ExitCodes { get; set; }

        [XmlAttribute]
        public string PackageFile { get; set; }

        [XmlAttribute]
        public string Arguments { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class CommandsTypeCommandInstallConditions
    {
        /// <summary>
        /// The command is not needed when one of these holds.
        /// </summary>
        [XmlElement("BypassIf")]
        public InstallConditionType[] BypassIf { get; set; }

        /// <summary>
        /// The product cannot be installed when one of these holds; its String tells why.
        /// </summary>
        [XmlElement("FailIf")]
        public InstallConditionType[] FailIf { get; set; }
    }

    /// <summary>
    /// Holds when the value found for Property compares with Value as Compare says.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class InstallConditionType
    {
        [XmlAttribute]
        public string Property { get; set; }

        [XmlAttribute]
        public CompareType Compare { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public string String { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class CommandsTypeCommandExitCodes
    {
        [XmlElement("ExitCode")]
        public ExitCodeType[] ExitCode { get; set; }

        /// <summary>
        /// The result of every exit code that is not listed.
        /// </summary>
        public ExitCodeType DefaultExitCode { get; set; }
    }

    /// <summary>
    /// What an exit code of the command means; String tells why it failed.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public partial class ExitCodeType
    {
        [XmlAttribute]
        public int Value { get; set; }

        [XmlAttribute]
        public ExitCodeResult Result { get; set; }

        [XmlAttribute]
        public string String { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://schemas.microsoft.com/developer/2004/01/bootstrapper")]
    public enum ExitCodeResult
    {
        Success,
        SuccessReboot,
        Fail,
    }
}
