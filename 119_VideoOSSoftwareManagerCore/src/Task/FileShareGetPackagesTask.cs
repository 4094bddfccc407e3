/*
 * Scans a file-share location recursively for every Package.xml and validates each one against
 * package.xsd, which is read from the folder of the running assembly. Each file is parsed with
 * PackageParser and turned into a package object of the type its framework names. Every package
 * built is appended to the inherited package list, and observers are notified once per package, so
 * listeners see results arrive one at a time. An exception while handling one folder is logged
 * through the task log, and the scan goes on with the next Package.xml. The inherited Paused and
 * Terminate flags are honoured between packages.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.XPath;
using System.Xml;
using System.Threading;
using System.Reflection;
using System.Globalization;

using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Package;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Reads packages from a plain directory tree. The repository identifier handed to the base
    /// either names the repository for every package or, when null, is taken from the first folder
    /// below the location.
    /// </summary>
    public class FileShareGetPackagesTask : GetPackagesTask
    {
        /// <summary>
        /// Root directory that is searched. It is also stripped from each Package.xml path to give
        /// the package's relative location.
        /// </summary>
        protected string _location;

        public static readonly string PackageXmlNamespace = "urn:calbevia-systems";

        public FileShareGetPackagesTask(Credentials credentials, string location, string repositoryLocationIdentifier)
            : base(credentials, repositoryLocationIdentifier)
        {
            // The audit entry is written before _location is assigned, so it records the
            // constructor argument itself.
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.FileShareGetPackagesTaskCreated(
                    "TOKEN", _id.ToString(),
                    GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, location, repositoryLocationIdentifier);
            _location = location;
        }

        public string Location
        {
            get { return _location; }
        }

        /// <summary>
        /// Directory.GetFiles with AllDirectories collects every path before the loop starts, so
        /// folders added during the scan are not seen. An unreachable location throws here, outside
        /// the per-file try, and ends the run.
        /// </summary>
        protected override void DoRun()
        {
            //The schema files are expected next to the executing assembly
            string currentVillFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            //Getting all the package.xml files
            foreach (string filename in Directory.GetFiles(_location, "Package.xml", SearchOption.AllDirectories))
            {
                // All work for one package sits inside this try, so a bad package only produces a
                // ParsePackageFailed entry and the loop continues.
                try
                {
                    while (Paused && !Terminate) Thread.Sleep(100);
                    // Terminate is checked after waiting out a pause, so a paused task that is
                    // terminated stops before the next package. Packages already added stay in the
                    // list.
                    if (Terminate) break;

                    //Copy the path to the current folder
                    string currentFolder = Path.GetDirectoryName(filename);
                    //Getting the filenames of all the files in that folder
                    List<string> filenames = new List<string>(Directory.GetFiles(currentFolder, "*", SearchOption.TopDirectoryOnly));
                    //Truncate to FileNamesOnly without paths
                    for (int i = 0; i < filenames.Count; i++)
                        filenames[i] = Path.GetFileName(filenames[i]);

                    //Validate against schema "package.xsd"
                    XmlReaderSettings validationSettings = new XmlReaderSettings();
                    // The schema set is built anew for every package. If package.xsd is absent,
                    // this throws and is logged as a failure of that package.
                    validationSettings.Schemas.Add(OEMUtils.PackageXmlNamespace,Path.Combine(currentVillFolder, "package.xsd"));

                    // With schema validation and no ValidationEventHandler, a schema error throws
                    // while the document is loaded into the XPathDocument. The catch below logs
                    // it.
                    validationSettings.ValidationType = ValidationType.Schema;

                    //Load package.xml into XmlDom
                    XPathDocument packageDoc = null;
                    // The document is always loaded; a translation for the current culture is
                    // opened first when it exists.
                    using (XmlReader reader = XmlReader.Create(filename, validationSettings))
                    {
                        //Validate against Schema "packagetranslation.xsd" if "package_" + languange is present in folder
                        CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                        // The name follows CurrentCulture, e.g. culture "da-DK" gives
                        // "package_da-DK.xml".
                        string localizedPackageXmlFilename = "package_" + ci.Name + ".xml";

                        // List.Contains compares ordinally and case-sensitively, so the file
                        // name's casing must match the culture name exactly.
                        if (filenames.Contains(localizedPackageXmlFilename))
                        {
                            XmlReaderSettings translationSettings = new XmlReaderSettings();
                            translationSettings.Schemas.Add(OEMUtils.PackageXmlNamespace, Path.Combine(currentVillFolder, "packagetranslation.xsd"));                            
                            translationSettings.ValidationType = ValidationType.Schema;

                            using (XmlReader translationReader = XmlReader.Create(Path.Combine(currentFolder, localizedPackageXmlFilename), translationSettings))
                            {
                                packageDoc = new XPathDocument(reader);
                            }
                        }
                        // Reached when the folder holds no translation for the current culture.
                        if (packageDoc == null)
                            packageDoc = new XPathDocument(reader);
                    }

                    //Parsing the xmldoc into a package object
                    PackageParser parser = new PackageParser(filename);
                    // The parser receives the bare names of all files in the package folder, not
                    // full paths.
                    Collection<string> fileCollection = new Collection<string>(filenames);
                    parser.ParseAndSetPackageProperties(packageDoc, fileCollection);

                    //Setting details using hack (should be contructed when package is constructed ...)
                    string packageLocation = filename.Replace(_location, "");
                    packageLocation = packageLocation.Replace(Path.GetFileName(filename), "");
                    packageLocation = packageLocation.Trim(new char[] { '\\' });
                    string repositoryIdentifier = _repositoryLocationIdentifier;
                    if (repositoryIdentifier == null)
                    {
                        // With a null identifier, "A\B" splits into repository "A" and location
                        // "B". A package one level down ("A") has no backslash, so Substring gets
                        // -1 and throws, which is logged as a parse failure.
                        repositoryIdentifier = packageLocation.Substring(0, packageLocation.IndexOf('\\'));
                        packageLocation = packageLocation.Substring(packageLocation.IndexOf('\\')).Trim(new char[] { '\\' });
                    }

                    // The descriptor itself is always listed as a secondary file, under the
                    // lower-case name.
                    parser.SecondaryFiles.Add("package.xml");
                    //Finding package_xx-XX.xml-files by regular expression since the XmlSpec of the languange
                    //is not fully implemented (Compare framework System.Globalization.CultureInfo)
                    //Alternative method would have been to give the user a list of about 500 languages to choose from ...
                    Regex p = new Regex("package_([A-Za-z]{3}|[A-Za-z]{2})-[A-Za-z]{2}.xml");
                    // Matches names such as "package_en-US.xml" or "package_fil-PH.xml", so
                    // translation files travel with the package. The match is case-sensitive, so
                    // "Package_en-US.xml" is not added.
                    foreach (string s in filenames)
                    {
                        if (p.IsMatch(s))
                            parser.SecondaryFiles.Add(s);
                    }

                    //Creating the correct type of package
                    Package.Package package = null;
                    // Framework picks the concrete class. The constructor arguments are the same
                    // except that InnoSetup and InstallShield also take install and uninstall
                    // answer-file data.
                    switch (parser.Framework)
                    {
                        case PackageType.MSI:
                            package = new MSIPackage(parser.DisplayName, parser.Description, parser.Publisher, parser.IdentificationName, parser.InstallRequiresReboot, parser.UninstallRequiresReboot, parser.Version, parser.ProductInfo, parser.PrimaryFile, parser.SecondaryFiles, parser.IsInstallable, parser.IsUninstallable, parser.InstallParameters, parser.UninstallParameters, parser.Severity, parser.Languages, parser.Prerequisites, parser.PreInstall, parser.PostInstall, parser.PreUninstall, parser.PostUninstall, PackageStatus.Repository, packageLocation, repositoryIdentifier, parser.InstallWatchedProcesses, parser.UninstallWatchedProcesses);
                            break;
                        case PackageType.InnoSetup:
                            package = new INNOPackage(parser.DisplayName, parser.Description, parser.Publisher, parser.IdentificationName, parser.InstallRequiresReboot, parser.UninstallRequiresReboot, parser.Version, parser.ProductInfo, parser.PrimaryFile, parser.SecondaryFiles, parser.IsInstallable, parser.IsUninstallable, parser.InstallAnswerFileData, parser.UninstallAnswerFileData, parser.InstallParameters, parser.UninstallParameters, parser.Severity, parser.Languages, parser.Prerequisites, parser.PreInstall, parser.PostInstall, parser.PreUninstall, parser.PostUninstall, PackageStatus.Repository, packageLocation, repositoryIdentifier, parser.InstallWatchedProcesses, parser.UninstallWatchedProcesses);
                            break;
                        case PackageType.InstallShield:
                            package = new InstallShieldPackage(parser.DisplayName, parser.Description, parser.Publisher, parser.IdentificationName, parser.InstallRequiresReboot, parser.UninstallRequiresReboot, parser.Version, parser.ProductInfo, parser.PrimaryFile, parser.SecondaryFiles, parser.IsInstallable, parser.IsUninstallable, parser.InstallAnswerFileData, parser.UninstallAnswerFileData, parser.InstallParameters, parser.UninstallParameters, parser.Severity, parser.Languages, parser.Prerequisites, parser.PreInstall, parser.PostInstall, parser.PreUninstall, parser.PostUninstall, PackageStatus.Repository, packageLocation, repositoryIdentifier, parser.InstallWatchedProcesses, parser.UninstallWatchedProcesses);
                            break;
                        case PackageType.MSIBootstrapper:
                            package = new MSIBootstrapperPackage(parser.DisplayName, parser.Description, parser.Publisher, parser.IdentificationName, parser.InstallRequiresReboot, parser.UninstallRequiresReboot, parser.Version, parser.ProductInfo, parser.PrimaryFile, parser.SecondaryFiles, parser.IsInstallable, parser.IsUninstallable, parser.InstallParameters, parser.UninstallParameters, parser.Severity, parser.Languages, parser.Prerequisites, parser.PreInstall, parser.PostInstall, parser.PreUninstall, parser.PostUninstall, PackageStatus.Repository, packageLocation, repositoryIdentifier, parser.InstallWatchedProcesses, parser.UninstallWatchedProcesses);
                            break;
                        case PackageType.CalbeviaInstallerFramework:
                            package = new CalbeviaInstallerFrameworkPackage(parser.DisplayName, parser.Description, parser.Publisher, parser.IdentificationName, parser.InstallRequiresReboot, parser.UninstallRequiresReboot, parser.Version, parser.ProductInfo, parser.PrimaryFile, parser.SecondaryFiles, parser.IsInstallable, parser.IsUninstallable, parser.InstallParameters, parser.UninstallParameters, parser.Severity, parser.Languages, parser.Prerequisites, parser.PreInstall, parser.PostInstall, parser.PreUninstall, parser.PostUninstall, PackageStatus.Repository, packageLocation, repositoryIdentifier, parser.InstallWatchedProcesses, parser.UninstallWatchedProcesses);
                            break;
                        // An unknown framework is logged and leaves package null, so nothing is
                        // added and observers are not notified.
                        default:
                            {
                                VideoOS.SoftwareManager.Core.Utils.Utils.TaskLog.ParsePackageFailed(
                                    "TOKEN", _id.ToString(),
                                    GetType().ToString(), string.Empty, string.Empty,
                                    DateTime.Now, filename, "Unknown package type");
                            }
                            break;
                    }
                    //Adding package to current repository
                    if (package != null)
                    {
                        _packages.Add(package);
                        // Observers are notified once for each package added, right after it joins
                        // the list.
                        NotifyObservers();
                    }
                }
                catch (Exception e)
                {
                    // Only the file name and the exception message are logged; the stack trace is
                    // not recorded.
                    VideoOS.SoftwareManager.Core.Utils.Utils.TaskLog.ParsePackageFailed(
                        "TOKEN", _id.ToString(),
                        GetType().ToString(), string.Empty, string.Empty,
                        DateTime.Now, filename, e.Message);
                }
            }
        }

        /// <summary>
        /// No work runs before or after the scan.
        /// </summary>
        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
