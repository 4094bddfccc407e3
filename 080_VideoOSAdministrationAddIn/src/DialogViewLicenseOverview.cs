/*
 * Shows per-site license counts for a site hierarchy in a dialog. The constructor stores the sites
 * XML, and Init turns it into one root tree node per site and selects the first node; selecting a
 * node fires sitesTree_AfterSelect, which calls SelectedNode. SelectedNode gets license XML from
 * the home server, from a connected child site, or falls back to N/A values, and fills the grid
 * through RetrieveCounts and AddLicenseInfoRow. Refresh downloads new sites XML, pushes it to the
 * management server, replaces SitesXml and calls Init again. Resizing the form sets the grid
 * height so it fits the header and the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.LicensingAddIn;
using VideoOS.Administration.Client;
using VideoOS.Common;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Common.Interfaces.ServerValidation;
using VideoOS.Management.VmoClient;
using IConnectionInfo = VideoOS.Common.Interfaces.IConnectionInfo;
using ServerType = VideoOS.Common.Integration.ServerType;
using CorporateServerType = VideoOS.Common.Integration.CorporateServerType;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Dialog for viewing license information
    /// </summary>
    public partial class DialogViewLicenseOverview : HelpForm
    {
        /// <summary>
        /// Supplies the image list, VMO client and server manager used when building the tree and
        /// reading the home site's license XML.
        /// </summary>
        private App _app;
        /// <summary>
        /// Passed unchanged to AccountInformationHelper each time Refresh downloads site
        /// information.
        /// </summary>
        private string _encryptedSlc;

        ///<summary>
        /// Initializes a new instance
        ///</summary>
        /// <param name="app"></param>
        /// <param name="sitesInformationXml"> XML of Sites Information</param>
        /// <param name="encryptedSlc"></param>
        public DialogViewLicenseOverview(App app, SitesLicenseXml sitesInformationXml, String encryptedSlc)
        {
            // Must run first, because the caption assignments below look up the grid columns that
            // the designer code creates.
            InitializeComponent();
            _app = app;
            _encryptedSlc = encryptedSlc;
            // Columns are looked up by the keys given to the designer's grid columns, so renaming
            // a column there breaks these lookups.
            this.LicenseInfoGrid.DisplayLayout.Bands[0].Columns["Type"].Header.Caption =  LicenseResources.LicenseInfoTableHeaderLicenseType;
            this.LicenseInfoGrid.DisplayLayout.Bands[0].Columns["Activated"].Header.Caption = LicenseResources.LicenseInfoTableHeaderActivatedLicenses;
            this.LicenseInfoGrid.DisplayLayout.Bands[0].Columns["Replaced"].Header.Caption = LicenseResources.LicenseInfoTableHeaderReplacedLicenses;
            this.LicenseInfoGrid.DisplayLayout.Bands[0].Columns["Temporary"].Header.Caption = LicenseResources.LicenseInfoTableHeaderTemporaryLicensesUsed;
            this.LicenseInfoGrid.DisplayLayout.Bands[0].Columns["Expired"].Header.Caption = LicenseResources.LicenseInfoTableHeaderExpiredLicenses;
            this.LicenseInfoGrid.DisplayLayout.Bands[0].Columns["Missing"].Header.Caption = LicenseResources.LicenseInfoTableHeaderMissingLicenses;

            // Only stores the XML; the caller must still call Init to build the tree and fill the
            // grid.
            this.SitesXml = sitesInformationXml;
        }

        /// <summary>
        /// Xml-version of site license information.
        /// </summary>
        public SitesLicenseXml SitesXml { get; private set; }

        /// <summary>
        /// Indicates whether the dialog has refreshed its license information.
        /// </summary>
        public bool RequireRefresh { get; private set; }

        /// <summary>
        /// Initialize dialog.
        /// </summary>
        /// <returns>True if initialisation completed successfully.</returns>
        internal bool Init()
        {
            // Called before any node is added, so AddSite can take its icon from
            // sitesTree.GetBitmap(0).
            sitesTree.Init(_app.ImageList);
            sitesTree.Nodes.Clear();
            if (SitesXml.HasData)
            {
                // clear all nodes
                sitesTree.Nodes.Clear();
                // build sites tree
                foreach (SiteLicense site in SitesXml.Sites.OrderBy(s => s.Name, StringComparer.CurrentCulture))
                {
                    AddSite(site);
                }
            }

            // select the selected node
            if (sitesTree.Nodes.Count != 0)
            {
                // Selecting the node raises AfterSelect, which fills the grid for the first site
                // through SelectedNode.
                sitesTree.Nodes[0].Selected = true;
            }
            else
            {
                // No sites gives an empty tree and a false result, and the grid is left unfilled.
                return false;
            }
            return true;
        }


        /// <summary>
        /// The index is looked up in the root Nodes collection, which matches because AddSite only
        /// adds root nodes.
        /// </summary>
        private void SelectedNode(int index)
        {
            UltraTreeNode node = sitesTree.Nodes[index];
            if (node != null)
            {
                // clear info grid
                LicenseInfoDataSourceGrid.Rows.Clear();

                // The Tag is the SiteLicense that AddSite stored; nodes with any other Tag leave
                // the grid empty.
                var siteStateUpToDate = node.Tag as SiteLicense;
                if (siteStateUpToDate != null)
                {
                    bool hardwareLicensing = false;

                    // counts per license type (HardwareLicensing, CameraLicense)
                    int[] hardwareLicensesCount = null;
                    int[] cameraFeedLicensesCount = null;
                    int[] icpCameraFeedLicensesCount = null;
                    bool retrievedData = false;
                    bool siteFound = false;

                    // A master site is taken to mean that the home license XML also covers sites
                    // that are not found among the child sites.
                    bool isFederatedOverviewAvailable = _app.VmoClient.ManagementServer.MasterSite != null;

                    // The home server's license XML is always read, because the first and third
                    // branches below and the fallback hardware check use it.
                    string licenseInfoXml = _app.ServerManager.GetLicenseInformation();
                    LicenseInformation licenseInformation = CreateLicenseInformation(licenseInfoXml);
                    // The id comparison ignores case, so a differently cased id string still
                    // matches the home server's Guid.
                    if (string.Equals(_app.VmoClient.ManagementServer.Id.ToString(), siteStateUpToDate.Id,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        RetrieveCounts(licenseInfoXml, out hardwareLicensing, out hardwareLicensesCount,
                            out cameraFeedLicensesCount, out icpCameraFeedLicensesCount);
                        retrievedData = true;
                    }
                    else
                    {
                        ChildSite site;
                        // The site id must parse as a Guid, otherwise the Guid constructor throws
                        // here.
                        siteFound = FindChildSite(new Guid(siteStateUpToDate.Id),
                            StaticApp.App.VmoClient.ManagementServer.ChildSites, out site);

                        if (siteFound)
                        {
                            // Opens a connection to the child site; a failed connection leaves
                            // retrievedData false and the out arrays zeroed.
                            retrievedData = GetLicenseInfoFromSite(site, out hardwareLicensing, out hardwareLicensesCount, out cameraFeedLicensesCount, out icpCameraFeedLicensesCount);
                        }
                        // A site that is not in the child hierarchy still gets counts from the
                        // home license XML when a master site exists.
                        if (!siteFound && isFederatedOverviewAvailable)
                        {
                            RetrieveCounts(licenseInfoXml, out hardwareLicensing, out hardwareLicensesCount,
                                out cameraFeedLicensesCount, out icpCameraFeedLicensesCount);
                            retrievedData = true;
                        }
                        if (!isFederatedOverviewAvailable)
                        {

                            // With no master site and no remote data, only the hardware-licensing
                            // flag is taken from the home license, so the row label can still be
                            // chosen.
                            if (!(siteFound && retrievedData))
                            {
                                hardwareLicensing = licenseInformation.Features.Any(f => string.Equals(f.Name, "HardwareLicensing", StringComparison.Ordinal));
                            }
                        }
                    }

                    bool isICP = StaticApp.App.FeatureManager.IsFeatureLicensed("InterconnectedProducts");
                    string feedType =
                        string.Format(CultureInfo.CurrentCulture, LicenseResources.Feature_FeedType_Camera,
                            OemResources.Instance.Server.ICPApplicationName);
                    // The note is shown whenever no counts were obtained, including when a found
                    // site could not be reached.
                    LabelNote.Visible = !retrievedData;

                    if (retrievedData)
                    {
                        string xOutOfY = string.Empty;
                        // Index 4 holds the total replacement limit; int.MaxValue means no limit,
                        // so only the replaced count (index 3) is shown. For example, 3 replaced
                        // with a limit of 10 is formatted through XOutOfYPattern with 3 and 10.
                        if (hardwareLicensesCount[4] == int.MaxValue)
                        {
                            xOutOfY = hardwareLicensesCount[3].ToString(CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            xOutOfY = string.Format(CultureInfo.CurrentCulture, LicenseResources.XOutOfYPattern,
                                hardwareLicensesCount[3], hardwareLicensesCount[4]);
                        }

                        // Both branches write the same counts; the flag only chooses between the
                        // hardware caption and the device caption.
                        if (hardwareLicensing)
                        {
                            // Count arrays use index 0 for temporary, 1 for expired and 2 for
                            // missing, matching the last three grid columns.
                            AddLicenseInfoRow(LicenseResources.LicenseType_Hardware, siteStateUpToDate.HardwareCount, xOutOfY,
                                hardwareLicensesCount[0].ToString(CultureInfo.CurrentCulture),
                                hardwareLicensesCount[1].ToString(CultureInfo.CurrentCulture),
                                hardwareLicensesCount[2].ToString(CultureInfo.CurrentCulture));
                        }
                        else
                        {
                            AddLicenseInfoRow(LicenseResources.DeviceLicenses, siteStateUpToDate.HardwareCount, xOutOfY,
                                hardwareLicensesCount[0].ToString(CultureInfo.CurrentCulture),
                                hardwareLicensesCount[1].ToString(CultureInfo.CurrentCulture),
                                hardwareLicensesCount[2].ToString(CultureInfo.CurrentCulture));
                        }

                        // The ICP row appears only when the InterconnectedProducts feature is
                        // licensed on this installation.
                        if (isICP)
                        {
                            AddLicenseInfoRow(feedType, siteStateUpToDate.ICPCameraCount,
                                LicenseResources.NotApplicable,
                                icpCameraFeedLicensesCount[0].ToString(CultureInfo.CurrentCulture),
                                icpCameraFeedLicensesCount[1].ToString(CultureInfo.CurrentCulture),
                                icpCameraFeedLicensesCount[2].ToString(CultureInfo.CurrentCulture));
                        }
                    }
                    else
                    {
                        // Display LabelNote if license information was not yet retrieved
                        if (!siteFound)
                        {
                            // When the site was found but could not be reached, the note keeps the
                            // text it already had.
                            LabelNote.Text = LicenseResources.LicenseInfoSiteNotInHierarchy;
                        }
                        if (hardwareLicensing)
                        {
                            AddLicenseInfoRow(LicenseResources.LicenseType_Hardware, siteStateUpToDate.HardwareCount,
                                LicenseResources.NotApplicable, LicenseResources.NotApplicable,
                                LicenseResources.NotApplicable, LicenseResources.NotApplicable);
                        }
                        else
                        {
                            // In this fallback the device row shows the site's CameraCount in the
                            // activated column.
                            AddLicenseInfoRow(LicenseResources.DeviceLicenses, siteStateUpToDate.CameraCount,
                                LicenseResources.NotApplicable, LicenseResources.NotApplicable,
                                LicenseResources.NotApplicable, LicenseResources.NotApplicable);
                        }
                        if (isICP)
                        {
                            AddLicenseInfoRow(feedType, siteStateUpToDate.ICPCameraCount,
                                LicenseResources.NotApplicable, LicenseResources.NotApplicable,
                                LicenseResources.NotApplicable, LicenseResources.NotApplicable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks every direct child before descending into each child's own children in turn, so a
        /// match at a shallower level is found before any deeper one. Null entries are skipped, and
        /// on failure childSite is set to null.
        /// </summary>
        private static bool FindChildSite(Guid siteId, ChildSiteCollection childSiteCollection, out ChildSite childSite)
        {
            // Breadth First Search
            // First search child sites of current site
            foreach (ChildSite site in childSiteCollection)
            {
                if ((site != null) && (site.Id == siteId))
                {
                    childSite = site;
                    return true;
                }
            }
            // Search through child site hierarchies
            foreach (ChildSite site in childSiteCollection)
            {
                if ((site != null) && (site.ChildSites.Count != 0))
                {
                    // The recursive call sets childSite, so a true result can be returned
                    // directly.
                    if (FindChildSite(siteId, site.ChildSites, out childSite))
                    {
                        return true;
                    }
                }
            }
            // Site not found
            childSite = null;
            return false;
        }

        /// <summary>
        /// The out arrays are allocated before anything can throw, so callers always get
        /// zero-filled arrays of length 5, 3 and 3, even on failure.
        /// </summary>
        private bool GetLicenseInfoFromSite(ChildSite site, out bool hardwareLicensing, out int[] hardwareCount,
            out int[] cameraCount, out int[] icpCount)
        {
            hardwareLicensing = false;
            hardwareCount = new int[5];
            cameraCount = new int[3];
            icpCount = new int[3];
            IVmoClient vmoClient = null;
            try
            {
                using (new WaitCursor())
                {
                    var siteConnector =
                        ServiceContainer.Instance.GetRequiredService<ISiteConnectorFactory>()
                            .Create();
                    // AllowInsecureConnections defaults to false when the user option is unset;
                    // the process's default credentials are used to reach the site.
                    var siteConnectionResult =
                        siteConnector.GetSiteConnection(
                            new SiteConnectionInfo(site,
                                ServiceContainer.Instance.GetRequiredService<ILocalUserOptions>()
                                    .AllowInsecureConnections ?? false, CredentialCache.DefaultCredentials));

                    if (siteConnectionResult.IsSuccess)
                    {
                        vmoClient = siteConnectionResult.VmoClient;
                        var serverManager = new ServerManager(site.Id);
                        // The home site's credentials are reused for the child site; for
                        // authentication types other than Basic this yields null.
                        var credentials = CombineDomainAndUserNameInUserName(
                            StaticApp.App.HomeSiteConnectionInfo.AuthenticationType,
                            StaticApp.App.HomeSiteConnectionInfo.Credentials);
                        var serverTypeName = OemResources.Instance.Manager.LoginServerTypeName;
                        ServerType[] serverTypes = new ServerType[]{new CorporateServerType(serverTypeName)};
                        var uriHandler = ServiceContainer.Instance.GetRequiredService<IUriHandler>();
                        var connectionInfo = GetConnectionInfo(siteConnectionResult.ServerAddress,
                            credentials, serverTypes, StaticApp.App.HomeSiteConnectionInfo, uriHandler);
                        // With a token cache present the cached token is used to connect;
                        // otherwise the legacy connect path is taken.
                        if (vmoClient.ServerConnection.TokenCache != null)
                        {
                            serverManager.Connect(connectionInfo, vmoClient.ServerConnection.TokenCache);
                        }
                        else
                        {
                            serverManager.ConnectLegacy(connectionInfo);
                        }
                        serverManager.Start(this);
                        // The remote site's license XML is parsed by RetrieveCounts exactly like
                        // the home site's.
                        var licenseInfoXml = serverManager.GetLicenseInformation();
                        RetrieveCounts(licenseInfoXml, out hardwareLicensing, out hardwareCount, out cameraCount,
                            out icpCount);
                        serverManager.Disconnect();
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing
            }
            finally
            {
                // The VMO client obtained from the site connection is disposed whether the call
                // succeeded or threw.
                if (vmoClient != null)
                {
                    vmoClient.Dispose();
                }
            }
            return false;
        }
        /// <summary>
        /// The home site's authentication type decides the type used: Windows uses the process's
        /// default credentials, Basic uses the given credential, and OAuth uses none. Any other
        /// type returns null. Only the first entry of serverTypes is used, so the array must not be
        /// empty.
        /// </summary>
        private static IConnectionInfo GetConnectionInfo(Uri serverUrl, NetworkCredential credential, ServerType[] serverTypes, IConnectionInfo homeSiteConnectionInfo, IUriHandler uriHandler)
        {
            ConnectionInfo siteConnectionInfo = null;
            var serverConnection = ServiceContainer.Instance.GetRequiredService<IServerConnectionInfo>();
            if (homeSiteConnectionInfo.AuthenticationType == ConnectionAuthenticationType.Windows)
            {
                siteConnectionInfo = new ConnectionInfo(serverTypes[0].ServerTypeId, serverUrl, ConnectionAuthenticationType.Windows, CredentialCache.DefaultCredentials, serverConnection, uriHandler);
            }
            else if (homeSiteConnectionInfo.AuthenticationType == ConnectionAuthenticationType.Basic)
            {
                siteConnectionInfo = new ConnectionInfo(serverTypes[0].ServerTypeId, serverUrl, ConnectionAuthenticationType.Basic, credential, serverConnection, uriHandler);
            }
            else if (homeSiteConnectionInfo.AuthenticationType == ConnectionAuthenticationType.OAuth)
            {
                siteConnectionInfo = new ConnectionInfo(serverTypes[0].ServerTypeId, serverUrl, ConnectionAuthenticationType.OAuth, null, serverConnection, uriHandler);
            }
            return siteConnectionInfo;
        }

        /// <summary>
        /// Only Basic authentication produces a credential, and credentials must then be a
        /// NetworkCredential, or the property access below throws. A user name with no backslash
        /// gets the domain prepended: UserName "operator" with Domain "SITE" becomes
        /// "SITE\operator". "SITE\operator" already splits into 2 parts and is kept as it is.
        /// </summary>
        private static System.Net.NetworkCredential CombineDomainAndUserNameInUserName(ConnectionAuthenticationType authenticationType, System.Net.ICredentials credentials)
        {
            if (authenticationType == ConnectionAuthenticationType.Basic)
            {
                NetworkCredential homeSiteNetworkCredentials = credentials as NetworkCredential;
                string userName = homeSiteNetworkCredentials.UserName;
                int length = homeSiteNetworkCredentials.UserName.Split('\\').Length;
                if (length == 1 && !string.IsNullOrEmpty(homeSiteNetworkCredentials.Domain))
                {
                    userName = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", homeSiteNetworkCredentials.Domain, homeSiteNetworkCredentials.UserName);
                }
                return new System.Net.NetworkCredential(userName, homeSiteNetworkCredentials.Password);
            }
            return null;
        }

        /// <summary>
        /// Hardware counts fill indices 0 to 4 as temporary, expired, missing, replaced and total
        /// replacement limit; feed counts fill 0 to 2 as temporary, expired and missing. The arrays
        /// start at zero, so any section that is skipped stays zero.
        /// </summary>
        private static void RetrieveCounts(string licenseInfoXml, out bool hardwareLicensing,
            out int[] hardwareLicensesCount,
            out int[] cameraFeedLicensesCount, out int[] icpCameraFeedLicensesCount)
        {
            hardwareLicensing = false;
            hardwareLicensesCount = new int[5];
            cameraFeedLicensesCount = new int[3];
            icpCameraFeedLicensesCount = new int[3];
            LicenseInformation licenseInfo = CreateLicenseInformation(licenseInfoXml);
            // The feature name is compared exactly, including case.
            hardwareLicensing = licenseInfo.Features.Any(f => string.Equals(f.Name, "HardwareLicensing", StringComparison.Ordinal));
            // if hardware licensing is available, parse the information
            if (licenseInfo.HardwareLicenses.Available != int.MaxValue)
            {
                hardwareLicensesCount[0] += licenseInfo.HardwareLicenses.Temporary;
                hardwareLicensesCount[1] += licenseInfo.HardwareLicenses.Expired;
                hardwareLicensesCount[2] += licenseInfo.HardwareLicenses.Missing;
                hardwareLicensesCount[3] += licenseInfo.HardwareLicenses.Replaced;
                hardwareLicensesCount[4] += licenseInfo.HardwareLicenses.TotalReplacementLimit;
            }
            // Check if FeedLicenseInformation is available
            if (licenseInfo.FeedLicenses == null)
            {
                return;
            }
            foreach (FeedLicenseInformation feedLicenses in licenseInfo.FeedLicenses)
            {
                // The first entry with unlimited availability and no expired or missing licenses
                // ends the camera sum, and later entries are not counted. For example, entries
                // with Temporary 2 and then 1, followed by such an entry, give index 0 a value of
                // 3.
                if ((feedLicenses.Available == int.MaxValue) && (feedLicenses.Expired == 0) &&
                    (feedLicenses.Missing == 0))
                {
                    break;
                }

                cameraFeedLicensesCount[0] += feedLicenses.Temporary;
                cameraFeedLicensesCount[1] += feedLicenses.Expired;
                cameraFeedLicensesCount[2] += feedLicenses.Missing;
            }

            foreach (FeedLicenseInformation feedLicenses in licenseInfo.ICPFeedLicenses)
            {
                // Here the same condition returns from the method, which ends the ICP sum.
                if ((feedLicenses.Available == int.MaxValue) && (feedLicenses.Expired == 0) &&
                    (feedLicenses.Missing == 0))
                {
                    return;
                }

                icpCameraFeedLicensesCount[0] += feedLicenses.Temporary;
                icpCameraFeedLicensesCount[1] += feedLicenses.Expired;
                icpCameraFeedLicensesCount[2] += feedLicenses.Missing;
            }
        }

        /// <summary>
        /// The map gives the SmartWall license keys the OEM video wall name and the SLC header
        /// label as display names when the XML is parsed.
        /// </summary>
        private static LicenseInformation CreateLicenseInformation(string licenseInfoXml)
        {
            var dictLicenseNameToApplicationName = new Dictionary<string, string>();
            dictLicenseNameToApplicationName.Add(LicenseDisplayNameKeys.ApplicationNameKey("SmartWall"), OemResources.Instance.VideoWall.ApplicationName);
            dictLicenseNameToApplicationName.Add(LicenseDisplayNameKeys.SLCKey("SmartWall"), LicenseResources.SLCHeaderLabel);
            return LicenseInformation.FromXml(licenseInfoXml, dictLicenseNameToApplicationName);
        }

        /// <summary>
        /// Values must follow the data source's column order: Type, Activated, Replaced, Temporary,
        /// Expired, Missing. Activated is a number and the rest are text.
        /// </summary>
        private void AddLicenseInfoRow(string caption, int activated, string replaced, string temporary,
            string expired, string missing)
        {
            LicenseInfoDataSourceGrid.Rows.Add(
                new object[] { caption, activated, replaced, temporary, expired, missing });
        }

        private void AddSite(SiteLicense site)
        {
            // The key is the site id and the Tag is the SiteLicense itself, which SelectedNode
            // reads back.
            var node = new UltraTreeNode(site.Name);
            try
            {
                node.LeftImages.Add(sitesTree.GetBitmap(0));
                node.Key = site.Id;
                node.Text = site.Name;
                node.Tag = site;
                sitesTree.Nodes.Add(node);
            }
            catch (Exception)
            {
                // If any step throws, the node is not in the tree, so it is disposed here before
                // the exception is passed on.
                node.Dispose();
                throw;
            }
        }

        private void sitesTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count != 0)
            {
                // Only the first newly selected node is shown.
                SelectedNode(e.NewSelections[0].Index);
            }
        }

        private void ultraButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void ultraButtonRefresh_Click_1(object sender, EventArgs e)
        {
            // The refresh is given 30 seconds; its result is not used here, because Refresh
            // rebuilds the tree itself on success.
            Refresh(TimeSpan.FromSeconds(30));
        }

        private bool Refresh(TimeSpan timeout)
        {
            String result;
            using (new WaitCursor())
            {
                try
                {
                    Uri managerOwnerInformationUrl;
                    // The owner-information URL must be absolute and use http or https; otherwise
                    // the exception thrown here is caught below and the refresh does nothing.
                    if (
                        !(Uri.TryCreate(AccountInformationHelper.GetOwnerInformationServiceUrl(), UriKind.Absolute,
                            out managerOwnerInformationUrl) &&
                          (managerOwnerInformationUrl.Scheme == Uri.UriSchemeHttp ||
                           managerOwnerInformationUrl.Scheme == Uri.UriSchemeHttps)))
                    {
                        throw new InvalidOemResourceException(string.Format(CultureInfo.CurrentCulture,
                            OnlineActivationResources.InvalidOemResourceException,
                            "ManagerOwnerInformationUrl"));
                    }
                    using (var accountInformationHelper =
                        new AccountInformationHelper(_encryptedSlc, timeout, managerOwnerInformationUrl))
                    {
                        accountInformationHelper.GetSiteInformation(out result);
                        using (var stringReader = new StringReader(result))
                        {
                            var doc = new System.Xml.XPath.XPathDocument(stringReader);
                            System.Xml.XPath.XPathNavigator navigator =
                                doc.CreateNavigator().SelectSingleNode("SitesInformation/Sites");
                            // When a SitesInformation/Sites element exists, only that element's
                            // XML is kept; otherwise the whole response is used.
                            if (navigator != null)
                            {
                                result = navigator.OuterXml;
                            }
                        }
                    }
                }
                catch (System.Net.WebException)
                {
                    //Connection cannot be established, do nothing.
                    result = null;
                }
                catch (InvalidOemResourceException)
                {
                    // Connection failures and a bad URL both leave result null, so nothing is
                    // updated. Other exceptions propagate to the caller.
                    result = null;
                }
            }
            // Null or empty data leaves the dialog, the management server and RequireRefresh
            // unchanged.
            if (!String.IsNullOrEmpty(result))
            {
                // Update license and sites information xml

                _app.VmoClient.ManagementServer.UpdateLicense(new byte[0], null, result);
                SitesXml = SitesLicenseXml.FromXml(result);
                // Set before Init, so the flag is true even when the new XML yields no sites and
                // Init returns false.
                RequireRefresh = true;
                return Init();
            }           
            return false;
        }

        private void DialogViewLicenseOverview_SizeChanged(object sender, EventArgs e)
        {
            RecalculateGridSize();
        }

        /// <summary>
        /// The height is the tallest column header plus the sum of the row heights plus one pixel.
        /// For example, a 40-pixel header and two 20-pixel rows give 81. The band holds the
        /// designer's six columns, so Max always has values to compare.
        /// </summary>
        private void RecalculateGridSize()
        {
            Infragistics.Win.UltraWinGrid.UltraGridBand band = this.LicenseInfoGrid.DisplayLayout.Bands[0];

            this.LicenseInfoGrid.Height =
                    band.Columns.Cast<Infragistics.Win.UltraWinGrid.UltraGridColumn>().Max(col => col.Header.SizeResolved.Height)
                    + this.LicenseInfoGrid.DisplayLayout.Rows.Sum(row => row.Height) + 1;
        }
    }
}
