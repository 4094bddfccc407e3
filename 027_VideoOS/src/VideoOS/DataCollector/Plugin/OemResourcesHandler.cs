/*
 * Loads the signed OEM resource XML next to the executing assembly and exposes the product's
 * shared data folder path. The file is read and its signature checked in the constructor, so
 * creating an instance can throw. Both path parts come from resource strings.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;
using VideoOS.Utilities.OemResource;


namespace VideoOS.DataCollector.Plugin
{
    class OemResourcesHandler
    {
        private const string RESOURCE_FILENAME = "resources.xml";

        private OemResourcePackage Resource
        {
            get;
            set;
        }

        public OemResourcesHandler()
        {
            // Construction fails with an XML or IO exception when resources.xml is missing or
            // malformed next to the assembly.
            Resource = CreateOemResource(LoadResources());
        }

        private XmlDocument LoadResources()
        {
            string executingLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(executingLocation, RESOURCE_FILENAME));

            return doc;
        }

        private OemResourcePackage CreateOemResource(XmlDocument oemResourceXml)
        {
            OemResourcePackage resource = new OemResourcePackage(oemResourceXml);
            // An invalid signature stops construction with a SecurityException, so no folder path
            // is produced from unverified resources.
            if (!resource.ValidateSignature())
            {
                throw new SecurityException("The OEM resource file is signed with an invalid signature.");
            }

            return resource;
        }


        private string CompanyName
        {
            get { return GetResourceString("CompanyNameShort"); }
        }

        private string DefaultInstallDirectory
        {
            get { return GetResourceString("DataCollectorServiceInstallDir"); }
        }

        private string GetResourceString(string name)
        {
            // The direct cast throws InvalidCastException when the item's value is not a string.
            return (string)Resource.GetResourceItem(name).ResourceValueAsObject;
        }

        public string CommonApplicationDataFolder
        {
            // Joins three parts: the CommonApplicationData folder, then the company short name,
            // then the install-directory resource. For example, C:\ProgramData with resources "A"
            // and "B" gives C:\ProgramData\A\B.
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyName), DefaultInstallDirectory); }
        }
    }
}
