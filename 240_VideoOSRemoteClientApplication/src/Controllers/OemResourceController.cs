/*
 * Loads the branding resource file that sits next to the executing assembly into an
 * OemResourcePackage, once, when the shared instance is first created. It then exposes that
 * package's entries as strings, images and flags. Each getter looks up a fixed resource key on
 * first use, converts the value where needed, and stores it in its own field under a single shared
 * lock, returning the stored value afterward. If loading fails, the constructor records the error
 * and leaves the package null; the getters that guard on it return String.Empty or null, and
 * IsOemSignatureValid returns false. Smart map device icons come from four lazily created
 * per-device-kind controllers that share the same package, and a nested adapter forwards the icon
 * and company name to code that expects IOemResourceController.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers.SmartMaps;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.Controllers;
using VideoOS.Utilities.OemResource;
using VideoOS.Utilities.Validation;
using IO = System.IO;
using Image = System.Drawing.Image;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public class OemResourceController
    {
        /// <summary>
        /// File name that ResourceFilePath combines with the executing assembly's directory; the
        /// constructor loads that path as an XML document.
        /// </summary>
        private static readonly string RESOURCE_FILENAME = "resources.xml";

        /// <summary>
        /// The single shared controller, created on the first Instance read and returned unchanged
        /// on every later read.
        /// </summary>
        private static OemResourceController _oemResourceController = null;
        /// <summary>
        /// One lock guards both creation of the shared instance and the first fill of every cached
        /// field. Slow conversions in different getters therefore wait on each other, not only on
        /// themselves.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Set only in the constructor's catch block; while it is true, IsOemSignatureValid returns
        /// false without asking the package.
        /// </summary>
        bool _resourceFileErrorOccured = false;        
        /// <summary>
        /// Stays null when the file cannot be read or parsed; most getters test it first and return
        /// String.Empty or null instead of reading from it.
        /// </summary>
        OemResourcePackage _oemResourcePackage = null;

        /// <summary>
        /// Nullable so that null means "not read yet"; the same convention holds for _versionBeta
        /// and _poweredByCalbeviaVisible below.
        /// </summary>
        bool? _isOem = null;
        string _companyNameString = null, _companyNameShort = null;
        string _manufacturer = null;
        string _videoTutorialsUrl = null;
        /// <summary>
        /// Kept next to _videoTutorialsUrl so that, once the item has been found, a null URL value
        /// does not trigger another lookup.
        /// </summary>
        OemResourceItemBase _videoTutorialsResource = null;
        string _productNameString = null, _productNameOfflineString = null;
        string _productVersionDisplayString = null;
        string _copyrightString = null;
        string _versionCheckOnServerFilePathString = null;
        string _relativeDataSubPath = null;
        string _exportLauncherFileName = null;
        string _matrixProductNameString = null;
        string _panelSectionHeader = null;
        int? _versionBeta = null;
        string _smartClientViewerLabelString = null;

        string _smartClientRegistryName = null;
        string _meltalioString = null;
        bool? _poweredByCalbeviaVisible = null;
        string _smartWallName = null;
        string _vendorPrimaryUrl = null;
        string _productNameWithoutCompany = null;
        string _smartClientHelpUrl = null;
        string _managemenClientProductName = null;

        /// <summary>
        /// Holds String.Empty, not null, when the resource is absent, so CompanyGisMapServiceUrl
        /// does not repeat the presence check on later calls.
        /// </summary>
        string _companyGisMapServiceUrl = null;

        /// <summary>
        /// WPF images are produced from the package's System.Drawing objects through
        /// BitmapConverter; the System.Drawing.Image fields below keep the objects as the package
        /// returned them.
        /// </summary>
        ImageSource _applicationIcon = null;
        ImageSource _frontpageBackgroundImage = null;
        ImageSource _frontpageProductNameImage = null;
        ImageSource _emptyViewItemWatermarkImageDark = null, _emptyViewItemWatermarkImageLight = null;
        ImageSource _poweredByImage = null;
        ImageSource _productImageAboutBox = null;
        Image _unknownViewItemWatermarkImageDark = null, _unknownViewItemWatermarkImageLight = null;
        Image _exportOverlayImage = null;
        Image _printCompanyLogoImageSmall = null;

        /// <summary>
        /// Each Lazy builds the smart map controller for one device kind when its Map...Icons
        /// property is first read. The default Lazy mode lets only one thread run the factory and
        /// gives every caller the same controller.
        /// </summary>
        private readonly Lazy<OemResourceSmartMapControllerBase> OemResourceSmartMapCamerasController;
        private readonly Lazy<OemResourceSmartMapControllerBase> OemResourceSmartMapInputsController;
        private readonly Lazy<OemResourceSmartMapControllerBase> OemResourceSmartMapOutputsController;
        private readonly Lazy<OemResourceSmartMapControllerBase> OemResourceSmartMapMicrophonesController;

        public OemResourceController()
        {
            // Any exception from reading the file, parsing the XML or building the package is
            // caught below: the error flag is set and the package stays null, so the constructor
            // itself does not throw for these.
            try
            {
                // Parsing the whole document first means a missing or malformed file throws here,
                // before any package exists.
                var xmlDoc = new System.Xml.XmlDocument();
                string xmlFilePath = ResourceFilePath;
                xmlDoc.Load(xmlFilePath);

                // The package built from the parsed document is the only source that the getters
                // and the smart map controllers read from.
                _oemResourcePackage = new OemResourcePackage(xmlDoc);

                // The factory lambdas read _oemResourcePackage when they run, not when they are
                // created, so each controller receives the package assigned just above.
                OemResourceSmartMapCamerasController = new Lazy<OemResourceSmartMapControllerBase>(() =>
                {
                    return new OemResourceSmartMapCamerasController(_oemResourcePackage);
                });

                OemResourceSmartMapInputsController = new Lazy<OemResourceSmartMapControllerBase>(() =>
                {
                    return new OemResourceSmartMapInputsController(_oemResourcePackage);
                });

                OemResourceSmartMapOutputsController = new Lazy<OemResourceSmartMapControllerBase>(() =>
                {
                    return new OemResourceSmartMapOutputsController(_oemResourcePackage);
                });

                OemResourceSmartMapMicrophonesController = new Lazy<OemResourceSmartMapControllerBase>(() =>
                {
                    return new OemResourceSmartMapMicrophonesController(_oemResourcePackage);
                });
            }
            catch (Exception)
            {
                // We do not log this exception since we are doing it in the assembly
                // VideoOS.Utilities.OemResource.OemResourcePackage.
                _resourceFileErrorOccured = true;
            }
        }

        /// <summary>
        /// Exposes only ApplicationIcon and CompanyNameString through IOemResourceController. It
        /// reads them from the wrapped controller on each call, so that controller's caching and
        /// empty-value fallbacks apply unchanged.
        /// </summary>
        internal class OemResourceControllerAdapter : IOemResourceController
        {
            private readonly OemResourceController _wrappedController;
            public OemResourceControllerAdapter(OemResourceController wrappedController)
            {
                wrappedController.NullCheck(nameof(wrappedController));
                _wrappedController = wrappedController;
            }
            public ImageSource ApplicationIcon => _wrappedController.ApplicationIcon;
            public string CompanyNameString => _wrappedController.CompanyNameString;
        }

        /// <summary>
        /// The first read constructs the controller, loading the file. Because the constructor
        /// catches its own load errors, a controller is returned even when the resource file is
        /// missing or invalid.
        /// </summary>
        public static OemResourceController Instance
        {
            get
            {
                // The unlocked check lets later reads skip the lock. The repeat check inside the
                // lock stops a thread that waited on the lock from building a second controller
                // after another thread has already built one.
                if (_oemResourceController == null)
                {
                    lock (_lock)
                    {
                        if (_oemResourceController == null)
                        {
                            _oemResourceController = new OemResourceController();
                        }
                    }
                }
                return _oemResourceController;
            }
        }

        /// <summary>
        /// True only when the IsOemed resource text parses as the Boolean true, for example "true"
        /// or "TRUE". Text such as "yes" or "1", and a null value, give false.
        /// </summary>
        public bool IsOem
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return false;
                }

                if (_isOem == null)
                {
                    lock (_lock)
                    {
                        if (_isOem == null)
                        {
                            // The cast means the resource must hold text. Boolean.TryParse accepts
                            // true and false in any letter case and ignores leading and trailing
                            // white space.
                            string s = (string)_oemResourcePackage.GetResourceItem("IsOemed").ResourceValueAsObject;
                            bool isOemed;
                            if (Boolean.TryParse(s, out isOemed))
                            {
                                _isOem = isOemed;
                            }
                            else
                            {
                                // Storing false for text that does not parse keeps later calls
                                // from reading and parsing the resource again.
                                _isOem = false;
                            }
                        }
                    }
                }
                return (bool)_isOem;
            }
        }

        /// <summary>
        /// The string getters from here on share one shape: String.Empty when no package is loaded,
        /// otherwise the named resource value read once and stored. A resource whose value is null
        /// leaves the field null, so it is looked up again on the next call.
        /// </summary>
        public string CompanyNameString
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_companyNameString == null)
                {
                    lock (_lock)
                    {
                        if (_companyNameString == null)
                        {
                            _companyNameString = (string)_oemResourcePackage.GetResourceItem("CompanyNameString").ResourceValueAsObject;
                        }
                    }
                }
                return _companyNameString;
            }
        }

        public string CompanyNameShort
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_companyNameShort == null)
                {
                    lock (_lock)
                    {
                        if (_companyNameShort == null)
                        {
                            _companyNameShort = (string)_oemResourcePackage.GetResourceItem("CompanyNameShort").ResourceValueAsObject;
                        }
                    }
                }
                return _companyNameShort;
            }
        }

        public string Manufacturer
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_manufacturer == null)
                {
                    lock (_lock)
                    {
                        if (_manufacturer == null)
                        {
                            _manufacturer = (string)_oemResourcePackage.GetResourceItem("Manufacturer").ResourceValueAsObject;
                        }
                    }
                }
                return _manufacturer;
            }
        }

        /// <summary>
        /// Reads the SmartClientProductVersionDisplayString resource and fills in its version
        /// placeholders once. The stored text keeps the Application.Version values seen at that
        /// first read.
        /// </summary>
        public string ProductVersionDisplayString
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return string.Empty;
                }

                if (_productVersionDisplayString == null)
                {
                    lock (_lock)
                    {
                        if (_productVersionDisplayString == null)
                        {

                            _productVersionDisplayString = (string)_oemResourcePackage.GetResourceItem("SmartClientProductVersionDisplayString").ResourceValueAsObject;
                            // Major is substituted before minor, each with invariant-culture
                            // digits. For example, the template "{version-major}.{version-minor}"
                            // with version 5.3 becomes "5.3"; text without placeholders passes
                            // through unchanged.
                            _productVersionDisplayString = _productVersionDisplayString.Replace("{version-major}", Application.Version.Major.ToString(CultureInfo.InvariantCulture));
                            _productVersionDisplayString = _productVersionDisplayString.Replace("{version-minor}", Application.Version.Minor.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
                return _productVersionDisplayString;
            }
        }

        public string ProductNameString
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_productNameString == null)
                {
                    lock (_lock)
                    {
                        if (_productNameString == null)
                        {
                            _productNameString = (string)_oemResourcePackage.GetResourceItem("ProductNameString").ResourceValueAsObject;
                        }
                    }
                }
                return _productNameString;
            }
        }

        /// <summary>
        /// Appends the version display text after a single space only when it is not blank. For
        /// example, "Client" with "2.1" gives "Client 2.1", while "Client" with "" or "  " gives
        /// "Client". With no package both parts are empty, so the result is String.Empty.
        /// </summary>
        public string ProductNameWithVersionDisplayString
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ProductVersionDisplayString))
                {
                    return String.Format(CultureInfo.CurrentCulture, "{0} {1}", ProductNameString, ProductVersionDisplayString);
                }
                return ProductNameString;
            }
        }

        /// <summary>
        /// When the offline text is blank, this returns the name with version alone; otherwise it
        /// joins the two with the separator in the format string. The second
        /// GetProductNameOfflineResource call returns the value stored by the first.
        /// </summary>
        public string ProductNameOfflineWithVersionDisplayString
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(GetProductNameOfflineResource()))
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} � {1}", ProductNameWithVersionDisplayString, GetProductNameOfflineResource());
                }
                return ProductNameWithVersionDisplayString;
            }
        }

        /// <summary>
        /// Unlike the property above, this one leaves out the version and does not test for blank
        /// text. For example, name "Client" with an empty offline resource yields "Client - ".
        /// </summary>
        public string ProductNameOfflineString
        {
            get
            {
                return String.Format(CultureInfo.CurrentCulture, "{0} - {1}", ProductNameString, GetProductNameOfflineResource());
            }
        }

        public string CopyrightString
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_copyrightString == null)
                {
                    lock (_lock)
                    {
                        if (_copyrightString == null)
                        {
                            _copyrightString = (string)_oemResourcePackage.GetResourceItem("CopyrightString").ResourceValueAsObject;
                        }
                    }
                }
                return _copyrightString;
            }
        }

        /// <summary>
        /// The property name drops the "String" suffix; the resource key read is
        /// VersionCheckOnServerFilePathString.
        /// </summary>
        public string VersionCheckOnServerFilePath
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_versionCheckOnServerFilePathString == null)
                {
                    lock (_lock)
                    {
                        if (_versionCheckOnServerFilePathString == null)
                        {
                            _versionCheckOnServerFilePathString = (string)_oemResourcePackage.GetResourceItem("VersionCheckOnServerFilePathString").ResourceValueAsObject;
                        }
                    }
                }
                return _versionCheckOnServerFilePathString;
            }
        }

        public string ExportLauncherFileName
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_exportLauncherFileName == null)
                {
                    lock (_lock)
                    {
                        if (_exportLauncherFileName == null)
                        {
                            _exportLauncherFileName = (string)_oemResourcePackage.GetResourceItem("ExportLauncherFileName").ResourceValueAsObject;
                        }
                    }
                }
                return _exportLauncherFileName;
            }
        }

        /// <summary>
        /// The resource key read is RelativeDataSubPathString, not the property name.
        /// </summary>
        public string RelativeDataSubPath
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_relativeDataSubPath == null)
                {
                    lock (_lock)
                    {
                        if (_relativeDataSubPath == null)
                        {
                            _relativeDataSubPath = (string)_oemResourcePackage.GetResourceItem("RelativeDataSubPathString").ResourceValueAsObject;
                        }
                    }
                }
                return _relativeDataSubPath;
            }
        }

        public string PanelSectionHeader
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_panelSectionHeader == null)
                {
                    lock (_lock)
                    {
                        if (_panelSectionHeader == null)
                        {
                            _panelSectionHeader = (string)_oemResourcePackage.GetResourceItem("PanelSectionHeader").ResourceValueAsObject;
                        }
                    }
                }
                return _panelSectionHeader;
            }
        }

        public string MatrixProductNameString
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_matrixProductNameString == null)
                {
                    lock (_lock)
                    {
                        if (_matrixProductNameString == null)
                        {
                            _matrixProductNameString = (string)_oemResourcePackage.GetResourceItem("MatrixProductNameString").ResourceValueAsObject;
                        }
                    }
                }
                return _matrixProductNameString;
            }
        }

        public string SmartClientViewerLabelString
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }

                if (_smartClientViewerLabelString == null)
                {
                    lock (_lock)
                    {
                        if (_smartClientViewerLabelString == null)
                        {
                            _smartClientViewerLabelString = (string)_oemResourcePackage.GetResourceItem("SmartClientViewerLabelString").ResourceValueAsObject;
                        }
                    }
                }
                return _smartClientViewerLabelString;
            }
        }

        /// <summary>
        /// The resource key read is COMMON_SMARTCLIENT_REG_APPNAME; the property name differs from
        /// it.
        /// </summary>
        public string SmartClientRegistryName
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }

                if (_smartClientRegistryName == null)
                {
                    lock (_lock)
                    {
                        if (_smartClientRegistryName == null)
                        {
                            _smartClientRegistryName = (string)_oemResourcePackage.GetResourceItem("COMMON_SMARTCLIENT_REG_APPNAME").ResourceValueAsObject;
                        }
                    }
                }
                return _smartClientRegistryName;
            }
        }

        /// <summary>
        /// Unlike the other string getters, this one handles a missing item. When GetResourceItem
        /// returns null, both fields stay null, null is returned, and the lookup runs again on the
        /// next call.
        /// </summary>
        public string VideoTutorialsUrl
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }

                // Both fields must be null to look up again, so an item that exists but holds a
                // null value is looked up only once.
                if (_videoTutorialsUrl == null && _videoTutorialsResource == null)
                {
                    lock (_lock)
                    {
                        if (_videoTutorialsUrl == null && _videoTutorialsResource == null)
                        {
                            _videoTutorialsResource = _oemResourcePackage.GetResourceItem("VideoTutorialsUrl");
                            if (_videoTutorialsResource != null)
                            {
                                _videoTutorialsUrl = (string)_videoTutorialsResource.ResourceValueAsObject;
                            }
                        }
                    }
                }
                return _videoTutorialsUrl;
            }
        }

        /// <summary>
        /// The resource key read is ExportDatabaseFormatName; the property and field names are used
        /// as they stand.
        /// </summary>
        public string MeltaLioString
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_meltalioString == null)
                {
                    lock (_lock)
                    {
                        if (_meltalioString == null)
                        {
                            _meltalioString = (string)_oemResourcePackage.GetResourceItem("ExportDatabaseFormatName").ResourceValueAsObject;
                        }
                    }
                }
                return _meltalioString;
            }
        }

        /// <summary>
        /// The resource key read is SmartWall, without the "Name" suffix of the property.
        /// </summary>
        public string SmartWallName
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_smartWallName == null)
                {
                    lock (_lock)
                    {
                        if (_smartWallName == null)
                        {
                            _smartWallName = (string)_oemResourcePackage.GetResourceItem("SmartWall").ResourceValueAsObject;
                        }
                    }
                }
                return _smartWallName;
            }
        }

        public string ProductNameWithoutCompany
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_productNameWithoutCompany == null)
                {
                    lock (_lock)
                    {
                        if (_productNameWithoutCompany == null)
                        {
                            _productNameWithoutCompany = (string)_oemResourcePackage.GetResourceItem("ProductNameWithoutCompany").ResourceValueAsObject;
                        }
                    }
                }
                return _productNameWithoutCompany;
            }
        }

        public string VendorPrimaryUrl
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }
                
                if (_vendorPrimaryUrl == null)
                {
                    lock (_lock)
                    {
                        if (_vendorPrimaryUrl == null)
                        {
                            _vendorPrimaryUrl = (string)_oemResourcePackage.GetResourceItem("VendorPrimaryUrl").ResourceValueAsObject;
                        }
                    }
                }
                return _vendorPrimaryUrl;
            }
        }

        public string ManagementClientProductName
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }

                if (_managemenClientProductName == null)
                {
                    lock (_lock)
                    {
                        if (_managemenClientProductName == null)
                        {
                            _managemenClientProductName = (string)_oemResourcePackage.GetResourceItem("ManagementClientProductName").ResourceValueAsObject;
                        }
                    }
                }
                return _managemenClientProductName;
            }
        }

        /// <summary>
        /// Casts the ApplicationIcon resource to System.Drawing.Icon and passes it with the
        /// argument 16 to BitmapConverter.ExtractFrameFromIcon; the resulting ImageSource is stored
        /// and returned on later calls. The nested adapter exposes this value.
        /// </summary>
        public ImageSource ApplicationIcon
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }

                if (_applicationIcon == null)
                {
                    lock (_lock)
                    {
                        if (_applicationIcon == null)
                        {
                            _applicationIcon = BitmapConverter.ExtractFrameFromIcon((System.Drawing.Icon)_oemResourcePackage.GetResourceItem("ApplicationIcon").ResourceValueAsObject, 16);
                        }
                    }
                }
                return _applicationIcon;
            }
        }

        /// <summary>
        /// The ImageSource getters convert the package's System.Drawing.Image once with
        /// BitmapConverter.ConvertImageToBitmapSource. Later calls return that same converted
        /// object instead of converting again.
        /// </summary>
        public ImageSource FrontpageBackgroundImage
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }

                if (_frontpageBackgroundImage == null)
                {
                    lock (_lock)
                    {
                        if (_frontpageBackgroundImage == null)
                        {
                            _frontpageBackgroundImage = BitmapConverter.ConvertImageToBitmapSource((Image)_oemResourcePackage.GetResourceItem("FrontpageBackgroundImage").ResourceValueAsObject);
                        }
                    }
                }
                return _frontpageBackgroundImage;
            }
        }

        public ImageSource FrontpageProductNameImage
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }

                if (_frontpageProductNameImage == null)
                {
                    lock (_lock)
                    {
                        if (_frontpageProductNameImage == null)
                        {
                            _frontpageProductNameImage = BitmapConverter.ConvertImageToBitmapSource((Image)_oemResourcePackage.GetResourceItem("FrontpageProductNameImage").ResourceValueAsObject);
                        }
                    }
                }
                return _frontpageProductNameImage;
            }
        }

        /// <summary>
        /// The dark and light watermark variants are separate resources with separate fields, so
        /// reading one does not fill the other.
        /// </summary>
        public ImageSource EmptyViewItemWatermarkImageDark
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }

                if (_emptyViewItemWatermarkImageDark == null)
                {
                    lock (_lock)
                    {
                        if (_emptyViewItemWatermarkImageDark == null)
                        {
                            _emptyViewItemWatermarkImageDark = BitmapConverter.ConvertImageToBitmapSource((Image)_oemResourcePackage.GetResourceItem("EmptyViewItemWatermarkImageDark").ResourceValueAsObject);
                        }
                    }
                }
                return _emptyViewItemWatermarkImageDark;
            }
        }

        public ImageSource EmptyViewItemWatermarkImageLight
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }

                if (_emptyViewItemWatermarkImageLight == null)
                {
                    lock (_lock)
                    {
                        if (_emptyViewItemWatermarkImageLight == null)
                        {
                            _emptyViewItemWatermarkImageLight = BitmapConverter.ConvertImageToBitmapSource((Image)_oemResourcePackage.GetResourceItem("EmptyViewItemWatermarkImageLight").ResourceValueAsObject);
                        }
                    }
                }
                return _emptyViewItemWatermarkImageLight;
            }
        }

        /// <summary>
        /// The System.Drawing.Image getters return the object that ResourceValueAsObject gave, cast
        /// but not converted. Every call hands out the same reference, so all callers share one
        /// instance.
        /// </summary>
        public System.Drawing.Image UnknownViewItemWatermarkImageDark
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }
                
                if (_unknownViewItemWatermarkImageDark == null)
                {
                    lock (_lock)
                    {
                        if (_unknownViewItemWatermarkImageDark == null)
                        {
                            _unknownViewItemWatermarkImageDark = (Image)_oemResourcePackage.GetResourceItem("UnknownViewItemWatermarkImageDark").ResourceValueAsObject;
                        }
                    }
                }
                return _unknownViewItemWatermarkImageDark;
            }
        }

        public System.Drawing.Image UnknownViewItemWatermarkImageLight
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }
                
                if (_unknownViewItemWatermarkImageLight == null)
                {
                    lock (_lock)
                    {
                        if (_unknownViewItemWatermarkImageLight == null)
                        {
                            _unknownViewItemWatermarkImageLight = (Image)_oemResourcePackage.GetResourceItem("UnknownViewItemWatermarkImageLight").ResourceValueAsObject;
                        }
                    }
                }
                return _unknownViewItemWatermarkImageLight;
            }
        }

        public System.Drawing.Image ExportOverlayImage
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }
                
                if (_exportOverlayImage == null)
                {
                    lock (_lock)
                    {
                        if (_exportOverlayImage == null)
                        {
                            _exportOverlayImage = (Image)_oemResourcePackage.GetResourceItem("ExportOverlayImage").ResourceValueAsObject;
                        }
                    }
                }
                return _exportOverlayImage;
            }
        }

        public System.Drawing.Image PrintCompanyLogoImageSmall
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }
                
                if (_printCompanyLogoImageSmall == null)
                {
                    lock (_lock)
                    {
                        if (_printCompanyLogoImageSmall == null)
                        {
                            _printCompanyLogoImageSmall = (Image)_oemResourcePackage.GetResourceItem("PrintCompanyLogoImageSmall").ResourceValueAsObject;
                        }
                    }
                }
                return _printCompanyLogoImageSmall;
            }
        }

        /// <summary>
        /// Unboxes the VersionBeta resource, so that resource must hold a boxed int; a value of any
        /// other type makes the cast throw InvalidCastException.
        /// </summary>
        public int VersionBeta
        {
            get
            {
                if (_versionBeta == null)
                {
                    lock (_lock)
                    {
                        if (_versionBeta == null)
                        {
                            _versionBeta = (int)_oemResourcePackage.GetResourceItem("VersionBeta").ResourceValueAsObject;
                        }
                    }
                }
                return (int)_versionBeta;
            }
        }

        /// <summary>
        /// The resource key read is PoweredByImg, a shorter form of the property name.
        /// </summary>
        public ImageSource PoweredByImage
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }
                
                if (_poweredByImage == null)
                {
                    lock (_lock)
                    {
                        if (_poweredByImage == null)
                        {
                            _poweredByImage = BitmapConverter.ConvertImageToBitmapSource((Image)_oemResourcePackage.GetResourceItem("PoweredByImg").ResourceValueAsObject);
                        }
                    }
                }
                return _poweredByImage;
            }
        }

        public ImageSource ProductImageAboutBox
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return null;
                }
                
                if (_productImageAboutBox == null)
                {
                    lock (_lock)
                    {
                        if (_productImageAboutBox == null)
                        {
                            _productImageAboutBox = BitmapConverter.ConvertImageToBitmapSource((Image)_oemResourcePackage.GetResourceItem("ProductImageAboutBox").ResourceValueAsObject);
                        }
                    }
                }
                return _productImageAboutBox;
            }
        }

        /// <summary>
        /// Reads the FrontpagePoweredByCalbeviaVisible resource as text. The field is assigned only
        /// when that text parses as a Boolean, using the same parsing rules as IsOem.
        /// </summary>
        public bool PoweredByCalbeviaVisible
        {
            get
            {
                if (_poweredByCalbeviaVisible == null)
                {
                    lock (_lock)
                    {
                        if (_poweredByCalbeviaVisible == null)
                        {
                            string s = (string)_oemResourcePackage.GetResourceItem("FrontpagePoweredByCalbeviaVisible").ResourceValueAsObject;
                            bool isVisible;
                            if (Boolean.TryParse(s, out isVisible))
                            {
                                _poweredByCalbeviaVisible = isVisible;
                            }
                        }
                    }
                }
                return (bool)_poweredByCalbeviaVisible;
            }
        }

        /// <summary>
        /// Comes from the application's localized strings, not from the resource package, so it
        /// does not depend on the resource file having loaded.
        /// </summary>
        public string CompanyGisMapServiceName
        {
            get
            {
                return Managers.Resources.Strings.OptionGisOpenStreetMapGeographicLayerTitle;
            }
        }

        /// <summary>
        /// Returns String.Empty when the resource is absent, and also when no package is loaded,
        /// because ContainsOemResource is false in both cases. The empty string is stored, so
        /// neither case is checked again.
        /// </summary>
        public string CompanyGisMapServiceUrl
        {
            get
            {
                if (_companyGisMapServiceUrl == null)
                {
                    lock (_lock)
                    {
                        if (_companyGisMapServiceUrl == null)
                        {
                            // Testing for the item first avoids reading ResourceValueAsObject from
                            // a null item when the resource file has no CompanyGisMapServiceUrl
                            // entry.
                            if (!ContainsOemResource("CompanyGisMapServiceUrl"))
                            {
                                _companyGisMapServiceUrl = string.Empty;
                            }
                            else
                            {
                                _companyGisMapServiceUrl = (string)_oemResourcePackage.GetResourceItem("CompanyGisMapServiceUrl").ResourceValueAsObject;
                            }
                        }
                    }
                }
                return _companyGisMapServiceUrl;
            }
        }

        /// <summary>
        /// The first read creates the cameras controller, then its lazily built DeviceIcons
        /// collection; later reads reuse both. The input, output and microphone icon properties
        /// follow the same two-level path through their own controllers.
        /// </summary>
        public IEnumerable<ImageSource> MapCameraIcons
        {
            get
            {
                return OemResourceSmartMapCamerasController.Value.DeviceIcons.Value;
            }
        }

        public IEnumerable<ImageSource> MapInputIcons
        {
            get
            {
                return OemResourceSmartMapInputsController.Value.DeviceIcons.Value;
            }
        }

        public IEnumerable<ImageSource> MapOutputIcons
        {
            get
            {
                return OemResourceSmartMapOutputsController.Value.DeviceIcons.Value;
            }
        }

        public IEnumerable<ImageSource> MapMicrophoneIcons
        {
            get
            {
                return OemResourceSmartMapMicrophonesController.Value.DeviceIcons.Value;
            }
        }

        /// <summary>
        /// Reads the SmartClientHelpUrl template once, fills in the application's major and minor
        /// version through ReplaceVersionPlaceholders, and stores the finished URL.
        /// </summary>
        public string SmartClientHelpUrl
        {
            get
            {
                if (_oemResourcePackage == null)
                {
                    return String.Empty;
                }

                if (_smartClientHelpUrl == null)
                {
                    lock (_lock)
                    {
                        if (_smartClientHelpUrl == null)
                        {
                            _smartClientHelpUrl = ReplaceVersionPlaceholders(
                                (string)_oemResourcePackage.GetResourceItem("SmartClientHelpUrl").ResourceValueAsObject,
                                Application.Version.Major,
                                Application.Version.Minor);
                        }
                    }
                }
                return _smartClientHelpUrl;
            }
        }

        /// <summary>
        /// Performs plain, case-sensitive text replacement. With major 4 and minor 1,
        /// "help/{version-major}.{version-minor}" becomes "help/4.1"; other braces, and
        /// placeholders in a different letter case, are left as they are.
        /// </summary>
        internal static string ReplaceVersionPlaceholders(string urlTemplate, int major, int minor)
        {
            return urlTemplate
                .Replace("{version-major}", major.ToString(CultureInfo.InvariantCulture))
                .Replace("{version-minor}", minor.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns false when the file failed to load or no package exists; otherwise the result is
        /// whatever the package's own ValidateSignature returns.
        /// </summary>
        public bool IsOemSignatureValid()
        {
            if (_resourceFileErrorOccured || _oemResourcePackage == null)
            {
                return false;
            }

            return _oemResourcePackage.ValidateSignature();
        }

        /// <summary>
        /// Depends on GetResourceItem returning null for an unknown name. With no package it
        /// returns false without a lookup; this is what lets CompanyGisMapServiceUrl avoid a null
        /// item.
        /// </summary>
        internal bool ContainsOemResource(string name)
        {
            return _oemResourcePackage != null && _oemResourcePackage.GetResourceItem(name) != null;
        }

        /// <summary>
        /// The assembly location is lowercased with the invariant culture before its directory is
        /// taken. For example, "C:\App\Client.dll" gives "c:\app\resources.xml".
        /// </summary>
        internal static string ResourceFilePath
        {
            get
            {
                string path = Assembly.GetExecutingAssembly().Location.ToLower(CultureInfo.InvariantCulture);
                
                return IO.Path.Combine(IO.Path.GetDirectoryName(path), RESOURCE_FILENAME);
            }
        }

        /// <summary>
        /// Builds resource names with a two-digit index: i = 3 reads "MapCameraIcon03", i = 12
        /// reads "MapCameraIcon12", and 100 or more prints all digits. Each image is converted to a
        /// BitmapSource, and zero requested icons gives an empty array.
        /// </summary>
        private System.Windows.Media.ImageSource[] GetMapCameraIcons(OemResourcePackage oemResourcePackage, int numOfIconsInResource)
        {
            var camerasIcons = new System.Windows.Media.ImageSource[numOfIconsInResource];
            for (var i = 0; i < numOfIconsInResource; i++)
            {
                var mapCameraIconResourceName = string.Format(CultureInfo.InvariantCulture, "MapCameraIcon{0:D2}", i);
                camerasIcons[i] = BitmapConverter.ConvertImageToBitmapSource((Image)oemResourcePackage.GetResourceItem(mapCameraIconResourceName).ResourceValueAsObject);
            }

            return camerasIcons;
        }

        /// <summary>
        /// Shared by the two offline product name properties. It reads ProductNameOfflineString
        /// once with the same null-package guard and storing rule as the public string getters.
        /// </summary>
        private string GetProductNameOfflineResource()
        {
            if (_oemResourcePackage == null)
            {
                return String.Empty;
            }
            if (_productNameOfflineString == null)
            {
                lock (_lock)
                {
                    if (_productNameOfflineString == null)
                    {
                        _productNameOfflineString = (string)_oemResourcePackage.GetResourceItem("ProductNameOfflineString").ResourceValueAsObject;
                    }
                }
            }
            return _productNameOfflineString;
        }
    }
}
