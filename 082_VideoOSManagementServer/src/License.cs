/*
 * Merges a client's XML plugin license request into the single stored license row whose id is
 * QuadaRoLicenseId. UpdateQuadaRoLicenseRequestPart checks its arguments and GENERIC_WRITE
 * permission, then wraps the merge in a delegate. AddOrUpdateLicenseWithRetries runs that delegate
 * before each write attempt. Because the delegate reads the stored row afresh every time, a write
 * rejected with LicenseNotRecentVersionException is retried against the newest stored data, not a
 * stale copy. The merge replaces stored plugin entries that match a client entry's plugin id and
 * license type, and it keeps every other stored entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using VideoOS.Management.Server;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds the DRARIVEL plugin license request part, stored as one XML license row that client
    /// requests are merged into.
    /// </summary>
    internal class License
    {
        // this relies on constant initial row data
        public static Guid QuadaRoLicenseId { get; } = new Guid("B1CB8385-EC7E-492B-B046-1B84E378CB71");

        /// <summary>
        /// Builds the row to write without writing it. Example: stored entries (P,A), (P,B), (Q,A)
        /// and client entries (P,A), (P,C) give (P,B), (Q,A), (P,A), (P,C). The stored (P,A) is
        /// replaced, (P,C) is added, and the rest are kept. No warning is logged, because P has two
        /// entries on both sides.
        /// </summary>
        private static LicenseRow ValidateAndMergeQuadaRo(ILicenseComponent component, string clientData)
        {
            LicenseRow currentPluginRow = component.QueryLicenseItemById(QuadaRoLicenseId) as LicenseRow;

            // Without a stored row, the client data is returned as is, without parsing, and
            // stamped with the current UTC time.
            if (currentPluginRow == null)
            {
                // should never hit, as database will have initial value
                return new LicenseRow()
                {
                    Id = QuadaRoLicenseId,
                    DataAsString = clientData,
                    LastModified = DateTime.UtcNow
                };
            }

            // Both documents are parsed inside the try, so malformed XML from either side surfaces
            // as InvalidDrarivelLicenseRequestPartException carrying the parser's message.
            try
            {
                string currentPluginLicenseData = currentPluginRow.DataAsString;

                // we are trusting that the client data is correct in that it has one or more plugin elements with
                // no duplicate ID and license type, so we don't check that
                XDocument clientLicenseData = XDocument.Parse(clientData);
                XDocument mergedLicenseData = XDocument.Parse(currentPluginLicenseData);

                // plugin ids for which the license count has already been compared
                HashSet<string> handledPluginIds = new HashSet<string>();
                
                // Descendants matches plugin elements at any depth, and matching stored elements
                // are removed wherever they sit, but each client element is appended as a direct
                // child of the merged root.
                foreach (XElement pluginElement in clientLicenseData.Root.Descendants("plugin"))
                {
                    // per plugin; pluginid, license type, number of licenses, plugin name (optional)
                    XElement pluginIdElement = pluginElement.Element("pluginid");
                    XElement licenseTypeElement = pluginElement.Element("licensetype");

                    if (pluginIdElement == null)
                    {
                        throw new InvalidDrarivelLicenseRequestPartException(
                            "DRARIVEL plugin license request does not contain 'plugin id'.");
                    }

                    if (licenseTypeElement == null)
                    {
                        throw new InvalidDrarivelLicenseRequestPartException(
                            "DRARIVEL plugin license request does not contain 'license type' element.");
                    }

                    string pluginId = pluginIdElement.Value;
                    string licenseType = licenseTypeElement.Value;

                    // we log how many licenses are now less that before
                    if (!handledPluginIds.Contains(pluginId))
                    {
                        // Counted only on the first element seen for each plugin id. At that point
                        // the merged document still holds only the stored entries for this id,
                        // because earlier iterations removed and added entries of other ids. A
                        // later recount would include client entries already appended. Example:
                        // with three stored entries for P and two from the client, the warning
                        // reads 3 to 2.
                        int currentLicenseCount = clientLicenseData.Root.Descendants("plugin")
                            .Count(x => x.Element("pluginid").Value == pluginId);
                        
                        int prevLicence = mergedLicenseData.Root.Descendants("plugin")
                            .Count(x => x.Element("pluginid").Value == pluginId);

                        if (prevLicence > currentLicenseCount)
                        {
                            string pluginName = pluginElement.Element("name") != null
                                ? pluginElement.Element("name").Value
                                : "";

                            GeminiTrace.Warning(
                                "After the update of the license request for DRARIVEL Plugin '{0}' with plugin id '{1}', number of required licenses decreased from '{2}' to '{3}'.",
                                pluginName,
                                pluginId,
                                prevLicence,
                                currentLicenseCount);
                        }
                        handledPluginIds.Add(pluginId);
                    }

                    // remove all plugins that are matching id and license type
                    IEnumerable<XElement> previousPluginElements = mergedLicenseData.Root.Descendants("plugin").Where(x =>
                        x.Element("pluginid").Value == pluginId &&
                        x.Element("licensetype").Value == licenseType);

                    if (previousPluginElements != null)
                    {
                        // this should never happen, as we enforce unique combo of pluginId and licenseTypes on client
                        // and at save time in session
                        if (previousPluginElements.Count() > 1)
                        {
                            GeminiTrace.Warning(
                                "Multiple DRARIVEL plugin license requests found for plugin with Id '{0}' and license type '{1}'.",
                                pluginId,
                                licenseType);
                        }

                        // The matches are copied into a list first because Where over Descendants
                        // is evaluated lazily, and removing elements while that query is still
                        // being enumerated would disturb the iteration.
                        List<XElement> toBeDeleted = new List<XElement>(previousPluginElements);
                        
                        foreach (XElement deletableElement in toBeDeleted)
                        {                            
                            deletableElement.Remove();
                        }
                    }

                    // add element from client
                    mergedLicenseData.Root.Add(pluginElement);
                }

                // XDocument.ToString omits the XML declaration, so it is prepended here.
                // LastModified keeps the stored row's value, not the current time, and the write
                // call receives it alongside the data; when that call throws
                // LicenseNotRecentVersionException, the merge is redone.
                return new LicenseRow()
                {
                    Id = QuadaRoLicenseId,
                    DataAsString = mergedLicenseData.Declaration.ToString() + mergedLicenseData.ToString(),
                    LastModified = currentPluginRow.LastModified
                };
            }
            catch (XmlException e)
            {
                throw new InvalidDrarivelLicenseRequestPartException(e.Message);
            }
        }

        /// <summary>
        /// Makes at most five attempts. Each attempt opens its own license component, rebuilds the
        /// row through updateFunc and writes it. After a LicenseNotRecentVersionException it waits
        /// 50 ms and tries again, and the fifth such failure is rethrown. Any other exception ends
        /// the loop at once.
        /// </summary>
        private static void AddOrUpdateLicenseWithRetries(IGeminiRequestContext requestContext, Func<LicenseRow> updateFunc)
        {
            const int retries = 5;

            int retriesLeft = retries;

            while (retriesLeft > 0)
            {
                using (ILicenseComponent licenseComponent = requestContext.CreateLicenseComponent())
                {
                    // Calling updateFunc inside the loop, rather than once before it, is what
                    // makes each attempt merge against the current stored row.
                    LicenseRow newPluginRow = updateFunc();

                    try
                    {
                        licenseComponent.SafelyAddOrUpdateLicenseItem(
                            newPluginRow.Id,
                            newPluginRow.LastModified,
                            newPluginRow.Data);
                        break; // all good, no need to retry
                    }
                    catch (LicenseNotRecentVersionException)
                    {
                        retriesLeft--;
                        if (retriesLeft == 0)
                        {
                            // reached retry limit
                            throw;
                        }
                        // otherwise just wait a moment and continue loop
                        Thread.Sleep(50);
                    }
                }
            }
        }
        
        public static void UpdateQuadaRoLicenseRequestPart(
            IGeminiRequestContext requestContext,            
            string data)
        {
            // Null and empty data are rejected with different exception types, before any
            // permission check or database access.
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (string.IsNullOrEmpty(data))
            {
                throw new ArgumentException("Value cannot be an empty string.", "data");
            }
            
            // Requires GENERIC_WRITE on the ManagementServer security namespace at path "/". This
            // is an object permission check, unlike the application permission checks used by the
            // other entities.
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext,
                Common.SecurityNamespaceIdentifier.ManagementServer,
                "GENERIC_WRITE",
                "/");

            // The delegate opens its own license component for reading, separate from the
            // component the retry loop writes with.
            Func<LicenseRow> updateFunc = () =>
            {
                using (ILicenseComponent component = requestContext.CreateLicenseComponent())
                {
                    return ValidateAndMergeQuadaRo(component, data);
                }
            };

            AddOrUpdateLicenseWithRetries(requestContext, updateFunc);
        }
    }
}
