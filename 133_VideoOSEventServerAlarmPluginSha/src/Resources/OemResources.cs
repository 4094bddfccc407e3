using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Runtime.CompilerServices;
using VideoOS.Utilities.OemResource;

namespace VideoOS.EventServer.AlarmPlugin.Shared.Resources
{
    /// <summary>
    /// Branding values read from resources.xml beside the running application; every property name
    /// doubles as the key of its item in that file.
    /// </summary>
    public static class OemResources
    {
        private const string ResourceFilename = "resources.xml";
        
        /// <summary>
        /// The file is loaded on first use only; if loading throws, Lazy caches the exception and
        /// every later access throws it again without retrying.
        /// </summary>
        private static Lazy<OemResourcePackage> _oemResourcePackage = new Lazy<OemResourcePackage>(() =>
        {
            var xml = new XmlDocument();
            xml.Load(ResourceFilePath);
            return new OemResourcePackage(xml);
        });

        /// <summary>
        /// Gets a stored string from the OEM resource file.
        /// </summary>
        public static string GetResourceString([CallerMemberName]string name = "")
        {
            // CallerMemberName supplies the calling property's name, so renaming a property
            // changes the key it looks up.
            OemResourceItemBase item = _oemResourcePackage.Value.GetResourceItem(name);
            if (item == null)
                return $"[{name}]";

            return item.ResourceValueAsObject as string;
        }

        public static System.Drawing.Image GetResourceImage([CallerMemberName]string name = "")
        {
            OemResourceItemBase item = _oemResourcePackage.Value.GetResourceItem(name);
            // Unlike strings, a missing image gives null, so callers must handle a banner being
            // absent.
            if (item == null)
                return null;

            return item.ResourceValueAsObject as System.Drawing.Image;
        }

        /// <summary>
        /// The folder path to where we store our data.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                // Example:
                // CommonApplicationData\<CompanyNameShort>\<EventServerApplicationNameShort>; a
                // missing key puts bracketed names such as "[CompanyNameShort]" into the path.
                return System.IO.Path.Combine(Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        CompanyNameShort),
                    EventServerApplicationNameShort);
            }
        }

        /// <summary>
        /// Gets the short company name (for use in directory / file names etc).
        /// </summary>
        public static string CompanyNameShort
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the short Event Server Application name
        /// (for use in directory / file names etc)
        /// </summary>
        public static string EventServerApplicationNameShort
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the short Smart Client product name
        /// (for use in directory / file names etc)
        /// </summary>
        public static string SmartClientProductNameShort
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the manufacturer.
        /// </summary>
        public static string Manufacturer
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the alarm plugin log folder.
        /// </summary>
        public static string AlarmPluginLogFolder
        {
            get { return GetResourceString(); }
        }
        
        /// <summary>
        /// Gets the product name without the company name.
        /// </summary>
        public static string ProductNameWithoutCompany
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the privacy guide url.
        /// </summary>
        public static string PrivacyGuideUrl
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the manager application name.
        /// </summary>
        public static string ManagerApplicationName
        {
            get { return GetResourceString(); }
        }

        #region Banners

        /// <summary>
        /// Cached after the first load; a null result is not cached, so a missing image is looked
        /// up again on every access. Access is not synchronized.
        /// </summary>
        private static System.Drawing.Image _bannerLeft = null;
        private static System.Drawing.Image _bannerMiddle = null;
        private static System.Drawing.Image _bannerRight = null;

        /// <summary>
        /// Gets the left banner image.
        /// </summary>
        public static System.Drawing.Image BannerLeft
        {
            get
            {
                if(_bannerLeft is null)
                {
                    _bannerLeft = GetResourceImage();
                }
                return _bannerLeft;
            }
        }

        /// <summary>
        /// Gets the middle banner image.
        /// </summary>
        public static System.Drawing.Image BannerMiddle
        {
            get
            {
                if(_bannerMiddle is null)
                {
                    _bannerMiddle = GetResourceImage();
                }
                return _bannerMiddle;
            }
        }

        /// <summary>
        /// Gets the right banner image.
        /// </summary>
        public static System.Drawing.Image BannerRight
        {
            get
            {
                if(_bannerRight is null)
                {
                    _bannerRight = GetResourceImage();
                }
                return _bannerRight;
            }
        }

        #endregion

        private static string ResourceFilePath
        {
            get
            {
                // System or Test path.
                string directory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                if (!File.Exists(Path.Combine(directory, ResourceFilename)))
                {
                    // Management path.
                    directory = AppDomain.CurrentDomain.BaseDirectory;
                    if (AppDomain.CurrentDomain.RelativeSearchPath != null &&
                        AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                    {
                        // A rooted search path is used as is; a relative one is resolved against
                        // the base directory into a full path.
                        if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                            //in remoting scenarios, this might come back as an absolute path
                            directory = AppDomain.CurrentDomain.RelativeSearchPath;
                        else
                            directory = (new DirectoryInfo(
                                Path.Combine(directory, AppDomain.CurrentDomain.RelativeSearchPath)).FullName);
                    }
                }

                // The fallback directory is not checked for the file, so a missing file only
                // surfaces when XmlDocument.Load throws.
                return Path.Combine(directory, ResourceFilename);
            }
        }
    }
}
