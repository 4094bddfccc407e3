using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.AccessControl;

using VideoOS.Management.Common;

using Microsoft.Web.Administration;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Constants for CollectionName
    /// </summary>
    static class CollectionName
    {
        public static string Files { get; } = "files";
    }

    static class Iis7ConfigHelpers
    {
        /// <summary>
        /// It will first look for the Site that contains the Application matching the location.
        /// Then it will look for a VirtualDirectory that exists under that application with a virtualPath of "/"
        /// If found return the Element representing the VirtualDirectory and the Element representing the Parent Element of that VirtualDirectory
        /// </summary>
        /// <returns>A Tuple of the configuration element of the virtual directory, and it's parent configuration element(Application) node</returns>
        internal static ValueTuple<ConfigurationElement, ConfigurationElement> FindVirtualDirectoryConfiguration(string siteName, string virtualDirectoryName, ServerManager serverManager)
        {
            ConfigurationElement site = GetSiteConfiguration(siteName, serverManager);
            if (site == null)
            {
                // A missing site is an error here, while a missing application gives a pair of
                // nulls.
                throw new InvalidOperationException("Element not found!");
            }

            return FindVirtualDirectoryConfiguration(site, virtualDirectoryName);
        }

        /// <summary>
        /// It will first look for the Application matching the location.
        /// Then it will look for a VirtualDirectory that exists under that application with a virtualPath of "/"
        /// If found return the Element representing the VirtualDirectory and the Element representing the Parent Element of that VirtualDirectory
        /// </summary>
        /// <returns>A Tuple of the configuration element of the virtual directory, and it's parent configuration element(Application) node</returns>
        internal static ValueTuple<ConfigurationElement, ConfigurationElement> FindVirtualDirectoryConfiguration(ConfigurationElement siteConfiguration, string applicationName)
        {
            string virtualDirectoryPath = "/";
            // Application paths are stored with a leading slash, so "ServerApi" becomes
            // "/ServerApi".
            string applicationPath = "/" + applicationName;

            IEnumerable<ConfigurationElement> applications = FindElements((IEnumerable<ConfigurationElement>)siteConfiguration.GetCollection(),
                ElementTag.Application, AttributeName.Path, applicationPath);

            // The first matching application that has a root "/" virtual directory wins;
            // applications without one are skipped.
            foreach (ConfigurationElement application in applications)
            {
                ConfigurationElement virtualDirectory = FindElement(application.GetCollection(),
                    ElementTag.VirtualDirectory, AttributeName.Path, virtualDirectoryPath);

                if (virtualDirectory != null)
                {
                    return new ValueTuple<ConfigurationElement, ConfigurationElement>(virtualDirectory, application);
                }
            }

            return new ValueTuple<ConfigurationElement, ConfigurationElement>(null, null);
        }

        /// <summary>
        /// Tries to find application matching the application name.  If not found it creates the application as well as the virtual directory
        /// </summary>
        /// <param name="siteConfiguration">Site Configuration element - aka Virtual Host</param>
        /// <param name="applicationName">Name of application to create - aka VirtualNode Name</param>
        /// <returns>A tuple of the virtual directory matching the app name and its associated application</returns>
        internal static ValueTuple<ConfigurationElement, ConfigurationElement> CreateVirtualDirectory(ConfigurationElement siteConfiguration, string applicationName)
        {
            string virtualDirectoryPath = "/";
            string applicationPath = "/" + applicationName;

            ConfigurationElementCollection applicationCollection = siteConfiguration.GetCollection();

            // Assumes every application element has a path attribute; the match ignores case.
            ConfigurationElement application = applicationCollection.FirstOrDefault(x => ((string)x[AttributeName.Path]).Equals(applicationPath, StringComparison.OrdinalIgnoreCase));
            bool foundApplication = application != null;
            if (application == null)
            {
                application = applicationCollection.CreateElement("application");
                application[AttributeName.Path] = applicationPath; // like "/ServerApi"
            }

            ConfigurationElementCollection virtualDirectoryCollection = application.GetCollection();
            // A root virtual directory is always added, even when the application already has one.
            ConfigurationElement virtualDirectory = virtualDirectoryCollection.CreateElement(ElementTag.VirtualDirectory);
            virtualDirectory[AttributeName.Path] = virtualDirectoryPath; // should be "/"
            virtualDirectoryCollection.Add(virtualDirectory);

            // A new application is added to the site only after its virtual directory has been
            // attached.
            if (!foundApplication)
            {
                applicationCollection.Add(application);
            }

            return new ValueTuple<ConfigurationElement, ConfigurationElement>(virtualDirectory, application);
        }

        /// <summary>
        /// Empties the application's virtual directories and then removes the application itself
        /// from the site.
        /// </summary>
        internal static void DeleteVirtualDirectory(ConfigurationElement siteConfiguration, ConfigurationElement parentApplication)
        {

            ConfigurationElementCollection applicationCollection = siteConfiguration.GetCollection();
            parentApplication.GetCollection().Clear();

            // Elements are matched by their attribute names and values in order, not by reference.
            int applicationIndex = IndexOf(applicationCollection, parentApplication);
            if (applicationIndex >= 0)
            {
                applicationCollection.RemoveAt(applicationIndex);
            }
        }

        private static int IndexOf(ConfigurationElementCollection applicationCollection, ConfigurationElement applicationElement)
        {
            for (int i = 0; i < applicationCollection.Count; i++)
            {
                if (ApplicationConfigurationElementsAreEqual(applicationCollection[i], applicationElement))
                {
                    return i;
                }
            }
            return -1;
        }

        private static bool ApplicationConfigurationElementsAreEqual(ConfigurationElement elementA, ConfigurationElement elementB)
        {
            if (elementA.Attributes.Count != elementB.Attributes.Count)
            {
                return false;
            }

            for (int i = 0; i < elementA.Attributes.Count; i++)
            {
                // The names are compared case-sensitively and in order, so the same attributes in
                // a different order do not match.
                if (!elementA.Attributes[i].Name.Equals(elementB.Attributes[i].Name))
                {
                    return false;
                }
                if (!elementA.Attributes[i].Value.Equals(elementB.Attributes[i].Value))
                {
                    return false;
                }
            }

            return true;
        }

        internal static ConfigurationElement GetSiteConfiguration(string siteName, ServerManager serverManager)
        {
            // Returns null when no site has that name; the name match ignores case.
            return FindElement(
                    serverManager.GetApplicationHostConfiguration().GetSection("system.applicationHost/sites").GetCollection(),
                    ElementTag.Site, AttributeName.Name, siteName);
        }

        internal static IEnumerable<ConfigurationElement> FindElements(IEnumerable<ConfigurationElement> collection, string elementTagName, params string[] keyValues)
        {
            return FindElements(collection, elementTagName, false, keyValues);
        }

        internal static ConfigurationElement FindElement(IEnumerable<ConfigurationElement> collection, string elementTagName, params string[] keyValues)
        {
            return FindElements(collection, elementTagName, true, keyValues).FirstOrDefault();
        }

        /// <summary>
        /// keyValues holds attribute name and expected value pairs, and all of them must match,
        /// ignoring case. Odd lengths are not supported.
        /// </summary>
        internal static IEnumerable<ConfigurationElement> FindElements(IEnumerable<ConfigurationElement> collection, string elementTagName, bool singleElement, params string[] keyValues)
        {
            List<ConfigurationElement> elements = new List<ConfigurationElement>();
            foreach (ConfigurationElement element in collection)
            {
                if (String.Equals(element.ElementTagName, elementTagName, StringComparison.OrdinalIgnoreCase))
                {
                    bool foundItem = true;
                    for (int i = 0; i < keyValues.Length; i += 2)
                    {
                        object result = element.GetAttributeValue(keyValues[i]);
                        string value = null;
                        // A missing attribute matches only a null expected value.
                        if (result != null)
                        {
                            value = result.ToString();
                        }
                        if (!String.Equals(value, keyValues[i + 1], StringComparison.OrdinalIgnoreCase))
                        {
                            foundItem = false;
                            break;
                        }
                    }
                    if (foundItem)
                    {
                        elements.Add(element);
                        // When singleElement is set, the search stops at the first match.
                        if (singleElement)
                        {
                            return elements;
                        }
                    }
                }
            }
            return elements;
        }

        internal static Site GetSite(string websiteIdString, ServerManager iisManager)
        {
            // NumberStyles.None accepts only digits, so signs, spaces and separators throw
            // FormatException.
            long websiteId = long.Parse(websiteIdString, NumberStyles.None, CultureInfo.InvariantCulture);
            return GetSite(websiteId, iisManager);
        }

        internal static Site GetSite(long websiteId, ServerManager iisManager)
        {
            // Throws unless exactly one site has this id.
            return iisManager.Sites.Single(x => x.Id == websiteId);
        }
    }
}
