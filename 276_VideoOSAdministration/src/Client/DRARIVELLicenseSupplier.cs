/*
 * Builds the DRARIVEL license request XML from every plugin's license requests and applies license
 * documents pushed by the license server. DrarivelLicenseRequest writes a root element holding one
 * plugin element per request, with its counted items. UpdateLicenseServerLicense runs only while
 * the _licenseChanged flag is set, and SetLicenseChanged sets it again. The update refreshes the
 * system license, reloads the activated license, announces the change, moves orphaned local
 * licenses to reserved storage and then saves configuration. ForwardStoreLicenses marks each
 * locally stored license that no plugin requests with SavedByAdminConfigItemId before saving it to
 * the reserved license manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Administration.AddIn;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Supplies the DRARIVEL plugin license request information and applies license server license updates.
    /// </summary>
    public static class DRARIVELLicenseSupplier
    {
        /// <summary>
        /// Entry-point for all license requests! Generates a new request on each call!
        /// </summary>
        public static string DrarivelLicenseRequest
        {
            // Each read rebuilds the XML, so the result reflects the plugin requests as they are
            // right now.
            get
            {
                StringBuilder builder = new StringBuilder();
                // stringWriter is set to null once the XmlTextWriter owns it, so the finally block
                // disposes it only if the XmlTextWriter constructor threw.
                StringWriter stringWriter = null;
                try
                {
                    stringWriter = new StringWriter(builder, CultureInfo.InvariantCulture);
                    using (XmlTextWriter tw = new XmlTextWriter(stringWriter))
                    {
                        // must be assigned nil since when tw gets Disposed stringWriter is Disposed indirectly
                        stringWriter = null;

                        tw.Formatting = Formatting.Indented;
                        tw.WriteStartDocument();
                        WriteCustomNodes(tw);
                        tw.WriteEndDocument();
                        // The text is taken from the builder inside the using block, after
                        // WriteEndDocument has closed every open element.
                        return builder.ToString();
                    }
                }
                finally
                {
                    // The writer is non-null here only when ownership never passed to the
                    // XmlTextWriter.
                    if (stringWriter != null)
                    {
                        stringWriter.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Starts true, so the first UpdateLicenseServerLicense call with a document always applies
        /// it.
        /// </summary>
        private static bool _licenseChanged = true;

        #region SavedByAdmin constant string
        /// <summary>
        /// ConfigItemId (actually a guid) added to licenses that are forwarded to the
        /// local license storage because no plugin requests them.
        /// </summary>
        internal static string SavedByAdminConfigItemId = new Guid("8C983864-1FC1-4C85-8E4C-01BBC1E9EF38").ToString();
        #endregion 

        /// <summary>
        /// Writes one plugin element per non-null license request of every plugin; any failure is
        /// logged and rethrown as DRARIVELException.
        /// </summary>
        private static void WriteCustomNodes(XmlWriter tw)
        {
            try
            {
                // The root element is closed even when EnvironmentManager.Instance is null, which
                // gives an empty request.
                tw.WriteStartElement("QuadaRo");
                if (EnvironmentManager.Instance != null)
                {
                    foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
                    {
                        Collection<LicenseInformation> pluginLicenseRequest = pluginDefinition.PluginLicenseRequest;
                        if (pluginLicenseRequest != null)
                        {
                            // Null entries in a plugin's request list are skipped, and each
                            // remaining entry becomes one plugin element.
                            foreach (var p in from p in pluginLicenseRequest where p != null select p)
                            {
                                tw.WriteStartElement("plugin");
                                int counter = p.Counter;

                                // && binds tighter than ||: CountByItemIdentifications always counts
                                // items, while Auto counts them only when at least one item is
                                // listed; otherwise the plugin's own Counter is sent.
                                if (p.CounterMethod == VideoOS.Platform.License.LicenseInformation.CounterMethodEnum.CountByItemIdentifications ||
                                    p.CounterMethod == VideoOS.Platform.License.LicenseInformation.CounterMethodEnum.Auto &&
                                    p.ItemIdentifications != null && p.ItemIdentifications.Count > 0)
                                {
                                    // With CountByItemIdentifications and a null list, the count
                                    // is 0. For example, 3 items give 3, and Auto with an empty
                                    // list keeps p.Counter.
                                    if (p.ItemIdentifications != null)
                                        counter = p.ItemIdentifications.Count;
                                    else
                                        counter = 0;
                                }
                                // A request with an empty PluginId is reported under the owning
                                // plugin definition's Id.
                                Guid pluginId = (p.PluginId == Guid.Empty) ? pluginDefinition.Id : p.PluginId;

                                tw.WriteElementString("company", pluginDefinition.Manufacturer);
                                tw.WriteElementString("pluginid", pluginId.ToString());
                                tw.WriteElementString("licensetype", p.LicenseType);
                                tw.WriteElementString("name", p.Name);
                                tw.WriteElementString("count", counter.ToString(CultureInfo.InvariantCulture));
                                // Dates use invariant yyyy-MM-dd, such as 2030-01-31, so the
                                // output does not depend on the culture.
                                tw.WriteElementString("expire", p.Expire.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "");

                                // A non-null but empty list still writes an empty items element,
                                // while a null list leaves it out.
                                if (p.ItemIdentifications != null)
                                {
                                    tw.WriteStartElement("items");
                                    foreach (LicenseItem idtnfn in p.ItemIdentifications)
                                    {
                                        tw.WriteStartElement("item");
                                        tw.WriteElementString("id", idtnfn.Id);
                                        tw.WriteElementString("name", idtnfn.Name);
                                        tw.WriteElementString("itemtrial", idtnfn.ItemTrial ? "true" : "false");
                                        tw.WriteElementString("itemtrialend", idtnfn.ItemTrialEnd.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                                        tw.WriteEndElement();
                                    }
                                    tw.WriteEndElement();
                                }
                                // customdata is always written, as an empty element when there is
                                // no custom data.
                                tw.WriteElementString("customdata", p.CustomData ?? string.Empty);
                                tw.WriteEndElement();
                            }
                        }
                    }
                }
                tw.WriteEndElement();
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LicenseValidator", ex.Message, ex);
                // Any failure, including XML writer errors, is logged and then wrapped, so the
                // request getter throws DRARIVELException.
                throw new DRARIVELException("Failed to write DRARIVEL plugin licenses.", ex);
            }
        }

        /// <summary>
        /// Set license changed flag
        /// </summary>
        public static void SetLicenseChanged()
        {
            // Re-arms UpdateLicenseServerLicense so that it applies the next document it receives.
            _licenseChanged = true;
        }

        /// <summary>
        /// Update license server license in clients
        /// </summary>
        /// <param name="licenseDocument">The license document from the license server</param>
        public static void UpdateLicenseServerLicense(ILicenseDocument licenseDocument)
        {
            // If the environment or the document is missing, the flag is left unchanged and the
            // update stays pending.
            if (EnvironmentManager.Instance != null && licenseDocument != null)
            {
                if (_licenseChanged)
                {
                    // The flag is cleared before any work, so if a later step throws, the document
                    // is not applied again until SetLicenseChanged is called.
                    _licenseChanged = false;

                    // Store activation date
                    LicenseActivationDateHelper.LastActivationTime = licenseDocument.ActivatedDate.ToLocalTime();

                    ((DRARIVELSystemLicense)EnvironmentManager.Instance.SystemLicense).LicenseServerLicenseChanged();

                    // Mark license as dirty
                    EnvironmentManager.Instance.LicenseManager.Dirty = true;

                    // The activated license is reloaded after the system license is refreshed and
                    // marked dirty, and before the change indication is sent.
                    EnvironmentManager.Instance.LicenseManager.ReloadActivatedLicense();
                    EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.LicenseChangedIndication));
                    // Forwarding happens before both saves run, and its own failures are logged
                    // inside it without stopping them.
                    ForwardStoreLicenses();

                    PlatformConfigurationManager.SavePlatformConfiguration();
                    StaticApp.App.ServerConfigurationManager.SaveChanges(true);
                }
            }
        }

        /// <summary>
        /// forward licenses without items stored by plugin
        /// </summary>
        private static void ForwardStoreLicenses()
        {
            // Exceptions are logged and swallowed here, so a forwarding failure does not abort
            // UpdateLicenseServerLicense.
            try
            {
                // Used as a set of (PluginId, LicenseType) pairs, so the string values are never
                // read.
                Dictionary<Tuple<Guid, string>, string> pluginPublicLicenses = new Dictionary<Tuple<Guid, string>, string>();

                //  gather public licenses from plug-ins
                foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
                {
                    Collection<LicenseInformation> pluginLicenseRequest = pluginDefinition.PluginLicenseRequest;
                    if (pluginLicenseRequest != null)
                    {
                        foreach (var p in from p in pluginLicenseRequest where p != null select p)
                        {
                            // Tuple equality compares both parts, so repeated requests for the
                            // same plugin and license type make one key. This key uses p.PluginId
                            // as it stands.
                            Tuple<Guid, string> key = new Tuple<Guid, string>(p.PluginId, p.LicenseType);
                            if (!pluginPublicLicenses.ContainsKey(key))
                                pluginPublicLicenses.Add(key, "");
                        }
                    }
                }

                //  gather locally stored licenses
                foreach (LicenseInformation license in EnvironmentManager.Instance.LicenseManager.GetLicenses())
                {
                    // A stored license whose plugin ID and license type match no current plugin
                    // request is forwarded.
                    Tuple<Guid, string> key = new Tuple<Guid, string>(license.PluginId, license.LicenseType);
                    if (!pluginPublicLicenses.ContainsKey(key))
                    {
                        SavedByAdmin(license);
                    }
                }

            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "DRARIVELLicenseSupplier.ForwardStoreLicenses", ex.Message);
            }
        }

        private static void SavedByAdmin(LicenseInformation licenseInformation)
        {
            // The marker item is appended to the license's own ItemIdentifications list before the
            // license is saved to reserved storage.
            licenseInformation.ItemIdentifications.Add(new LicenseItem() { Id = SavedByAdminConfigItemId, Name = "SavedByAdminConfigItemId" });
            EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.SaveLicenseInformation(licenseInformation);
        }
    }
}
