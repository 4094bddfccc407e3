/*
 * Exposes the server's AVI compressors through the configuration API as a folder of Compressor
 * items under the system path. GetChildItems and GetItem query all compressors and can look one up
 * by the codec Guid in the path id. They build each item with ConvertToConfigurationItem, marking
 * it selected when its handler matches the AVICodec system setting. SetItem and ValidateItem both
 * run ValidateInternalCompressor, which parses the quality, key frame, data rate and selection
 * properties or throws. SetItem then writes the first three back with the stored handler, flags
 * and config data and, when selection is requested, points AVICodec at this compressor's handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Common.Rest.Core;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.ServerPluginHelpers.UA;
using VideoOS.WebService.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Class converting Compressor configuration API call
    /// to Management Server internals
    /// </summary>
    [EntityNameAttribute("ConfigAPICompressor")]
    [EntityNameAttribute("ConfigAPICompressorFolder")]
    
    internal class CompressorConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region IConfigurationApiSupport Implementations

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="path">The path.</param>
        /// <returns>ConfigurationItem.</returns>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // Only a folder path lists children; an item path has none, so it gets an empty array
            // rather than an error.
            if (path.IsFolder)
            {
                Compressors[] compressors = Compressors.QueryCompressors(requestContext);
                var result = new List<ConfigurationItem>();
                foreach (Compressors compressor in compressors)
                {
                    // The AVICodec setting is read for each compressor and compared as text with
                    // the handler's ToString; for example a handler of 1234 is selected when the
                    // setting holds "1234".
                    string systemSetting = SystemSetting.GetSystemSetting(requestContext, "AVICodec");
                    bool isSelected = compressor.Handler.ToString() == systemSetting;
                    result.Add(ConvertToConfigurationItem(compressor, isSelected));
                }

                return result.ToArray();
            }

            return new ConfigurationItem[0];
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="path">The path.</param>
        /// <returns>ConfigurationItem.</returns>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (path.IsFolder)
            {
                // The folder item hangs under the system path, and no id from the path is used to
                // build it.
                return GroupConfigurationItemFactory.CreateFolderItem("CompressorFolder", ConfigurationItemPath.CreateSystemPath());
            }

            // The path id must be a Guid string; anything else makes the Guid constructor throw
            // FormatException before any query runs.
            var codecGuid = new Guid(path.Id);
            // The full compressor list is queried and scanned for the matching codec Guid; a miss
            // becomes PathNotFoundException carrying the path text.
            var compressor = Compressors.QueryCompressors(requestContext).FirstOrDefault(c => c.IdCodec == codecGuid);
            if (compressor == null) 
            {
                throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            string systemSetting = SystemSetting.GetSystemSetting(requestContext, "AVICodec");
            bool isSelected = compressor.Handler.ToString() == systemSetting;
            return ConvertToConfigurationItem(compressor, isSelected);
        }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <param name="method">The method.</param>
        /// <returns>ConfigurationItem.</returns>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            // Compressor items publish an empty MethodIds array, and any method call is refused
            // here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sets the item.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <returns>ValidateResult.</returns>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // All four properties must parse before anything is looked up or written; a missing or
            // malformed one throws PropertyInvalidException naming it, and the stored compressor
            // stays unchanged.
            ValidateInternalCompressor(requestContext, item, out int quality, out int keyFrames, out int dataRate, out bool isSelected);
            var codecGuid = new Guid(path.Id);
            Compressors compressor = Compressors.QueryCompressors(requestContext).FirstOrDefault(c => c.IdCodec == codecGuid);
            if (compressor == null)
            {
                throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            // Only these three values come from the request; the remaining arguments to
            // UpdateCompressor are the values just read from storage, so handler, flags and config
            // data are written back as they were.
            compressor.Quality = quality;
            compressor.KeyFrames = keyFrames;
            compressor.DataRate = dataRate;
            // we skip flag and handler because they should not be writable in this interface
            Compressors.UpdateCompressor(requestContext, compressor.Handler, compressor.IdCodec, compressor.Flags, compressor.Quality, compressor.KeyFrames, compressor.DataRate, compressor.ConfigData);
            // Selecting rewrites AVICodec to this handler, so any compressor with a different
            // handler stops showing as selected; passing false leaves the setting untouched.
            if (isSelected)
            {
                SystemSetting.SetSystemSetting(requestContext, "AVICodec", compressor.Handler.ToString());
            }
            // The returned item is built from the updated object and the requested flag, not by
            // reading AVICodec again.
            return new ValidateResult(ConvertToConfigurationItem(compressor, isSelected));
        }

        /// <summary>
        /// Validates the item.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <returns>ValidateResult.</returns>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // Validation passes only by not throwing; the parsed values are discarded and the
            // returned result carries no item.
            ValidateInternalCompressor(requestContext, item, out int quality, out int keyFrames, out int dataRate, out bool isSelected); 

            return new ValidateResult { ValidatedOk = true, ResultItem = null };
        }
        /// <summary>
        /// Reads the four settable properties as text and parses them with int.TryParse or
        /// bool.TryParse, e.g. AviGenerationQuality "75" gives 75 and AviGenerationSelected "True"
        /// or "false" gives the flag. Failure throws instead of returning, so whenever it returns,
        /// all out parameters are set and the result has ValidatedOk true.
        /// </summary>
        private static ValidateResult ValidateInternalCompressor(IGeminiRequestContext requestContext, ConfigurationItem item, out int quality, out int keyFrames, out int dataRate, out bool isSelected)
        {
            var validateResult = new ValidateResult { ValidatedOk = true };
            if (!item.Properties.TryGetPropertyValue("AviGenerationQuality", out string validationQuality) || !int.TryParse(validationQuality, out quality))
            {
                throw new PropertyInvalidException("", "AviGenerationQuality");
            }

            if (!item.Properties.TryGetPropertyValue("AviGenerationKeyFrames", out string validationKeyFrames) || !int.TryParse(validationKeyFrames, out keyFrames))
            {
                throw new PropertyInvalidException("", "AviGenerationKeyFrames");
            }

            if (!item.Properties.TryGetPropertyValue("AviGenerationDataRate", out string validationDataRate) || !int.TryParse(validationDataRate, out dataRate))
            {
                throw new PropertyInvalidException("", "AviGenerationDataRate");
            }

            if (!item.Properties.TryGetPropertyValue("AviGenerationSelected", out string validationSelected) || !bool.TryParse(validationSelected, out isSelected))
            {
                throw new PropertyInvalidException("", "AviGenerationSelected");
            }

            return validateResult;
        }

        private static ConfigurationItem ConvertToConfigurationItem(Compressors compressor, bool isSelected)
        {
            // Items sit in CompressorFolder under the system path, and each item path carries the
            // codec Guid as its id, which GetItem and SetItem parse back.
            ConfigurationItemPath parentPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), "CompressorFolder");
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath("Compressor", compressor.IdCodec.ToString());
            ConfigurationItem item = new ConfigurationItem()
            {
                ItemType = "Compressor",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = compressor.Description,
                ParentPath = parentPath.Text,
                Path = path.Text,
            };

            var properties = new List<Property>();
            // An empty MethodIds array matches InvokeMethod refusing every call.
            item.MethodIds = new string[0];
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(compressor.LastModified));
                       
            // Handler and flags are emitted as invariant integers and passed false as the last
            // argument, in line with SetItem never changing them.
            properties.Add(ToolOptionPropertyDefinitions.GetIntProperty("AviGenerationHandler", compressor.Handler.ToString(CultureInfo.InvariantCulture),
                                                                         "AviGenerationHandlerTooltip", false));
            properties.Add(ToolOptionPropertyDefinitions.GetIntProperty("AviGenerationFlags", compressor.Flags.ToString(CultureInfo.InvariantCulture),
                                                                         "AviGenerationFlagsTooltip", false));
            // Quality and key frames are advertised with a 0 to 100 range and data rate with 0 to
            // 99999, each enabled by the compressor's own flag; ValidateInternalCompressor checks
            // only that the values parse as integers.
            properties.Add(ToolOptionPropertyDefinitions.GetRangeIntProperty("AviGenerationQuality", compressor.Quality.ToString(CultureInfo.InvariantCulture),
                                                                         "AviGenerationQualityTooltip", 0, 100, compressor.QualityEnabled));
            properties.Add(ToolOptionPropertyDefinitions.GetRangeIntProperty("AviGenerationKeyFrames", compressor.KeyFrames.ToString(CultureInfo.InvariantCulture),
                                                                         "AviGenerationKeyFrameTooltip", 0, 100, compressor.KeyFramesEnabled));
            properties.Add(ToolOptionPropertyDefinitions.GetRangeIntProperty("AviGenerationDataRate", compressor.DataRate.ToString(CultureInfo.InvariantCulture),
                                                                         "AviGenerationDataRateTooltip", 0, 99999, compressor.DataRateEnabled));
            // ConfigData is exposed as Base64 text; Convert.ToBase64String throws
            // ArgumentNullException if the compressor has no config data array.
            properties.Add(ToolOptionPropertyDefinitions.GetStringProperty("AviGenerationConfigData", Convert.ToBase64String(compressor.ConfigData), "", false));
            // bool.ToString yields "True" or "False", which bool.TryParse in
            // ValidateInternalCompressor accepts, so a fetched item can be sent back as is.
            properties.Add(ToolOptionPropertyDefinitions.GetTickProperty("AviGenerationSelected", isSelected.ToString(), "AviGenerationSelectedTooltip", true));
            item.Properties = properties.ToArray();
            return item;
        }

        #endregion IConfigurationApiSupport Implementations

    }
}
