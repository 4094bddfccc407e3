/*
 * Exposes string values from a signed resources.xml package. The file path comes from the folder
 * locater, and the package is loaded and its signature checked on first use. Each value is then
 * read from the package once and cached in its field. Instance lazily creates a shared object with
 * the default locater, but every call to the public constructor also makes the new object the
 * shared one.
 */
using System;
using System.IO;
using System.Security;
using System.Xml;
using VideoOS.Utilities.OemResource;

namespace VideoOS.SCH.Base
{
    public class OemResources
    {
        private IApplicationFolderLocater _applicationFolderLocater;

        /// <summary>
        /// volatile plus the lock below give double-checked creation: the second null test inside
        /// the lock stops two threads from both constructing.
        /// </summary>
        private static volatile OemResources instance;
        private static object instanceSync = new Object();

        private string _resourceFileLocation;
        public OemResourcePackage _resourcePackage;
        public string _companyName;
        private string _serviceChannelInstallDir;
        private string _applicationName;

        public static OemResources Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (instanceSync)
                    {
                        if (instance == null)
                            instance = new OemResources(new ApplicationFolderLocater());
                    }
                }
                return instance;
            }
        }

        public OemResources(IApplicationFolderLocater locater)
        {
            _applicationFolderLocater = locater;
            // Instance returns whichever object was constructed last, including one built with a
            // custom locater.
            instance = this;
        }


        
        public string ResourceFileLocation
        {
            get
            {
                if (_resourceFileLocation == null)
                {
                    // The file name is passed so the locater can check where it exists.
                    _resourceFileLocation = Path.Combine(_applicationFolderLocater.GetApplicationFolder("resources.xml"),
                                                         "resources.xml");
                }
                return _resourceFileLocation;
            }
        }

        public OemResourcePackage ResourcePackage
        {
            get
            {
                if (_resourcePackage == null)
                {
                    // If loading throws, including the SecurityException for a bad signature, the
                    // field stays null and the next access tries again.
                    _resourcePackage = LoadAndValidateOemResourceFile(ResourceFileLocation);
                }
                return _resourcePackage;
            }
        }

        public string CompanyName
        {
            get
            {
                if (_companyName == null)
                {
                    // The item must be an OemResourceItemString, or the cast throws
                    // InvalidCastException.
                    _companyName = ((OemResourceItemString) ResourcePackage.GetResourceItem("CompanyName")).ResourceValue;
                }
                return _companyName;
            }
        }

        public string ServiceChannelInstallDir
        {
            get
            {
                if (_serviceChannelInstallDir == null)
                {
                    _serviceChannelInstallDir = ((OemResourceItemString)ResourcePackage.GetResourceItem("ServiceChannelInstallDir")).ResourceValue;
                }
                return _serviceChannelInstallDir;

            }
        }

        public string ApplicationName
        {
            get
            {
                if (_applicationName == null)
                {
                    _applicationName = ((OemResourceItemString) ResourcePackage.GetResourceItem("ServiceChannelShortName")).
                        ResourceValue;
                }
                return _applicationName;
            }
        }

        private OemResourcePackage LoadAndValidateOemResourceFile(string fileName)
        {
            XmlDocument xml = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs referenced by
            // the file.
            xml.XmlResolver = null;
            xml.Load(fileName);
            OemResourcePackage resourcePackage = new OemResourcePackage(xml);
            if (resourcePackage.ValidateSignature() == false)
            {
                throw new SecurityException("The oem resource file is signed with an invalid signature.");
            }

            return resourcePackage;
        }
    }
}
