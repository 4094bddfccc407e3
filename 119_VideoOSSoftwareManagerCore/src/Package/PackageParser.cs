using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Management;
using System.Reflection;
using System.ServiceProcess;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using VideoOS.SoftwareManager.Core.Utils;
using static VideoOS.SoftwareManager.Core.Utils.Utils;
using VideoOS.SoftwareManager.Core.Xml;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Parse from the path given in the ctor
    /// </summary>
    public class PackageParser
    {
        /// <summary>
        /// Id of the software (specific version)
        /// </summary>
        protected ProductInfo _productInfo;

        /// <summary>
        /// Version of the source or target software (specific version)
        /// </summary>
        protected VersionInfo _versionInfo;

        /// <summary>
        /// Publisher / company
        /// </summary>
        protected string _publisher = "";

        /// <summary>
        /// A list of languages
        /// </summary>
        protected List<string> _languages = new List<string>();

        /// <summary>
        /// DisplayName used when it is presented to the user
        /// </summary>
        protected string _displayName = "";

        /// <summary>
        /// A description of the product
        /// </summary>
        protected string _description = "";

        /// <summary>
        /// Should be the same as the guid
        /// </summary>
        protected string _identificationName = "";

        /// <summary>
        /// When installing, the primary file is also the launch file
        /// </summary>
        protected string _primaryFile = "";

        /// <summary>
        /// The other files included in the package
        /// </summary>
        protected List<string> _secondaryFiles = new List<string>();

        /// <summary>
        /// False if package has no Install element
        /// </summary>
        protected bool _isInstallable = true;

        /// <summary>
        /// False if package has no Uninstall element
        /// </summary>
        protected bool _isUninstallable = true;

        /// <summary>
        /// Content of custom answer file to use for install. If not specified, the answer file will be built based on properties
        /// </summary>
        protected string _installAnswerFileData = "";

        /// <summary>
        /// Content of custom answer file to use for uninstall. If not specified, the answer file will be built based on properties
        /// </summary>
        protected string _uninstallAnswerFileData = "";

        /// <summary>
        /// The parameters that should be presented to the user
        /// </summary>
        protected List<Parameter> _installParameters = new List<Parameter>();

        /// <summary>
        /// The properties that should be presented to the user
        /// </summary>
        protected List<Parameter> _uninstallParameters = new List<Parameter>();

        /// <summary>
        /// Other products (updates, manufactor, other product) that must be present/not present/has the right version etc. in order to install this package
        /// </summary>
        protected List<Prerequisite> _prerequisites = new List<Prerequisite>();

        /// <summary>
        /// Actions (e.g. stop a service) that must be completed BEFORE this package is installed
        /// </summary>
        protected List<InstallerAction> _preInstall = new List<InstallerAction>();
        /// <summary>
        /// Actions (e.g. start a service) that must be completed AFTER this package is installed
        /// </summary>
        protected List<InstallerAction> _postInstall = new List<InstallerAction>();
        /// <summary>
        /// Actions (e.g. stop a service) that must be completed BEFORE this package is uninstalled
        /// </summary>
        protected List<InstallerAction> _preUninstall = new List<InstallerAction>();
        /// <summary>
        /// Actions (e.g. start a service) that must be completed AFTER this package is uninstalled
        /// </summary>
        protected List<InstallerAction> _postUninstall = new List<InstallerAction>();

        /// <summary>
        /// Does the SDK has to reboot when the install process has completed.
        /// THIS IS JUST INFORMATIONAL
        /// </summary>
        protected bool _installRequiresReboot;

        /// <summary>
        /// Does the SDK has to reboot when the uninstall process has completed.
        /// THIS IS JUST INFORMATIONAL
        /// </summary>
        protected bool _uninstallRequiresReboot;

        /// <summary>
        /// Bugfix or critical. Defaults to bugfix if something goes wrong during the read
        /// THIS IS JUST INFORMATIONAL
        /// </summary>
        protected PackageSeverity _severity;

        /// <summary>
        /// Type of the installer. Defaults to MSI if something goes wrong during the read
        /// THIS IS JUST INFORMATIONAL
        /// </summary>
        protected PackageType _framework;

        /// <summary>
        /// Any processes that should be watched during installation
        /// </summary>
        private List<string> _installWatchedProcesses = new List<string>();

        /// <summary>
        /// Any processes that should be watched during uninstallation
        /// </summary>
        private List<string> _uninstallWatchedProcesses = new List<string>();

        /// <summary>
        /// Navigatable representation of the package xml document
        /// </summary>
        private IXPathNavigable _packageXmlDocument;

        /// <summary>
        /// Throws exceptions when something goes wrong
        /// </summary>
        public PackageParser(string packageXmlPath)
        {
            // Failures other than XmlException and XmlSchemaValidationException pass through
            // unwrapped, for example a missing package file or a missing package.xsd beside the
            // executing assembly.
            try
            {
                // The schema is looked up next to the executing assembly, not next to the package,
                // so every package is checked against the same XSD that ships with this code.
                string packageXsdPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "package.xsd");

                using (FileStream packageXmlFile = new FileStream(packageXmlPath, FileMode.Open, FileAccess.Read))
                {
                    using (FileStream packageXsdFile = new FileStream(packageXsdPath, FileMode.Open, FileAccess.Read))
                    {
                        // Validation and loading read the same FileStream one after the other.
                        // Load starts from wherever the stream's position is left after Validate,
                        // so the order and the stream position both matter here.
                        XmlValidator.Validate(packageXmlFile, packageXsdFile);
                        // XmlResolver is null, so Load resolves no external entities or DTDs, and
                        // the document can only contain what is in the file itself.
                        _packageXmlDocument = new System.Xml.XmlDocument { XmlResolver = null };
                        ((System.Xml.XmlDocument)_packageXmlDocument).Load(packageXmlFile);
                    }
                }
            }
            catch (System.Xml.XmlException exception)
            {
                // Only the file name goes into the message, never the full path. The original
                // XmlException is kept as the inner exception.
                throw new SoftwareManagerInvalidPackageException(Path.GetFileName(packageXmlPath) + " contains invalid XML.", exception);
            }
            catch (XmlSchemaValidationException exception)
            {
                // Schema failures get their own message so callers can tell malformed XML apart
                // from XML that is well formed but does not match the XSD.
                throw new SoftwareManagerInvalidPackageException(Path.GetFileName(packageXmlPath) + " does not validate against the XSD.", exception);
            }
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "allow caller the illusion of validation even though this is done by the constructor")]
        public void Validate()
        {
        }

        /// <summary>
        /// Expected to be run only once. Parse (and possibly translate) the package xml file and put all the values into the appropriate properties
        /// </summary>
        /// <param name="translationPackageDoc">May be null</param>
        /// <param name="packageDirectoryFiles">May be null</param>
        public void ParseAndSetPackageProperties(IXPathNavigable translationPackageDoc, Collection<string> packageDirectoryFiles)
        {
            // The translations navigator stays null when no translation document is given.
            // TranslateNode then falls back to the text in the package file itself.
            XPathNavigator translations = null;
            if (translationPackageDoc != null)
            {
                translations = translationPackageDoc.CreateNavigator();
            }
            XPathNavigator packageXmlNav = _packageXmlDocument.CreateNavigator();

            // The "ns" prefix has to be registered on every navigator that runs the queries below,
            // because every path uses it. Without it, SelectSingleNode throws on an undeclared
            // prefix.
            XmlNamespaceManager nsManager = new XmlNamespaceManager(packageXmlNav.NameTable);
            // *** Must match what is specified in both XSDs
            nsManager.AddNamespace("ns", OEMUtils.PackageXmlNamespace);
            
            // Publisher, Version, DisplayName, IdentificationName, PrimaryFile, Severity and
            // InstallerFramework are read without a null check. They rely on the XSD making those
            // elements required, and a missing one would give a NullReferenceException.
            XPathNavigator productInfoElement = packageXmlNav.SelectSingleNode("/ns:Package/ns:ProductInfo", nsManager);
            // The product display name and description are translated, but the top-level Publisher
            // and DisplayName below are not.
            _productInfo = ParseProductInfo(productInfoElement, translations, nsManager);

            XPathNavigator publisher = packageXmlNav.SelectSingleNode("/ns:Package/ns:Publisher", nsManager);
            _publisher = publisher.Value;

            XPathNavigator version = packageXmlNav.SelectSingleNode("/ns:Package/ns:Version", nsManager);
            _versionInfo = ParseVersionInfo(version, nsManager);

            // Languages are appended rather than replaced, so calling this method twice on one
            // instance would list each language twice. That is why it is expected to run only
            // once.
            XPathNodeIterator languageIterator = packageXmlNav.Select("/ns:Package/ns:Languages/ns:Language", nsManager);
            while (languageIterator.MoveNext())
            {
                _languages.Add(languageIterator.Current.Value);
            }

            XPathNavigator displayName = packageXmlNav.SelectSingleNode("/ns:Package/ns:DisplayName", nsManager);
            _displayName = displayName.Value;

            XPathNavigator description = packageXmlNav.SelectSingleNode("/ns:Package/ns:Description", nsManager);
            if (description != null)
            {
                _description = TranslateNode(description, translations);
            }

            XPathNavigator identificationName = packageXmlNav.SelectSingleNode("/ns:Package/ns:IdentificationName", nsManager);
            _identificationName = identificationName.Value;

            // The primary file is read even when packageDirectoryFiles is null. An empty Name
            // throws SoftwareManagerPackageXmlParsingException before any file check runs.
            _primaryFile = RetrievePrimaryFileFromPackageXml();

            // With a null packageDirectoryFiles, no presence check is done and _secondaryFiles
            // stays empty, because GetSecondaryFiles is then never called.
            if (packageDirectoryFiles != null)
            {
                // Contains uses the collection's default string equality, so a name that differs
                // only in case from the directory listing counts as missing.
                if (!packageDirectoryFiles.Contains(_primaryFile))
                {
                    TaskLog.ParsePackageFileMissing("TOKEN", GetType().ToString(), GetType().ToString(), "", "", DateTime.Now, _primaryFile);
                    throw new SoftwareManagerMissingFileException("File is missing: " + _primaryFile);
                }
                // GetSecondaryFiles receives a new Collection wrapped around the caller's list,
                // not the collection object that was passed in.
                Collection<string> packageDirFiles = new Collection<string>(packageDirectoryFiles);
                GetSecondaryFiles(packageXmlNav, nsManager, packageDirFiles);
            }

            // Install/uninstall is optional - but exists on almost ALL packages
            if (packageXmlNav.SelectSingleNode("/ns:Package/ns:Install", nsManager) == null)
            {
                _isInstallable = false;
            }
            else
            {
                _isInstallable = true;
                XPathNavigator answerFileData = packageXmlNav.SelectSingleNode("/ns:Package/ns:Install/ns:AnswerNode", nsManager);
                if (answerFileData != null)
                {
                    // InnerXml is stored, not Value, so markup inside AnswerNode is kept as text,
                    // tags included.
                    _installAnswerFileData = answerFileData.InnerXml;
                }

                XPathNodeIterator propertyIterator = packageXmlNav.Select("/ns:Package/ns:Install/ns:Properties/ns:Property", nsManager);
                _installParameters = ParseParameters(propertyIterator, translations, nsManager);

                // Reboot is reset to false before the optional element is read, so a missing
                // RequiresReboot always means no reboot.
                _installRequiresReboot = false;
                XPathNavigator installRequiresReboot = packageXmlNav.SelectSingleNode("/ns:Package/ns:Install/ns:RequiresReboot", nsManager);
                if (installRequiresReboot != null)
                {
                    // ValueAsBoolean follows xs:boolean, so "true" and "1" give true and "false"
                    // and "0" give false. Any other text throws a FormatException.
                    _installRequiresReboot = installRequiresReboot.ValueAsBoolean;
                }

                XPathNodeIterator watchedProcessIterator = packageXmlNav.Select("/ns:Package/ns:Install/ns:WatchedProcesses/ns:Process", nsManager);
                List<String> watchedProcessList = new List<string>();
                while (watchedProcessIterator.MoveNext())
                {
                    watchedProcessList.Add(watchedProcessIterator.Current.Value);
                }
                _installWatchedProcesses = watchedProcessList;

                XPathNodeIterator preActionIterator = packageXmlNav.Select("/ns:Package/ns:Install/ns:PreActions/ns:Action", nsManager);
                _preInstall = ParseActions(preActionIterator, translations, nsManager);
                XPathNodeIterator postActionIterator = packageXmlNav.Select("/ns:Package/ns:Install/ns:PostActions/ns:Action", nsManager);
                _postInstall = ParseActions(postActionIterator, translations, nsManager);
            }

            // Install/uninstall is optional - but exists on almost ALL packages
            if (packageXmlNav.SelectSingleNode("/ns:Package/ns:Uninstall", nsManager) == null)
            {
                _isUninstallable = false;
            }
            else
            {
                _isUninstallable = true;
                XPathNavigator answerFileData = packageXmlNav.SelectSingleNode("/ns:Package/ns:Uninstall/ns:AnswerNode", nsManager);
                if (answerFileData != null)
                {
                    _uninstallAnswerFileData = answerFileData.InnerXml;
                }

                XPathNodeIterator propertyIterator = packageXmlNav.Select("/ns:Package/ns:Uninstall/ns:Properties/ns:Property", nsManager);
                _uninstallParameters = ParseParameters(propertyIterator, translations, nsManager);

                _uninstallRequiresReboot = false;
                XPathNavigator uninstallRequiresReboot = packageXmlNav.SelectSingleNode("/ns:Package/ns:Uninstall/ns:RequiresReboot", nsManager);
                if (uninstallRequiresReboot != null)
                {
                    _uninstallRequiresReboot = uninstallRequiresReboot.ValueAsBoolean;
                }

                XPathNodeIterator watchedProcessIterator = packageXmlNav.Select("/ns:Package/ns:Uninstall/ns:WatchedProcesses/ns:Process", nsManager);
                List<String> watchedProcessList = new List<string>();
                while (watchedProcessIterator.MoveNext())
                {
                    watchedProcessList.Add(watchedProcessIterator.Current.Value);
                }
                _uninstallWatchedProcesses = watchedProcessList;

                XPathNodeIterator preActionIterator = packageXmlNav.Select("/ns:Package/ns:Uninstall/ns:PreActions/ns:Action", nsManager);
                _preUninstall = ParseActions(preActionIterator, translations, nsManager);
                XPathNodeIterator postActionIterator = packageXmlNav.Select("/ns:Package/ns:Uninstall/ns:PostActions/ns:Action", nsManager);
                _postUninstall = ParseActions(postActionIterator, translations, nsManager);
            }

            XPathNodeIterator prerequisiteIterator = packageXmlNav.Select("/ns:Package/ns:Prerequisites/ns:Prerequisite", nsManager);
            _prerequisites = ParsePrerequisites(prerequisiteIterator, translations, nsManager);

            // Severity and framework are read last, so an exception in any earlier step leaves
            // them at their enum defaults.
            GetSeverity(packageXmlNav, nsManager);

            GetFramework(packageXmlNav, nsManager);
        }

        /// <summary>
        /// Read information from package.xml file without parsing everything
        /// </summary>
        public string RetrievePrimaryFileFromPackageXml()
        {
            // This builds its own navigator and namespace manager, so it can be called on its own
            // after construction without ParseAndSetPackageProperties.
            XPathNavigator packageXmlNav = _packageXmlDocument.CreateNavigator();

            XmlNamespaceManager nsManager = new XmlNamespaceManager(packageXmlNav.NameTable);
            // *** Must match what is specified in both XSDs
            nsManager.AddNamespace("ns", OEMUtils.PackageXmlNamespace);

            // A missing PrimaryFile/Name element throws a NullReferenceException here. Only an
            // element that is present but empty reaches the explicit exception below.
            string primaryFile = packageXmlNav.SelectSingleNode("/ns:Package/ns:PrimaryFile/ns:Name", nsManager).Value;
            if (String.IsNullOrEmpty(primaryFile))
            {
                throw new SoftwareManagerPackageXmlParsingException("Package.xml does not contain a primary file");
            }

            return primaryFile;
        }

        /// <summary>
        /// Reads the secondary files and checks that each of them is present in packageDirectoryFiles
        /// </summary>
        private void GetSecondaryFiles(XPathNavigator navigator, XmlNamespaceManager manager, Collection<String> packageDirectoryFiles)
        {
            // Each name is added to _secondaryFiles before its presence is checked. When a file is
            // missing, the names read up to and including that one are already in the list when
            // the exception is thrown.
            XPathNodeIterator secondaryFileIterator =
                    navigator.Select("/ns:Package/ns:SecondaryFiles/ns:File/ns:Name", manager);
            while (secondaryFileIterator.MoveNext())
            {
                string secondaryFileName = secondaryFileIterator.Current.Value;
                _secondaryFiles.Add(secondaryFileName);
                if (!packageDirectoryFiles.Contains(secondaryFileName))
                {
                    TaskLog.ParsePackageFileMissing("TOKEN", this.GetType().ToString(), this.GetType().ToString(), "", "", DateTime.Now, secondaryFileName);
                    throw new SoftwareManagerMissingFileException("File is missing: " + secondaryFileName);
                }
            }
        }

        /// <summary>
        /// Reads the severity (bugfix or critical) from package.xml. Defaults to bugfix if something goes wrong
        /// </summary>
        private void GetSeverity(XPathNavigator navigator, XmlNamespaceManager manager)
        {
            // The comparison uses the enum member name and is ordinal and case sensitive.
            // "Critical" matches but "critical" falls through to Bugfix.
            string severity = navigator.SelectSingleNode("/ns:Package/ns:Severity", manager).Value;
            if (severity.Equals(PackageSeverity.Bugfix.ToString()))
            {
                _severity = PackageSeverity.Bugfix;
            }
            else if (severity.Equals((PackageSeverity.Critical.ToString())))
            {
                _severity = PackageSeverity.Critical;
            }
            else if (severity.Equals(PackageSeverity.Service.ToString()))
            {
                _severity = PackageSeverity.Service;
            }
            else
            {
                // Any unrecognised text becomes Bugfix instead of throwing.
                _severity = PackageSeverity.Bugfix;
            }
        }

        /// <summary>
        /// Reads the installer framework (what does the package contain?) from package.xml. Defaults to MSI if something goes wrong
        /// </summary>
        private void GetFramework(XPathNavigator navigator, XmlNamespaceManager manager)
        {
            // The comparison is against enum member names, case sensitive. Renaming a PackageType
            // member changes which XML text it accepts.
            string installerFrameWork = navigator.SelectSingleNode("/ns:Package/ns:InstallerFramework", manager).Value;
            if (installerFrameWork.Equals(PackageType.MSI.ToString()))
            {
                _framework = PackageType.MSI;
            }
            else if (installerFrameWork.Equals((PackageType.InstallShield.ToString())))
            {
                _framework = PackageType.InstallShield;
            }
            else if (installerFrameWork.Equals(PackageType.InstallShieldWithMSI.ToString()))
            {
                _framework = PackageType.InstallShieldWithMSI;
            }
            else if (installerFrameWork.Equals(PackageType.WiseInstallMaster.ToString()))
            {
                _framework = PackageType.WiseInstallMaster;
            }
            else if (installerFrameWork.Equals(PackageType.InnoSetup.ToString()))
            {
                _framework = PackageType.InnoSetup;
            }
            else if (installerFrameWork.Equals(PackageType.NSIS.ToString()))
            {
                _framework = PackageType.NSIS;
            }
            else if (installerFrameWork.Equals(PackageType.GhostInstaller.ToString()))
            {
                _framework = PackageType.GhostInstaller;
            }
            else if (installerFrameWork.Equals(PackageType.MSIBootstrapper.ToString()))
            {
                _framework = PackageType.MSIBootstrapper;
            }
            else if (installerFrameWork.Equals(PackageType.CalbeviaInstallerFramework.ToString()))
            {
                _framework = PackageType.CalbeviaInstallerFramework;
            }
            else
            {
                // An unknown framework name silently becomes MSI.
                _framework = PackageType.MSI;
            }
        }

        /// <summary>
        /// A more domain-oriented XmlNode.InnerText. Translates text when a translation is available.
        /// </summary>
        private string TranslateNode(XPathNavigator node, XPathNavigator translations)
        {
            if (translations != null)
            {
                // The namespace manager is built from the translation document's NameTable,
                // because it is used for queries on that document and not on the package.
                XmlNamespaceManager nsManager = new XmlNamespaceManager(translations.NameTable);
                // *** Must match what is specified in both XSDs
                nsManager.AddNamespace("ns", OEMUtils.PackageXmlNamespace);

                // GetAttribute returns an empty string when TrId is absent, so the lookup then
                // searches for TrId=''.
                string id = node.GetAttribute("TrId", String.Empty);
                // The id is put into the XPath literal as is, between single quotes. An id that
                // contains a quote changes the expression.
                XPathNavigator translation = translations.SelectSingleNode("/ns:PackageTranslation/ns:Translation[@TrId='" + id + "']", nsManager);
                if (translation != null)
                {
                    // A matching Translation whose Text attribute is missing gives an empty
                    // string, not the untranslated text.
                    return translation.GetAttribute("Text", String.Empty);
                }
                else
                {
                    return node.Value;
                }
            }
            else
            {
                return node.Value;
            }
        }

        /// <summary>
        /// Parse and build a package.ProductInfo object. Does translations
        /// </summary>
        /// <param name="node">ProductInfo element</param>
        private ProductInfo ParseProductInfo(XPathNavigator node, XPathNavigator translations, XmlNamespaceManager manager)
        {
            // The Id text must be a GUID format that new Guid accepts. Otherwise the constructor
            // throws FormatException, which is not wrapped here.
            string code = node.SelectSingleNode("ns:Id", manager).Value;
            string displayName = TranslateNode(node.SelectSingleNode("ns:DisplayName", manager), translations);
            // LanguagePack defaults to false and Description to an empty string when the element
            // is absent.
            bool languagePack = false;
            XPathNavigator languagePackElement = node.SelectSingleNode("ns:LanguagePack", manager);
            if (languagePackElement != null)
            {
                languagePack = languagePackElement.ValueAsBoolean;
            }
            string description = "";
            XPathNavigator descriptionElement = node.SelectSingleNode("ns:Description", manager);
            if (descriptionElement != null)
            {
                description = TranslateNode(descriptionElement, translations);
            }
            return new ProductInfo(new Guid(code), displayName, languagePack, description);
        }

        /// <summary>
        /// Parse and build actions, whether they are PreInstall, PostInstall, PreUninstall or PostUninstall actions.
        /// </summary>
        private List<InstallerAction> ParseActions(XPathNodeIterator actionIterator, XPathNavigator translations, XmlNamespaceManager manager)
        {
            List<InstallerAction> actions = new List<InstallerAction>();
            while (actionIterator.MoveNext())
            {
                // The three checks are independent ifs, not else-ifs. One Action holding several
                // service elements yields one InstallerServiceAction for each, in the fixed order
                // Stop, Start, Restart.
                if (actionIterator.Current.SelectSingleNode("ns:StopService", manager) != null)
                {
                    XPathNavigator serviceNameElement = actionIterator.Current.SelectSingleNode("ns:StopService/ns:Name", manager);
                    // Service names go through TranslateNode, so a TrId on the Name element would
                    // replace the service name with the translated text.
                    actions.Add(new InstallerServiceAction(InstallerActionType.StopService, TranslateNode(serviceNameElement, translations)));
                }
                if (actionIterator.Current.SelectSingleNode("ns:StartService", manager) != null)
                {
                    XPathNavigator serviceNameElement = actionIterator.Current.SelectSingleNode("ns:StartService/ns:Name", manager);
                    actions.Add(new InstallerServiceAction(InstallerActionType.StartService, TranslateNode(serviceNameElement, translations)));
                }
                if (actionIterator.Current.SelectSingleNode("ns:RestartService", manager) != null)
                {
                    XPathNavigator serviceNameElement = actionIterator.Current.SelectSingleNode("ns:RestartService/ns:Name", manager);
                    actions.Add(new InstallerServiceAction(InstallerActionType.RestartService, TranslateNode(serviceNameElement, translations)));
                }
            }
            return actions;
            
        }
        
        /// <summary>
        /// Parse and build as list of package.Prerequisite objects. Does translations
        /// </summary>
        private List<Prerequisite> ParsePrerequisites(XPathNodeIterator prerequisiteIterator, XPathNavigator translations, XmlNamespaceManager manager)
        {
            List<Prerequisite> prerequisites = new List<Prerequisite>();

            while (prerequisiteIterator.MoveNext())
            {
                XPathNavigator productInfoElement = prerequisiteIterator.Current.SelectSingleNode("ns:ProductInfo", manager);
                ProductInfo productInfo = ParseProductInfo(productInfoElement, translations, manager);
                // MinVersion and MaxVersion stay null when absent, so a consumer must treat null
                // as an open bound. Included and excluded lists are never null, but may be empty.
                VersionInfo minVersion = null;
                XPathNavigator minVersionElement = prerequisiteIterator.Current.SelectSingleNode("ns:MinVersion", manager);
                if (minVersionElement != null)
                {
                    minVersion = ParseVersionInfo(minVersionElement, manager);
                }
                VersionInfo maxVersion = null;
                XPathNavigator maxVersionElement = prerequisiteIterator.Current.SelectSingleNode("ns:MaxVersion", manager);
                if (maxVersionElement != null)
                {
                    maxVersion = ParseVersionInfo(maxVersionElement, manager);
                }

                List<VersionInfo> includedVersions = new List<VersionInfo>();
                XPathNodeIterator includedVersionIterator = prerequisiteIterator.Current.Select("ns:IncludedVersions/ns:Version", manager);
                while (includedVersionIterator.MoveNext())
                {
                    VersionInfo includedVersion = ParseVersionInfo(includedVersionIterator.Current, manager);
                    includedVersions.Add(includedVersion);
                }

                List<VersionInfo> excludedVersions = new List<VersionInfo>();
                XPathNodeIterator excludedVersionIterator = prerequisiteIterator.Current.Select("ns:ExcludedVersions/ns:Version", manager);
                while (excludedVersionIterator.MoveNext())
                {
                    VersionInfo excludedVersion = ParseVersionInfo(excludedVersionIterator.Current, manager);
                    excludedVersions.Add(excludedVersion);
                }

                Prerequisite prerequisite = new Prerequisite(productInfo,
                                                             minVersion,
                                                             maxVersion,
                                                             includedVersions,
                                                             excludedVersions);
                prerequisites.Add(prerequisite);
            }

            return prerequisites;
        }

        /// <summary>
        /// Parse and build as list of package.Parameter objects. Does translations
        /// </summary>
        private List<Parameter> ParseParameters(XPathNodeIterator parameterIterator, XPathNavigator translations, XmlNamespaceManager manager)
        {
            List<Parameter> parameters = new List<Parameter>();

            while (parameterIterator.MoveNext())
            {
                // A Property whose DefaultValue holds none of String, File or Enum adds no
                // Parameter at all. A DefaultValue with more than one of them adds one Parameter
                // for each.
                string displayName = "";
                XPathNavigator displayNameElement = parameterIterator.Current.SelectSingleNode("ns:DisplayName", manager);
                if (displayNameElement != null)
                {
                    displayName = TranslateNode(displayNameElement, translations);
                }
                string description = "";
                XPathNavigator descriptionElement = parameterIterator.Current.SelectSingleNode("ns:Description", manager);
                if (descriptionElement != null)
                {
                    description = TranslateNode(descriptionElement, translations);
                }
                string parameterName = parameterIterator.Current.SelectSingleNode("ns:Name", manager).Value;
                // Defaults when an element is absent: Visible true, ReadOnly false,
                // EmptyValueAllowed true, OmitIfEmpty true.
                bool visible = true;
                XPathNavigator visibleElement = parameterIterator.Current.SelectSingleNode("ns:Visible", manager);
                if (visibleElement != null)
                {
                    visible = visibleElement.ValueAsBoolean;
                }
                bool readOnly = false;
                XPathNavigator readOnlyElement = parameterIterator.Current.SelectSingleNode("ns:ReadOnly", manager);
                if (readOnlyElement != null)
                {
                    readOnly = readOnlyElement.ValueAsBoolean;
                }
                bool emptyAllowed = true;
                XPathNavigator emptyAllowedElement = parameterIterator.Current.SelectSingleNode("ns:EmptyValueAllowed", manager);
                if (emptyAllowedElement != null)
                {
                    emptyAllowed = emptyAllowedElement.ValueAsBoolean;
                }
                bool omitIfEmpty = true;
                XPathNavigator omitIfEmptyElement = parameterIterator.Current.SelectSingleNode("ns:OmitIfEmptyValue", manager);
                if (omitIfEmptyElement != null)
                {
                    omitIfEmpty = omitIfEmptyElement.ValueAsBoolean;
                }

                XPathNavigator stringValueElement = parameterIterator.Current.SelectSingleNode("ns:DefaultValue/ns:String", manager);
                if (stringValueElement != null)
                {
                    // The default string value is translated too, if it has a TrId.
                    string stringValue = TranslateNode(stringValueElement, translations);
                    StringParameter stringParam = new StringParameter(displayName,
                                                                      description,
                                                                      parameterName,
                                                                      stringValue,
                                                                      visible,
                                                                      readOnly,
                                                                      emptyAllowed,
                                                                      omitIfEmpty);
                    parameters.Add(stringParam); 
                }

                XPathNavigator fileValueElement = parameterIterator.Current.SelectSingleNode("ns:DefaultValue/ns:File", manager);
                if (fileValueElement != null)
                {
                    List<string> filters = new List<string>();
                    List<string> filterDisplayNames = new List<string>();
                    
                    // Filters and their display names are filled in pairs in document order, so
                    // index i of one list matches index i of the other.
                    XPathNodeIterator filterValueElement = parameterIterator.Current.Select("ns:DefaultValue/ns:File/ns:Filters/ns:Filter", manager);
                    while (filterValueElement.MoveNext())
                    {
                        filters.Add(filterValueElement.Current.SelectSingleNode("ns:FilterString", manager).Value);
                        // Unlike the enum display names below, filter display names are
                        // translated.
                        filterDisplayNames.Add(TranslateNode(filterValueElement.Current.SelectSingleNode("ns:DisplayName", manager), translations));
                    }

                    FileParameter fileParam = new FileParameter(displayName, 
                                                                description, 
                                                                parameterName,
                                                                filters,
                                                                filterDisplayNames,
                                                                visible,
                                                                readOnly,
                                                                emptyAllowed,
                                                                omitIfEmpty);
                    parameters.Add(fileParam);
                }

                XPathNavigator enumValueElement = parameterIterator.Current.SelectSingleNode("ns:DefaultValue/ns:Enum", manager);
                if (enumValueElement != null)
                {
                    // Index is read without a null check, so it relies on the schema requiring it.
                    // Nothing here checks that it falls within the Values list.
                    int actualValueIndex = parameterIterator.Current.SelectSingleNode("ns:DefaultValue/ns:Enum/ns:Index", manager).ValueAsInt;

                    List<string> actualValues = new List<string>();
                    List<string> values = new List<string>();

                    XPathNodeIterator valueValueElement = parameterIterator.Current.Select("ns:DefaultValue/ns:Enum/ns:Values/ns:Value", manager);
                    while (valueValueElement.MoveNext())
                    {
                        actualValues.Add(valueValueElement.Current.SelectSingleNode("ns:ActualValue", manager).Value);
                        // Enum display names are taken as is and not passed through TranslateNode.
                        values.Add(valueValueElement.Current.SelectSingleNode("ns:DisplayName", manager).Value);
                    }
                    EnumParameter enumParam = new EnumParameter(displayName,
                                                                description,
                                                                parameterName,
                                                                actualValueIndex,
                                                                actualValues,
                                                                values,
                                                                visible,
                                                                readOnly,
                                                                emptyAllowed,
                                                                omitIfEmpty);
                    parameters.Add(enumParam);
                }
            }

            return parameters;
        }
        
        /// <summary>
        /// Parse and build a VersionInfo object for the Version element
        /// </summary>
        private VersionInfo ParseVersionInfo(XPathNavigator navigator, XmlNamespaceManager manager)
        {
            // Minor and Build use -1 and Revision an empty string to mean "not given". For
            // example, Major 3 alone gives VersionInfo(3, -1, "", -1).
            int major = navigator.SelectSingleNode("ns:Major", manager).ValueAsInt;
            int minor = -1;
            XPathNavigator minorElement = navigator.SelectSingleNode("ns:Minor", manager);
            if (minorElement != null)
            {
                minor = minorElement.ValueAsInt;
            }
            string revision = "";
            XPathNavigator revisionElement = navigator.SelectSingleNode("ns:Revision", manager);
            if (revisionElement != null)
            {
                revision = revisionElement.Value;
            }
            int build = -1;
            XPathNavigator buildElement = navigator.SelectSingleNode("ns:Build", manager);
            if (buildElement != null)
            {
                build = buildElement.ValueAsInt;
            }

            // The constructor argument order is major, minor, revision, build. Revision is passed
            // third even though it is read third from the XML as well.
            return new VersionInfo(major, minor, revision, build);
        }

        /// <summary>
        /// Id of the software (specific version)
        /// </summary>
        public virtual ProductInfo ProductInfo
        {
            get { return _productInfo; }
        }

        /// <summary>
        /// Publisher / company
        /// </summary>
        public virtual string Publisher
        {
            get { return _publisher; }
        }

        /// <summary>
        /// Version of the software
        /// </summary>
        public virtual VersionInfo Version
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// A list of languages
        /// </summary>
        public virtual List<string> Languages
        {
            get { return _languages; }
        }

        /// <summary>
        /// DisplayName used when it is presented to the user
        /// </summary>
        public virtual string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// A description of the product
        /// </summary>
        public virtual string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Should be the same as the guid
        /// </summary>
        public virtual string IdentificationName
        {
            get { return _identificationName; }
        }

        /// <summary>
        /// When installing, the primary file is also the launch file
        /// </summary>
        public virtual string PrimaryFile
        {
            get { return _primaryFile; }
        }

        /// <summary>
        /// The other files included in the package
        /// </summary>
        public virtual List<string> SecondaryFiles
        {
            get { return _secondaryFiles; }
        }

        /// <summary>
        /// False if package has no Install element
        /// </summary>
        public virtual bool IsInstallable
        {
            get { return _isInstallable; }
        }

        /// <summary>
        /// False if package has no Uninstall element
        /// </summary>
        public virtual bool IsUninstallable
        {
            get { return _isUninstallable; }
        }

        /// <summary>
        /// Content of custom answer file to use for install. If not specified, the answer file will be built based on properties
        /// </summary>
        public virtual string InstallAnswerFileData
        {
            get { return _installAnswerFileData; }
        }

        /// <summary>
        /// Content of custom answer file to use for uninstall. If not specified, the answer file will be built based on properties
        /// </summary>
        public virtual string UninstallAnswerFileData
        {
            get { return _uninstallAnswerFileData; }
        }

        /// <summary>
        /// The properties that should be presented to the user - note that a PROPERTY element can produce multiple Parameter objects if it has ENUM/FILTER children
        /// </summary>
        public virtual List<Parameter> InstallParameters
        {
            get { return _installParameters; }
        }

        /// <summary>
        /// The properties that should be presented to the user - note that a PROPERTY element can produce multiple Parameter objects if it has ENUM/FILTER children
        /// </summary>
        public virtual List<Parameter> UninstallParameters
        {
            get { return _uninstallParameters; }
        }

        /// <summary>
        /// If true, users should be notified that after installation a reboot is required.
        /// THIS IS JUST INFORMATIONAL
        /// </summary>
        public virtual bool InstallRequiresReboot
        {
            get { return _installRequiresReboot; }
        }

        /// <summary>
        /// If true, users should be notified that after uninstall a reboot is required.
        /// THIS IS JUST INFORMATIONAL
        /// </summary>
        public virtual bool UninstallRequiresReboot
        {
            get { return _uninstallRequiresReboot; }
        }

        /// <summary>
        /// Other products (updates, manufactor, other product) that must be present/not present/has the right version etc. in order to install this package
        /// </summary>
        public virtual List<Prerequisite> Prerequisites
        {
            get { return _prerequisites; }
        }

        /// <summary>
        /// Actions (e.g. stop a service) that must be completed BEFORE this package is installed
        /// </summary>
        public virtual List<InstallerAction> PreInstall
        {
            get { return _preInstall; }
        }

        /// <summary>
        /// Actions (e.g. start a service) that must be completed AFTER this package is installed
        /// </summary>
        public virtual List<InstallerAction> PostInstall
        {
            get { return _postInstall; }
        }

        /// <summary>
        /// Actions (e.g. stop a service) that must be completed BEFORE this package is uninstalled
        /// </summary>
        public virtual List<InstallerAction> PreUninstall
        {
            get { return _preUninstall; }
        }

        /// <summary>
        /// Actions (e.g. start a service) that must be completed AFTER this package is uninstalled
        /// </summary>
        public virtual List<InstallerAction> PostUninstall
        {
            get { return _postUninstall; }
        }

        /// <summary>
        /// Bugfix or critical. Defaults to bugfix if something goes wrong during the read.
        /// THIS IS JUST INFORMATIONAL
        /// </summary>
        public virtual PackageSeverity Severity
        {
            get { return _severity; }
        }

        /// <summary>
        /// Type of the installer. Defaults to MSI if something goes wrong during the read.
        /// THIS IS JUST INFORMATIONAL
        /// </summary>
        public virtual PackageType Framework
        {
            get { return _framework; }
        }

        /// <summary>
        /// List of processes that are spawned during install
        /// </summary>
        public virtual List<String> InstallWatchedProcesses
        {
            get { return _installWatchedProcesses; }
        }
        
        /// <summary>
        /// List of processes that are spawned during uninstall
        /// </summary>
        public virtual List<String> UninstallWatchedProcesses
        {
            get { return _uninstallWatchedProcesses; }
        }
        
    }
}
