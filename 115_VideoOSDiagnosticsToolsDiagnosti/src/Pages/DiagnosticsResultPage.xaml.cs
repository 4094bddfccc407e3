/*
 * Shows collected system diagnostics for one or more sites and lets the user save them or open a
 * saved configuration file. When constructed with analyze set, Page_Loaded starts a
 * BackgroundWorker that runs SystemConfigurationThreading. Each site result comes back through
 * OnSiteInformationAvailable and is marshalled to the UI thread. The first result reveals the
 * buttons, selects that site and displays it; later ones only mark their site as available.
 * Without analyze, the page displays what is already in GlobalSystemData. DisplayInformation fills
 * every tab from one SystemConfiguration, and two flags carry tab state between its steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VideoOS.Diagnostics.Tools.Core;
using VideoOS.Diagnostics.Tools.Core.Collections;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.IO;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MEF_Helpers;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.Tests;
using VideoOS.Diagnostics.Tools.Core.Threading;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.Controls;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.OEM;
using Color = System.Windows.Media.Color;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using OperatingSystem = VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections.OperatingSystem;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool.Pages
{
    /// <summary>
    ///     Interaction logic for DiagnosticsResultPage.xaml
    /// </summary>
    public partial class DiagnosticsResultPage
    {
        private bool _isSecurityTabEnabled;
        private bool _isProductsTabEnabled;

        /// <summary>
        /// Created in InitializeBackgroundWorker; it runs _sitesInfoThread.Run off the UI thread so
        /// the page stays responsive while sites are gathered.
        /// </summary>
        private BackgroundWorker _backgroundworker;
        /// <summary>
        /// Raises OnSiteInformationAvailable once per site. Run is called from DoWork, so the
        /// handler may run off the UI thread, which is why it goes through the Dispatcher.
        /// </summary>
        private SystemConfigurationThreading _sitesInfoThread;
        /// <summary>
        /// Set when the first analysis result arrives and cleared by PerformSave. PerformSave
        /// writes nothing while it is false.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Fixed by the constructor and read once in Page_Loaded to choose between running an
        /// analysis and showing the data already in GlobalSystemData.
        /// </summary>
        private bool Analyze { get; set; }

        /// <summary>
        /// Exposes the same flag that PerformSave checks, so code outside the page can tell whether
        /// results are still unsaved.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Lets only the first site result switch the page from the analyzing overlay to the result
        /// view. It is cleared after the dispatcher call returns.
        /// </summary>
        private bool _isFirstResult = true;

        /// <summary>
        /// Sets the window title, then builds the selected-site list and binds it to the site list
        /// box. The tests grid binds to the TestManager singleton, and DisplayTests later fills
        /// that singleton rather than the grid directly.
        /// </summary>
        public DiagnosticsResultPage(bool analyze)
        {
            InitializeComponent();
            Analyze = analyze;

            NotificationService.Instance.NewMessage("Diagnostic Report", "", MessageType.WindowTitleChanged, null);
            MFASitesManager.Instance.CreateSelectedItemsList();
            lBoxSites.ItemsSource = MFASitesManager.Instance.SitesToAnalize;
            testsDataGrid.DataContext = TestManager.Instance;
        }

        /// <summary>
        /// Each call creates a new worker and a new SystemConfigurationThreading. Both handlers are
        /// attached before RunWorkerAsync, so no site event or completion is raised before
        /// something is listening.
        /// </summary>
        private void InitializeBackgroundWorker()
        {
            _backgroundworker = new BackgroundWorker();
            _sitesInfoThread = new SystemConfigurationThreading();

            _sitesInfoThread.OnSiteInformationAvailable +=
                _sitesInfoThread_OnSiteInformationAvailable;
            _backgroundworker.DoWork += backgroundworker_DoWork;
            _backgroundworker.RunWorkerCompleted += backgroundworker_Completed;

            _backgroundworker.RunWorkerAsync();
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the gathering thread waits until the UI has been
        /// updated for this site before it continues.
        /// </summary>
        private void _sitesInfoThread_OnSiteInformationAvailable(object sender,
            SystemConfigurationThreading.SiteInformationAvailableEventArgs e)
        {
            var currentSiteName = e.SiteName;
            if (_isFirstResult)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    saveButton.Visibility = Visibility.Visible;
                    openButton.Visibility = Visibility.Visible;
                    analyzingOverlay.Visibility = Visibility.Hidden;

                    // Setting SelectedItem raises lBoxSites_SelectionChanged. When the site is
                    // found, that handler also calls FindAndDisplaySystemConfiguration for the
                    // same name.
                    lBoxSites.SelectedItem = MFASitesManager.Instance.GetSelectedSite(currentSiteName);
                    FindAndDisplaySystemConfiguration(currentSiteName);
                    // Marks this site as available in the list so the user can select it. Later
                    // results do only this step.
                    MFASitesManager.Instance.UpdateSiteListItemAvailability(currentSiteName, true);
                });
                _isFirstResult = false;
                _isDirty = true;
            }
            else
            {
                // Every site after the first only changes its availability. What is on screen
                // stays on the site that arrived first until the user selects another.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MFASitesManager.Instance.UpdateSiteListItemAvailability(currentSiteName, true);
                });
            }
        }

        /// <summary>
        /// The Boolean result from LoadInformation goes into e.Result. Because LoadInformation
        /// catches its own exceptions and returns false, e.Error is set in the completed handler
        /// only for exceptions that get past those handlers.
        /// </summary>
        private void backgroundworker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = LoadInformation();
            }
            catch (ThreadAbortException)
            {
                //Do nothing, the thread executing the test has been aborted
            }
        }
        
        /// <summary>
        /// Runs on the thread that started the worker. It only logs and reports an error; a
        /// successful run needs nothing here, because results were already shown through the site
        /// event.
        /// </summary>
        private void backgroundworker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Logger.LogError("Error processing sites: {0}", e.Error);
                NotificationService.Instance.NewMessage("Error", e.Error.Message, MessageType.ErrorProcessingSites);
            }
        }

        /// <summary>
        /// Run blocks this worker thread until gathering ends, and results reach the page through
        /// the site event. Returns true when Run finishes without throwing. A missing file is
        /// logged with its file name and any other exception is logged in full, and both return
        /// false.
        /// </summary>
        private bool LoadInformation()
        {
            try
            {
                Logger.LogInfo("Gathering information...");

                _sitesInfoThread.Run();

                return true;
            }
            catch (FileNotFoundException fnfe)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to load file {0}. Exception: {1} Stack trace: {2}", fnfe.FileName, fnfe.Message, fnfe.StackTrace);
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError("Error collecting information: {0}", ex);
                return false;
            }
        }

        /// <summary>
        /// Matches site names case-insensitively, so "Site1" finds a key named "SITE1". If no key
        /// matches, FirstOrDefault yields a default pair and DisplayInformation receives that
        /// pair's default Value.
        /// </summary>
        public void FindAndDisplaySystemConfiguration(string siteName)
        {
            var systemData = GlobalSystemData.Instance.FirstOrDefault(x => x.Key.Name.ToLowerInvariant() == siteName.ToLowerInvariant());
            DisplayInformation(systemData.Value);
        }

        /// <summary>
        /// Order matters. DisplayInstalledVideoOSProducts sets _isProductsTabEnabled before
        /// DisplayInstalledPatches reads it. DisplayInstalledSecurityProducts sets
        /// _isSecurityTabEnabled before DisplayFirewallPorts reads it. Both flags are reset here
        /// first, so each site makes its own tab checks.
        /// </summary>
        public void DisplayInformation(SystemConfiguration systemData)
        {
            _isProductsTabEnabled = false;
            _isSecurityTabEnabled = false;
            // Each Display method catches and logs its own exceptions, so a missing or broken
            // section does not stop the sections after it from being shown.
            DisplaySystemInformation(systemData);
            DisplayHardwareInformation(systemData);
            DisplayInstalledVideoOSProducts(systemData);
            DisplayInstalledPatches(systemData);
            DisplayAvailableServices(systemData);
            DisplayAvailableApplicationPools(systemData);
            DisplayPortInformation(systemData);
            DisplayInstalledSecurityProducts(systemData);
            DisplayFirewallPorts(systemData);
            DisplayDriverInformation(systemData);
            DisplayTests(systemData);
        }

        /// <summary>
        /// Binds the hardware tab and each hardware sub-panel to its own object. DisplayTab is set
        /// to true only when at least one disk was collected; otherwise it is left as it is.
        /// </summary>
        private void DisplayHardwareInformation(SystemConfiguration systemData)
        {
            try
            {
                hardwareTab.DataContext = systemData.HardwareInformation;
                if (systemData.HardwareInformation.Disks.Count != 0)
                {
                    systemData.HardwareInformation.DisplayTab = true;
                }

                diskCollection.DataContext = systemData.HardwareInformation;
                computerSystemProduct.DataContext = systemData.HardwareInformation.ComputerSystemProduct;
                computerSystem.DataContext = systemData.HardwareInformation.ComputerSystem;
                computerBios.DataContext = systemData.HardwareInformation.Bios;
                baseboard.DataContext = systemData.HardwareInformation.Baseboard;
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayHardwareInformation. Error {0}", e);
            }
        }

        /// <summary>
        /// The four sections are read first, then each helper handles its own section. The tab
        /// control and the system info grid become visible only after all four helpers return; the
        /// helpers log their own failures.
        /// </summary>
        private void DisplaySystemInformation(SystemConfiguration systemData)
        {
            try
            {
                OperatingSystem operatingSystem = systemData.OperatingSystem;
                Processor processor = systemData.Processor;
                Domain domain = systemData.Domain;
                MicrosoftProducts microsoftProducts = systemData.MicrosoftProducts;

                DisplayOperatingSystemInformation(operatingSystem);
                DisplayProcessorInformation(processor);
                DisplayDomainInformation(domain);
                DisplayInstalledMicrosoftProducts(microsoftProducts);

                tabControl.Visibility = Visibility.Visible;
                systemInfo.Visibility = Visibility.Visible;
                systemInfoGrid.Visibility = Visibility.Visible;
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplaySystemInformation. Error {0}", e);
            }
        }

        /// <summary>
        /// Walks the collected keys and writes a text block only for keys it recognises. The shown
        /// text comes from the typed properties, not the dictionary values. For keys
        /// {"Caption","FreePhysicalMemory"}, only osVersion and memoryFree change and the other
        /// five keep their earlier text. A null operating system leaves all seven text blocks
        /// untouched.
        /// </summary>
        private void DisplayOperatingSystemInformation(OperatingSystem operatingSystem)
        {
            try
            {
                if (operatingSystem != null)
                {
                    if (operatingSystem.OperatingSystemInformation.Count != 0)
                    {
                        foreach (var item in operatingSystem.OperatingSystemInformation)
                        {
                            switch (item.Key)
                            {
                                case "Caption":
                                    osVersion.Text = operatingSystem.Name;
                                    break;
                                case "OSArchitecture":
                                    osArchitecture.Text = operatingSystem.Architecture;
                                    break;
                                case "OSLanguage":
                                    osLanguageLabel.Text = operatingSystem.Language;
                                    break;
                                case "TotalVisibleMemorySize":
                                    memoryTotal.Text = operatingSystem.TotalMemorySize;
                                    break;
                                case "FreePhysicalMemory":
                                    memoryFree.Text = operatingSystem.FreeMemorySize;
                                    break;
                                case "MemoryUsed":
                                    memoryUsed.Text = operatingSystem.UsedMemorySize;
                                    break;
                                case "OSLoalization":
                                    osLocalizationLabel.Text = operatingSystem.OSLocalization;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // An empty collection marks all seven operating system fields as having no
                        // information instead of leaving text from a previously shown site.
                        var textBlocks = new List<TextBlock>()
                            {
                                osVersion, osArchitecture, osLanguageLabel,
                                memoryTotal, memoryFree, memoryUsed, osLocalizationLabel
                            };
                        ControlHelper.DisplayNoInformationAvailable(textBlocks);
                    }
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayOperatingSystemInformation. Error {0}", e);
            }
        }

        /// <summary>
        /// Uses the same pattern as the operating system section: recognised keys copy the matching
        /// typed property into one text block, and unknown keys are ignored. An empty collection
        /// marks all eight processor fields as unavailable, and a null processor changes nothing.
        /// </summary>
        private void DisplayProcessorInformation(Processor processor)
        {
            try
            {
                if (processor != null)
                {
                    if (processor.ProcessorInformation.Count != 0)
                    {
                        foreach (var item in processor.ProcessorInformation)
                        {
                            switch (item.Key)
                            {
                                case "NumberOfProcessors":
                                    processorPhysicalCount.Text = processor.PhysicalProcessorCount;
                                    break;
                                case "NumberOfLogicalProcessors":
                                    processorLogicalCount.Text = processor.LogicalProcessorCount;
                                    break;
                                case "Name":
                                    processorName.Text = processor.Name;
                                    break;
                                case "NumberOfCores":
                                    processorCores.Text = processor.NumberOfCores;
                                    break;
                                case "NumberOfEnabledCore":
                                    processorCoresEnabled.Text = processor.NumberOfEnabledCores;
                                    break;
                                case "LoadPercentage":
                                    processorCPUUtilization.Text = processor.CpuUsage;
                                    break;
                                case "LastErrorCode":
                                    processorLastError.Text = processor.LastError;
                                    break;
                                case "CurrentClockSpeed":
                                    processorCurrentSpeed.Text = processor.Speed;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        var textBlocks = new List<TextBlock>()
                            {
                                processorName, processorCores,
                                processorCoresEnabled, processorCPUUtilization, processorLastError
                                , processorPhysicalCount, processorLogicalCount, processorCurrentSpeed
                            };
                        ControlHelper.DisplayNoInformationAvailable(textBlocks);
                    }
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayProcessorInformation. Error {0}", e);
            }
        }

        /// <summary>
        /// The "Domain" key fills the domain name, while the "Name" key fills the machine name. An
        /// empty collection marks all four fields as unavailable, and a null domain leaves them as
        /// they were.
        /// </summary>
        private void DisplayDomainInformation(Domain domain)
        {
            try
            {
                if (domain != null)
                {
                    if (domain.DomainInformation.Count != 0)
                    {
                        foreach (var item in domain.DomainInformation)
                        {
                            switch (item.Key)
                            {
                                case "Domain":
                                    domainName.Text = domain.Name;
                                    break;
                                case "UserName":
                                    currentUser.Text = domain.CurrentUser;
                                    break;
                                case "Name":
                                    machineName.Text = domain.MachineName;
                                    break;
                                case "DomainRole":
                                    domainRole.Text = domain.Role;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        var textBlocks = new List<TextBlock>()
                            {
                                domainName, currentUser, machineName, domainRole
                            };
                        ControlHelper.DisplayNoInformationAvailable(textBlocks);
                    }
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayDomainInformation. Error {0}", e);
            }
        }

        /// <summary>
        /// .NET entries are listed before the VC++ entries in one new list that replaces the
        /// previous ItemsSource. UpdateLayout forces a layout pass right away. If products is null,
        /// the exception is logged and the list keeps the previous site's items.
        /// </summary>
        private void DisplayInstalledMicrosoftProducts(MicrosoftProducts products)
        {
            try
            {
                var externalComponents = ProductManager.CreateListBoxItemListFromProducts(products.VCPlusPlus);
                var dotnetComponents = ProductManager.CreateListBoxItemListFromProducts(products.DotNet);

                var temp = new List<ListBoxItem>();
                temp.AddRange(dotnetComponents);
                temp.AddRange(externalComponents);

                systemSoftwareListBox.ItemsSource = temp;
                systemSoftwareListBox.UpdateLayout();
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayInstalledMicrosoftProducts. Error {0}", e);
            }
        }

        /// <summary>
        /// The code treats a false return from ControlHelper.DisableControl as meaning the product
        /// list has content. Only on that path is the products flag set, the grid built and the
        /// license line written. For a License of "ABC", that line reads "SLC: ABC".
        /// </summary>
        private void DisplayInstalledVideoOSProducts(SystemConfiguration systemData)
        {
            try
            {
                var videoOsProducts = systemData.VideoOSProducts;

                if (!ControlHelper.DisableControl(tabControl, softwareInfo, softwareDataGrid, videoOsProducts.VideoOSProductsInformation))
                {
                    _isProductsTabEnabled = true;
                    ProductManager.CreateProductDataGrid(softwareDataGrid, videoOsProducts.VideoOSProductsInformation);
                    license.Text = $"SLC: {videoOsProducts.License}";
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayInstalledVideoOSProducts. Error {0}", e);
            }
        }

        /// <summary>
        /// Patches share the softwareInfo tab with the products. When the products already enabled
        /// that tab, the patch grid is built without consulting DisableControl for it. Otherwise
        /// the patch list goes through the same check the products did.
        /// </summary>
        private void DisplayInstalledPatches(SystemConfiguration systemConfiguration)
        {
            try
            {
                var patchCollection = systemConfiguration.PatchCollection;

                if (_isProductsTabEnabled)
                {
                    PatchManager.CreatePatchDataGrid(patchDataGrid, patchCollection);
                }
                else
                {
                    if (!ControlHelper.DisableControl(tabControl, softwareInfo, patchDataGrid, patchCollection))
                    {
                        PatchManager.CreatePatchDataGrid(patchDataGrid, patchCollection);
                    }
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayInstalledPatches. Error {0}", e);
            }
        }

        /// <summary>
        /// Uses the same check-then-build pattern for the services tab. The grid is built only when
        /// DisableControl returns false for the service list.
        /// </summary>
        private void DisplayAvailableServices(SystemConfiguration systemData)
        {
            try
            {
                var videoOsServices = systemData.VideoOSServices;

                if (!ControlHelper.DisableControl(tabControl, servicesInfo, servicesDataGrid, videoOsServices.VideoOSServicesInformation))
                {
                    ServiceManager.CreateServiceDataGrid(servicesDataGrid, videoOsServices.VideoOSServicesInformation);
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayAvailableServices. Error {0}", e);
            }
        }

        /// <summary>
        /// Uses the same pattern for application pools, checked against the appPoolInfo tab and its
        /// grid.
        /// </summary>
        private void DisplayAvailableApplicationPools(SystemConfiguration systemData)
        {
            try
            {
                var appPools = systemData.ApplicationPools;

                if (!ControlHelper.DisableControl(tabControl, appPoolInfo, appPoolsDataGrid, appPools.ApplicationPoolsInformation))
                {
                    ApplicationPoolManager.CreateAppPoolDataGrid(appPoolsDataGrid, appPools.ApplicationPoolsInformation);
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayAvailableApplicationPools. Error {0}", e);
            }
        }

        /// <summary>
        /// Uses the same pattern for ports, checked against the portsInformation tab and its grid.
        /// </summary>
        private void DisplayPortInformation(SystemConfiguration systemData)
        {
            try
            {
                var ports = systemData.Ports;

                if (!ControlHelper.DisableControl(tabControl, portsInformation, portsDataGrid, ports.PortsInformation))
                {
                    PortManager.CreatePortDataGrid(portsDataGrid, ports.PortsInformation);
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayPortInformation. Error {0}", e);
            }
        }

        /// <summary>
        /// Third-party security products and firewall ports share the firewallInformation tab.
        /// Setting _isSecurityTabEnabled here lets DisplayFirewallPorts fill its grid without
        /// checking that tab again.
        /// </summary>
        private void DisplayInstalledSecurityProducts(SystemConfiguration systemData)
        {
            try
            {
                var thirdPartySecurityProducts = systemData.SecurityProducts;

                if (!ControlHelper.DisableControl(tabControl, firewallInformation, thirdPartyfirewallDataGrid, thirdPartySecurityProducts.SecurityProductList))
                {
                    _isSecurityTabEnabled = true;
                    SecurityProductsManager.CreateSecurityProductDataGrid(thirdPartyfirewallDataGrid, thirdPartySecurityProducts.SecurityProductList);
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayInstalledSecurityProducts. Error {0}", e);
            }
        }

        /// <summary>
        /// The firewall enabled text is written before the branch, so it shows even when the port
        /// list leads the tab check to skip the grid.
        /// </summary>
        private void DisplayFirewallPorts(SystemConfiguration systemData)
        {
            try
            {
                var firewallElements = systemData.FirewallElements;

                firewallEnabled.Text = firewallElements.Enabled;

                if (_isSecurityTabEnabled)
                {
                    firewallEnabled.Text = firewallElements.Enabled;
                    FirewallManager.CreatePortDataGrid(firewallDataGrid, firewallElements.FirewallPortsList);
                }
                else
                {
                    if (!ControlHelper.DisableControl(tabControl, firewallInformation, firewallDataGrid, firewallElements.FirewallPortsList))
                    {
                        FirewallManager.CreatePortDataGrid(firewallDataGrid, firewallElements.FirewallPortsList);
                    }
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayFirewallPorts. Error {0}", e);
            }
        }

        /// <summary>
        /// The registry product key is read only when the driver list passes the tab check. The
        /// flag passed to CreateDriverDataGrid is true only when that key equals the literal "XPE".
        /// </summary>
        private void DisplayDriverInformation(SystemConfiguration systemConfiguration)
        {
            try
            {
                var drivers = systemConfiguration.DriverCollection;

                if (!ControlHelper.DisableControl(tabControl, driversInformationTab, driversDataGrid, drivers))
                {
                    var productKey = RegistryHelper.GetProductKeyFromRegistry();
                    DriverManager.CreateDriverDataGrid(driversDataGrid, drivers, productKey == "XPE");
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayDriverInformation. Error {0}", e);
            }
        }

        /// <summary>
        /// The tests go into the TestManager singleton, which the constructor set as the tests
        /// grid's DataContext, so the grid updates through binding.
        /// </summary>
        private void DisplayTests(SystemConfiguration systemConfiguration)
        {
            try
            {
                var tests = systemConfiguration.TestCollection;

                if (!ControlHelper.DisableControl(tabControl, testTab, testsDataGrid, tests))
                {
                    TestManager.Instance.PopulateTestsSave(tests);
                }
            }
            catch (Exception e)
            {
                VideoOS.Diagnostics.Tools.Core.Logger.Logger.LogError("Unable to run DisplayTests. Error {0}", e);
            }
        }

        /// <summary>
        /// A manual save always reports its outcome through the notification service.
        /// </summary>
        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            PerformSave(true);
        }

        /// <summary>
        /// Writes every entry in GlobalSystemData, not just the selected site, and collects one
        /// line per site into a single message. When nothing is dirty the call does nothing. The
        /// dirty flag is cleared and the save button is dimmed to half opacity once all entries
        /// have been tried, whatever each result was.
        /// </summary>
        public void PerformSave(bool notifyOfResult)
        {
            if (_isDirty)
            {
                var message = new StringBuilder();

                foreach (var data in GlobalSystemData.Instance)
                {
                    string savePath = string.Empty;
                    // On success, savePath holds the location the writer used. It goes into the
                    // message next to the site name.
                    bool saveSuccessful = ConfigurationWriter.SaveConfiguration(data.Value, data.Key, out savePath);

                    if (saveSuccessful)
                    {
                        message.AppendLine(string.Format("{0}: Configuration saved successfully in: \r\n{1}", data.Key.Name, savePath));
                    }
                    else
                    {
                        message.AppendLine(string.Format("{0} Error saving configuration. Check the log file for more information: \r\n{1}", data.Key.Name, Logger.LogFilePath));
                    }
                }

                if (notifyOfResult)
                {
                    NotificationService.Instance.NewMessage("Analysis saved", message.ToString(), MessageType.SaveCompleted);
                }

                _isDirty = false;
                saveButton.Opacity = 0.5f;
            }
        }

        /// <summary>
        /// A null selection, such as when the list is cleared, is ignored. Otherwise the chosen
        /// site's data is looked up by name and redrawn into the shared tabs.
        /// </summary>
        private void lBoxSites_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var currentListBox = (ListBox)sender;

            var selectedSite = (Site)currentListBox?.SelectedItem;
            if (selectedSite != null)
            {
                FindAndDisplaySystemConfiguration(selectedSite.Name);
            }
        }

        /// <summary>
        /// The OEM logo is applied in both modes. In analyze mode, the buttons stay hidden until
        /// the first site result arrives.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            OemManager.ApplyCompanyToolLogoSign(CompanyLogo);

            if (Analyze)
            {
                saveButton.Visibility = Visibility.Hidden;
                openButton.Visibility = Visibility.Hidden;

                Logger.LogGeneral("Initialization of components completed");

                Logger.LogGeneral("Initializing Backgroundworker...");
                InitializeBackgroundWorker();
                Logger.LogGeneral("Initialization of backgroundWorker completed");
            }
            else
            {
                saveButton.Visibility = Visibility.Visible;
                openButton.Visibility = Visibility.Visible;
                analyzingOverlay.Visibility = Visibility.Hidden;

                // Every entry is drawn into the same controls, so the last one enumerated is what
                // stays on screen. _isDirty stays false in this mode, so the save button is
                // disabled and PerformSave writes nothing.
                foreach (var systemData in GlobalSystemData.Instance)
                {
                    DisplayInformation(systemData.Value);
                    saveButton.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Clears the site manager and asks for a new site tree, so the next page starts from a
        /// fresh site list.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            MFASitesManager.Instance.Clear();
            MFASitesManager.Instance.CreateNewSiteTree = true;
        }

        /// <summary>
        /// Asks the user first through the notification service. Any of the three listed responses
        /// goes on to the file dialog; any other response returns without opening anything.
        /// </summary>
        private async void openButton_Click(object sender, RoutedEventArgs e)
        {
            var messageResponse = await NotificationService.Instance.NewMessage("Warning", "There are unsaved diagnostic results. \r\nWould you like to save them before continuing?", MessageType.CheckIfDirty);

            switch (messageResponse)
            {
                case MessageResponce.Affirmative:
                case MessageResponce.Denail:
                case MessageResponce.Ignorable:
                    var openFileDialog = new OpenFileDialog()
                    {
                        Filter = "VideoOS Configuration (*.mclog)|*.mclog",
                        FilterIndex = 1,
                        InitialDirectory = ConfigurationReader.LastOpenLocation,
                        Multiselect = true
                    };

                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // With Multiselect on, FileName is the first selected file. That full path
                        // is stored as LastOpenLocation and is the only file opened.
                        ConfigurationReader.LastOpenLocation = openFileDialog.FileName;
                        var result = ConfigurationReader.OpenConfiguration(ConfigurationReader.LastOpenLocation);

                        // Almost always safe to remove any existing systems.
                        // When we would want to use multiple systemconfigurations at the same time this have to be removed 
                        GlobalSystemData.Reset();
                        // The store is reset just before this, so it holds only the opened
                        // configuration. The new page, created with analyze false, displays it in
                        // Page_Loaded.
                        GlobalSystemData.Instance.TryAdd(result.Key, result.Value);

                        VideoOS.Diagnostics.Tools.Core.Services.NavigationService.Instance.NavigateTo(new DiagnosticsResultPage(false));
                    }
                    break;
            }
        }

        /// <summary>
        /// Requires at least one selected row; the details window shows the first selected test and
        /// blocks until it is closed.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var selectedTests = testsDataGrid.SelectedItems.Cast<TestBase>().ToList();

            var testDetailsWindow = new TestDetailsWindow
            {
                DataContext = selectedTests.ElementAt(0)
            };

            testDetailsWindow.ShowDialog();
        }

        private void SystemSoftwareListBox_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollParentScrollViewer(systemScrollViewer, e);
        }

        private void SoftwareDataGrids_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollParentScrollViewer(softwareScrollViewer, e);
        }

        private void ServicesDataGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollParentScrollViewer(servicesScrollViewer, e);
        }

        private void AppPoolsDataGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollParentScrollViewer(appPoolsScrollViewer, e);
        }

        private void FirewallDataGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollParentScrollViewer(fireWallScrollViewer, e);
        }

        private void PortsDataGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollParentScrollViewer(portsScrollViewer, e);
        }

        private void TestsDataGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollParentScrollViewer(testsScrollViewer, e);
        }

        /// <summary>
        /// Forwards the wheel to the outer viewer by subtracting the wheel delta from its current
        /// offset. For example, an offset of 300 and a delta of 120 (wheel up) give 180. Marking
        /// the event handled keeps the inner list or grid from also scrolling.
        /// </summary>
        private static void ScrollParentScrollViewer(ScrollViewer scrollViewer, MouseWheelEventArgs args)
        {
            scrollViewer.ScrollToVerticalOffset(scrollViewer.ContentVerticalOffset - args.Delta);
            args.Handled = true;
        }
    }
}
