using System;
using System.Collections.Generic;
using System.Reflection;

using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Mappings
{
    /// <summary>
    /// Mapping describes the relationship from one 'server settings' parameter name and value and the same data element returns in client context
    /// </summary>
    public class Mapping
    {
        /// <summary>
        /// Create a mapping item
        /// </summary>
        /// <param name="label">Display name for the serversettings property</param>
        /// <param name="optionName">The serversettings property</param>
        /// <param name="valueTransform">Optional mapping function</param>
        /// <param name="isSensitive">True if marked as sensitive</param>
        public Mapping(string label, string optionName, Func<Dictionary<string, string>, int, string, string> valueTransform = null, bool isSensitive = false)
        {
            ReadableName = label;
            Key = optionName;
            Mapper = valueTransform;
            IsSensitive = isSensitive;
        }

        /// <summary>
        /// The readable name for the resulting exported dictionary 
        /// </summary>
        public string ReadableName { get; }

        /// <summary>
        /// The key as defined in serversettings
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Optional mapping function. This function will execute for the Mapping, and as a side-effect
        /// expand the list of mappings and produce any kind of inline json string.
        /// </summary>
        /// <remarks>
        /// If omitted, simple mapping will take place. Omit this function for the majority of the mappings.
        /// </remarks>
        public Func<Dictionary<string, string>, int, string, string> Mapper { get; }

        /// <summary>
        /// True if the mapping has been marked as sensitive and should not be logged.
        /// </summary>
        public bool IsSensitive { get; set; }
    }

    /// <summary>
    /// ArrayMapping embodies the handling of an array of 'settings' elements, and produces a resulting output structure which is indexed by the CameraId
    /// </summary>
    public class ArrayMapping
    {
        /// <summary>
        /// IsDictionaryIndexed: property that indicates if the propValue has an index inside its name.
        /// </summary>
        public bool Indexed { get; set; } = true;

        /// <summary>
        /// Create an array mapping entry
        /// </summary>
        /// <param name="countLabel">The property containing number of elements in array</param>
        /// <param name="nameLabel">The propery containing the item id serving as index</param>
        /// <param name="nameValueTransform">Function to determine the name of the output item based on the item id</param>
        /// <param name="entryMappings">List of sub-mappings</param>
        public ArrayMapping(string countLabel, string nameLabel, Func<string, string> nameValueTransform, List<Mapping> entryMappings)
        {
            // Validation is opt-in; callers assign CheckValidity after construction when indexes
            // need guarding.
            CheckValidity = null;
            NameFunc = nameValueTransform;
            Mappings = entryMappings;
            PropCountName = countLabel;
            PropIdName = nameLabel;
        }

        /// <summary>
        /// Name of function for mapping the current cameraId to a readable name
        /// </summary>
        public Func<string, string> NameFunc { get; }

        /// <summary>
        /// The name of the property that will be set equal to the number of views in this viewgroup.
        /// This function must be processed before any iterations for a particular viewgroup is done.
        /// </summary>
        public string PropCountName { get; }

        /// <summary>
        /// The name of the property that will iterated for all cameras in this server.
        /// This serves as the index (keyed tuple) for the outcome.
        /// </summary>
        public string PropIdName { get; }

        /// <summary>
        /// The list of mappings for each camera. This list is not sorted.
        /// </summary>
        public List<Mapping> Mappings { get; }

        /// <summary>
        /// Allows elements in the nested tuple list to be checked for validity, e.g. when mapping view groups to named views, the PropName must be non-empty.
        /// Using CheckValidity helps prevent errors in the index.
        /// </summary>
        public Func<Dictionary<string, string>, int, bool> CheckValidity { get; set; }
    }

    /// <summary>
    /// IdGroupMapping produces a mapping nested 'group' of key/value items where only the only difference in key between the individual mappings is the id.
    /// e.g. [Stream1.Id -> id1, Stream1.Name -> "Stream1", Stream1.IsDefault -> true], [Stream2.Id -> id2, Stream2.Name -> "Stream2", Stream2.IsDefault -> false]
    /// </summary>
    public class IdGroupMapping
    {
        /// <summary>
        /// Create an IdGroupMapping instance
        /// </summary>
        /// <param name="keyPrefix">The generic portion of each mapping key. The Id of the parameter will be appended to show an individual element.</param>
        /// <param name="nameFunc">Function to apply on the Id.</param>
        /// <param name="propMappings">List of sub-mappings</param>
        public IdGroupMapping(string keyPrefix, Func<string, string> nameFunc, List<Mapping> propMappings)
        {
            // Validation is opt-in, as with ArrayMapping.
            CheckValidity = null;
            NameFunc = nameFunc;
            Mappings = propMappings;
            KeyPrefix = keyPrefix;
        }

        /// <summary>
        /// The first part of the "toplevel" sub-element. 
        /// </summary>
        public string KeyPrefix { get; }

        /// <summary>
        /// The actual sub-mappings (omitting the prefix)
        /// </summary>
        public List<Mapping> Mappings { get; }

        /// <summary>
        /// Function to look up names
        /// </summary>
        public Func<string, string> NameFunc { get; }

        /// <summary>
        /// Optional validation system to avoid out-of-bounds exceptions
        /// </summary>
        public Func<Dictionary<string, string>, bool> CheckValidity { get; set; }
    }

    /// <summary>
    /// Containes extension methods for the Mapping object, as well as handling
    /// common logging of errors during mapping.
    /// </summary>
    public static class MappingHelper
    {
        /// <summary>
        /// Retrieve the mapped value for a scalar. Mapped values include server settings that do not 
        /// have the same value within server, client context.
        /// </summary>
        /// <remarks>
        /// This Mapper returns a value for one particular element, or scalar values.
        /// </remarks>
        /// <param name="mapping">The current mapping</param>
        /// <param name="settings">The total set of default mobileserver settings</param>
        /// <param name="keyPrefix">Optional prefix for the mapping key.</param>
        /// <returns>The mapped value</returns>
        public static string GetValue(this Mapping mapping, Dictionary<string, string> settings, string keyPrefix = null)
        {
            // A missing key yields an empty string, and the Mapper still receives it, so mappers
            // must handle an empty input.
            string val = mapping.GetNonMappedValue(settings, keyPrefix);

            try
            {
                // Scalar values always pass index 0 to the Mapper.
                if (mapping.Mapper != null)
                {
                    val = mapping.Mapper(settings, 0, val);
                }
            }
            catch (Exception ex)
            {
                // If the Mapper throws, the error is logged and the unmapped value is returned, so
                // the raw setting may reach the client. For sensitive mappings this means the
                // unmasked value can be returned.
                Mobile.Portable.Log.Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return val;
        }

        /// <summary>
        /// Retrieve the value for a scalar. 
        /// </summary>
        /// <remarks>
        /// This Mapper returns a value for one particular element, or scalar values.
        /// Similar to GetValue, but disregards the Mapper function. 
        /// Used when the Mapper has already been applied.
        /// </remarks>
        /// <param name="mapping">The current mapping</param>
        /// <param name="settings">The total set of default mobileserver settings</param>
        /// <param name="keyPrefix">Optional prefix for the mapping key.</param>
        /// <returns>The value, or an empty string if not found</returns>
        public static string GetNonMappedValue(this Mapping mapping, Dictionary<string, string> settings, string keyPrefix = null)
        {
            //Determine which key to use.
            var key = (keyPrefix ?? string.Empty) + mapping.Key;

            //Retrieve the value, or an empty string if the key is missing.
            return settings.GetValueOrDefault(key, string.Empty);
        }

        /// <summary>
        /// Retrieve the mapped value for an indexed (array) value. Value may be subject to transformation if it is a mapped value
        /// </summary>
        /// <remarks>
        /// This Mapper executes a valid value selector (index) where the indexed ID (CameraID) indexes the return value.
        /// </remarks>
        /// <param name="mapping">The current mapping</param>
        /// <param name="settings">The total set of default mobileserver settings</param>
        /// <param name="index">The index into the mapping that is used to retrieve the particular value</param>
        /// <returns>The mapped value</returns>
        public static string GetIndexedValue(this Mapping mapping, Dictionary<string, string> settings, int index)
        {
            //Determine which key to use.
            var key = DictionaryHelper.GetParamPerIndexedValue(mapping.Key, index);

            //Retrieve the value (may lead to KeyError that must be caught outside)            
            var val = settings[key];

            //Apply mapping by calling function in turn.
            try
            {
                // The settings lookup just above is outside this try, so a missing indexed key
                // throws to the caller, while Mapper failures are absorbed.
                if (mapping.Mapper != null)
                {
                    val = mapping.Mapper(settings, index, val);
                }
            }
            catch (Exception ex)
            {
                // If the Mapper fails, the raw indexed value is returned unchanged.
                Mobile.Portable.Log.Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return val;
        }

    }
}
