/*
 * Holds the web client's branding strings, help and documentation links, and nested OEM and
 * co-branding settings, each mapped to a JSON key through a JsonElement attribute.
 */
using VideoOS.Mobile.Portable.Utilities.Json;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    class WebClientBranding
    {
        [JsonElement("BookmarkHelpLink")]
        public string BookmarkHelpLink { get; set; }

        /// <summary>
        /// Several JSON keys differ from the property names (Name, Company, Title, Product,
        /// LearnLink); renaming a property keeps its key, but changing the attribute string changes
        /// the JSON.
        /// </summary>
        [JsonElement("Name")]
        public string CompanyShortName { get; set; }

        [JsonElement("Company")]
        public string CompanyFullName { get; set; }

        [JsonElement("Title")]
        public string ProductTitle { get; set; }

        [JsonElement("Product")]
        public string ProductName { get; set; }

        [JsonElement("WebClientProductName")]
        public string WebClientProductName { get; set; }

        [JsonElement("LegalLink")]
        public string LegalLink { get; set; }

        [JsonElement("LearnLink")]
        public string HelpLink { get; set; }

        [JsonElement("DateTimePickerDocumentationLink")]
        public string DateTimePickerDocumentationLink { get; set; }

        [JsonElement("WhatIsNewDocumentationLink")]
        public string WhatIsNewDocumentationLink { get; set; }

        [JsonElement("SearchForCameraDocumentationLink")]
        public string SearchForCameraDocumentationLink { get; set; }

        [JsonElement("BrandNameDatabaseExportPackage")]
        public string BrandNameDatabaseExportPackage { get; set; }

        /// <summary>
        /// Nested objects are mapped by their own attributed types rather than as plain strings.
        /// </summary>
        [JsonElement("OEM")]
        public WebClientOem Oem { get; set; }

        [JsonElement("CoBranding")]
        public WebClientCobrand Cobrand { get; set; }

        [JsonElement("ProductVersion")]
        public string ProductVersion { get; set; }
    }
}
