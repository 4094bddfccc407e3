using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls.PropertyGrid
{
    /// <summary>
    /// Helper class for generating PropertyGrid controls.
    /// </summary>
    public class PropertyGridHelper
    {
        private DriverSettings _settings;

        class TagInfo
        {
            public VideoOS.Common.Integration.Definition.TypeContent TypeContent;
            public VideoOS.Common.Integration.Definition.TypeDefinition CapabilityType;

            public TagInfo(VideoOS.Common.Integration.Definition.TypeContent typeContent, VideoOS.Common.Integration.Definition.TypeDefinition capabilityType)
            {
                TypeContent = typeContent;
                CapabilityType = capabilityType;
            }
        }

        class SectionInformation
        {
            public string SectionName;
            public string InternalSectionName;
            public Guid OwnerTypeId;

            public SectionInformation(string internalSectionName, string sectionName, Guid ownerTypeId)
            {
                SectionName = sectionName;
                InternalSectionName = internalSectionName;
                OwnerTypeId = ownerTypeId;
            }
        }

        /// <summary>
        /// Creates a list of capability filters that are present in all supplied device definitions.
        /// 
        /// When passed a list of 'Camera' device definitions the method will be able to determine
        /// what capabilities all cameras support in common. To find these common items, a non-system 'device' type
        /// capability is added to the PropertyGrid only if all devices has such a capability. Same thing
        /// goes for stream capabilities.
        /// 
        /// The algorithm first examines each capability in the first device in the list and checks
        /// if remaining devices support that particular capability. If they all support it, it is added
        /// to a list that is finally returned to the caller.
        /// 
        /// Note that the order of devices in the list is irrelevant since compatibility is calculated.
        /// </summary>
        /// <param name="deviceDefinitions">List of devices </param>
        /// <returns></returns>
        public static List<CapabilityFilterItem> CreateDeviceCapabilityFilter(List<VideoOS.Common.Integration.Definition.DeviceDefinition> deviceDefinitions)
        {
            List<CapabilityFilterItem> filter = new List<CapabilityFilterItem>();

            // An empty or null list yields an empty filter; passing that filter on hides every
            // capability, whereas passing null shows all of them.
            if (deviceDefinitions == null || deviceDefinitions.Count == 0)
                return filter;

            // Calculate common device capabilities
            VideoOS.Common.Integration.Definition.DeviceDefinition master = deviceDefinitions[0];
            // The first device is the reference; a capability is kept only if every other device
            // has one with the same type and identical ranges or values, so the result is the
            // intersection regardless of list order.
            foreach (VideoOS.Common.Integration.Definition.CapabilityDefinition masterCapability in master.Capabilities)
            {
                bool shouldAdd = true;

                    VideoOS.Common.Integration.Definition.TypeContent masterTypeContent = masterCapability.TypeDefinition.GetActiveTypeContent();
                for (int i = 1; i < deviceDefinitions.Count; ++i)
                {
                    if (!CollectionHasSimilarCapability(deviceDefinitions[i].Capabilities, masterCapability, masterTypeContent))
                    {
                        shouldAdd = false;
                        break;
                    }
                }

                if (shouldAdd)
                {
                    // Device-level items are keyed by the device type id, which
                    // AddCapabilitiesSectionToGrid matches against the section's owner type id.
                    filter.Add(new CapabilityFilterItem(CapabilityFilterItem.DeviceTypeId, masterCapability));
                }
            }

            // Calculate common streams and stream capabilities
            foreach (VideoOS.Common.Integration.Definition.StreamDefinition masterStream in master.Streams)
            {
                bool foundAllStreams = true;
                foreach (VideoOS.Common.Integration.Definition.CapabilityDefinition masterCapability in masterStream.Capabilities)
                {
                    bool shouldAdd = true;

                    VideoOS.Common.Integration.Definition.TypeContent masterTypeContent = masterCapability.TypeDefinition.GetActiveTypeContent();
                    for (int i = 1; i < deviceDefinitions.Count; ++i)
                    {
                        VideoOS.Common.Integration.Definition.StreamDefinition refStreamDefinition = FindSimilarStream(deviceDefinitions[i], masterStream);
                        if (refStreamDefinition == null)
                        {
                            // A stream missing from any other device stops the whole stream scan,
                            // not just this stream: the outer loop is left too, so later master
                            // streams are never examined.
                            foundAllStreams = false; // Abort
                            shouldAdd = false; // Abort
                            break;
                        }

                        if (!CollectionHasSimilarCapability(refStreamDefinition.Capabilities, masterCapability, masterTypeContent))
                        {
                            shouldAdd = false;
                            break;
                        }
                    }

                    // Abort higher up if linked streams weren't found
                    if (!foundAllStreams)
                        break;

                    if (shouldAdd)
                    {
                        // Stream items are keyed by the stream reference id so they only match the
                        // stream section with that id.
                        filter.Add(new CapabilityFilterItem(masterStream.ReferenceId, masterCapability));
                    }
                }
            }

            return filter;
        }

        /// <summary>
        /// Search for Stream Definition in supplied device definition by reference id
        /// </summary>
        /// <param name="refDeviceDefinition"></param>
        /// <param name="masterStream"></param>
        /// <returns>The Stream Definition in refDeviceDefinition with the same reference id as masterStream - otherwise null</returns>
        private static VideoOS.Common.Integration.Definition.StreamDefinition FindSimilarStream(VideoOS.Common.Integration.Definition.DeviceDefinition refDeviceDefinition, VideoOS.Common.Integration.Definition.StreamDefinition masterStream)
        {
            if (refDeviceDefinition.Streams.Count > 0)
            {
                foreach (VideoOS.Common.Integration.Definition.StreamDefinition refStream in refDeviceDefinition.Streams)
                {
                    // Reference ids are compared case-insensitively, so ids differing only in
                    // letter case count as the same stream.
                    if (string.Compare(refStream.Base.referenceid, masterStream.Base.referenceid, true) == 0)
                        return refStream;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks if supplied capability collection has a matching capability.
        /// 
        /// A matching capability is one with the same type reference id and
        /// equal data ranges or enumeration values depending on capability data type.
        /// </summary>
        /// <param name="refCapabilities"></param>
        /// <param name="masterCapability"></param>
        /// <param name="masterTypeContent"></param>
        /// <returns></returns>
        private static bool CollectionHasSimilarCapability(
            VideoOS.Common.Integration.Definition.CapabilitiesCollection refCapabilities,
            VideoOS.Common.Integration.Definition.CapabilityDefinition masterCapability, VideoOS.Common.Integration.Definition.TypeContent masterTypeContent)
        {
            foreach (VideoOS.Common.Integration.Definition.CapabilityDefinition refCapability in refCapabilities)
                if (masterCapability.TypeDefinition.ReferenceId == refCapability.TypeDefinition.ReferenceId)
                {
                    try
                    {
                        // A master without an active type content never matches anything.
                        if (masterTypeContent == null)
                            return false;

                        VideoOS.Common.Integration.Definition.TypeContent refTypeContent = refCapability.TypeDefinition.GetActiveTypeContent();

                        if (refTypeContent == null)
                            return false;

                        // The switch is on the master's type name, but both sides must still
                        // report the same kind; a data master against an enumeration reference
                        // yields false rather than a range comparison.
                        switch (masterTypeContent.ParentTypeDefinition.typename)
                        {
                            case VideoOS.Common.Integration.Definition.Schema.typename.data:
                                // Both must be data - otherwise return false
                                if (!masterTypeContent.IsData || !refTypeContent.IsData)
                                    return false;

                                if (VideoOS.Common.Integration.Definition.DataContentDefinition.HasIdenticalRanges(masterTypeContent.AsData, refTypeContent.AsData))
                                    return true;

                                // Ranges differ for this reference capability; the loop goes on to
                                // any further capability in the collection with the same reference
                                // id.
                                break;

                            case VideoOS.Common.Integration.Definition.Schema.typename.enumeration:
                                // Both must be enumerations - otherwise return false
                                if (!masterTypeContent.IsEnumeration || !refTypeContent.IsEnumeration)
                                    return false;

                                if (VideoOS.Common.Integration.Definition.EnumerationContentDefinition.HasIdenticalRanges(masterTypeContent.AsEnumeration, refTypeContent.AsEnumeration))
                                    return true;

                                break;

                            // Only data and enumeration types can be compared; any other type
                            // never counts as shared.
                            default:
                                return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception while comparing one candidate is logged and the search
                        // continues with the next capability, so a failing entry counts as no
                        // match rather than aborting the filter.
                        Trace.WriteLine("Failed to check if master capability exists in reference capabilities collection. Error\n" + ex.ToString());
                    }
                }

            return false;
        }

        // Lookup table for mapping unique reference id's to the propertyspec
        private Dictionary<string, PropertySpec> specs = new Dictionary<string, PropertySpec>();

        /// <summary>
        /// gets or sets a IDriverSettings that is used for storage of modified settings in a PropertyGrid
        /// </summary>
        public PropertyGridHelper(DriverSettings settings)
        {
            _settings = settings;
        }

        void PropertyBag_GetValue(object sender, PropertySpecEventArgs e)
        {
            // The stored value is read by the internal section and capability name set in
            // AddCapabilityPropertySpec, not by the display name.
            string code = _settings.Get(e.Property.InternalCategory, e.Property.InternalName);

            TagInfo tagInfo = (TagInfo)e.Property.Tag;

            //assert property type is identical to the value passed in
            if (tagInfo.TypeContent.IsData)
            {
                e.Value = VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(tagInfo.TypeContent.ParentTypeDefinition.datatype, code);
            }
            else if (tagInfo.TypeContent.IsEnumeration)
            {
                // Decode enum value defined in xml definition to internal bitmask enum using the XML names, unless an exception is thrown
                try
                {
                    // Enumeration values are stored by name and shown by display name; a stored
                    // value that cannot be resolved is shown as empty instead of failing the grid.
                    e.Value = VideoOS.Common.Integration.Definition.DefinitionUtility.ResolveDisplayNameEnum(tagInfo.TypeContent.AsEnumeration.Base, code);
                }
                catch (Exception)
                {
                    e.Value = null;
                }
            }
        }

        void PropertyBag_SetValue(object sender, PropertySpecEventArgs e)
        {
            string enc = string.Empty;

            TagInfo tagInfo = (TagInfo)e.Property.Tag;

            if (tagInfo.TypeContent.IsData)
            {
                // Data values are written with the invariant culture so the stored text does not
                // depend on the user's locale.
                enc = Convert.ToString(e.Value, CultureInfo.InvariantCulture);
                _settings.CreateOrUpdate(e.Property.InternalCategory, e.Property.InternalName, enc, tagInfo.CapabilityType.ReferenceId.ToString());
            }
            else if (tagInfo.TypeContent.IsEnumeration)
            {
                // The grid holds the display name; it is turned back into the enumeration name
                // before storing, the reverse of the conversion in PropertyBag_GetValue.
                enc = VideoOS.Common.Integration.Definition.DefinitionUtility.ResolveNameFromDisplayNameEnum(tagInfo.TypeContent.AsEnumeration.Base, e.Value.ToString());
                _settings.CreateOrUpdate(e.Property.InternalCategory, e.Property.InternalName, enc, tagInfo.CapabilityType.ReferenceId.ToString());
            }
        }

        /// <summary>
        /// Populates a PropertyBag with hardware capabilities.
        /// </summary>
        ///<param name="pb">The PropertyBag</param>
        /// <param name="hardwareDefinition">The hardwareDefinition that corresponds to the driver settings managed by this helper instance.</param>
        ///<param name="capFilters">A filter list. If not null only capabilities specified in the this argument
        /// will be added as properties to the property grid. If set to null absolutely all capabilities as specified by the hardware definition will be added.</param>
        public void SetPropertyGridBag(PropertyBag pb, VideoOS.Common.Integration.Definition.HardwareDefinition hardwareDefinition, List<CapabilityFilterItem> capFilters)
        {
            if (pb == null) throw new ArgumentNullException("pb");
            if (hardwareDefinition == null) throw new ArgumentNullException("hardwareDefinition");

            // Each call attaches the handlers again; calling SetPropertyGridBag twice on the same
            // bag makes every get and set run twice.
            pb.GetValue += new EventHandler<PropertySpecEventArgs>(PropertyBag_GetValue);
            pb.SetValue += new EventHandler<PropertySpecEventArgs>(PropertyBag_SetValue);

            SectionInformation secHardwareInfo = new SectionInformation(
                                            hardwareDefinition.Hwid.Text,
                                            VideoOS.Administration.Controls.Properties.Forms.SectionGeneral,
                                            CapabilityFilterItem.HardwareTypeId);

            AddCapabilitiesSectionToGrid(pb, secHardwareInfo, hardwareDefinition.Capabilities, capFilters);
        }

        /// <summary>
        /// Populates a PropertyBag with device capabilities, as well as device streams and their capabilities when applicable
        /// </summary>
        ///<param name="pb">The PropertyBag</param>
        /// <param name="deviceDefinition">The deviceDefinition that corresponds to the driver settings managed by this helper instance.</param>
        ///<param name="capFilters">A filter list. If not null only capabilities specified in the this argument
        /// will be added as properties to the property grid. If set to null absolutely all capabilities as specified by the device definition will be added.</param>
        public void SetPropertyGridBag(PropertyBag pb, VideoOS.Common.Integration.Definition.DeviceDefinition deviceDefinition, List<CapabilityFilterItem> capFilters)
        {
            if (pb == null) throw new ArgumentNullException("pb");
            if (deviceDefinition == null) throw new ArgumentNullException("deviceDefinition");

            pb.GetValue += new EventHandler<PropertySpecEventArgs>(PropertyBag_GetValue);
            pb.SetValue += new EventHandler<PropertySpecEventArgs>(PropertyBag_SetValue);

            SectionInformation secDeviceInfo = new SectionInformation(
                                            deviceDefinition.Hwid.Text,
                                            VideoOS.Administration.Controls.Properties.Forms.SectionGeneral,
                                            CapabilityFilterItem.DeviceTypeId);

            AddCapabilitiesSectionToGrid(pb, secDeviceInfo, deviceDefinition.Capabilities, capFilters);

            // Add stream sections to the grid
            foreach (VideoOS.Common.Integration.Definition.StreamDefinition streamDefinition in deviceDefinition.Streams)
            {
                SectionInformation secStreamInfo = new SectionInformation(
                                                streamDefinition.Hwid.Text,
                                                streamDefinition.DisplayNameResolved,
                                                streamDefinition.ReferenceId);

                AddCapabilitiesSectionToGrid(pb, secStreamInfo, streamDefinition.Capabilities, capFilters);
            }

            // Add metadata item sections to the grid
            foreach (VideoOS.Common.Integration.Definition.MetadataItemDefinition metadataDefinition in deviceDefinition.MetadataItems)
            {
                SectionInformation secMetadataItemInfo = new SectionInformation(
                                                metadataDefinition.Hwid.Text,
                                                metadataDefinition.DisplayNameResolved,
                                                metadataDefinition.ReferenceId);

                AddCapabilitiesSectionToGrid(pb, secMetadataItemInfo, metadataDefinition.Capabilities, capFilters);
            }
        }

        /// <summary>
        /// Populates a PropertyBag with eventdefinition capabilities.
        /// </summary>
        /// <param name="pb">The PropertyBag</param>
        /// <param name="eventDefinition">The eventdefinition that corresponds to the driver settings managed by this helper instance.</param>
        /// <param name="eventIndex">Index in sequence of event definitions within this event group.</param>
        /// <param name="capFilters">A filter list. If not null only capabilities specified in the this argument
        /// will be added as properties to the property grid. If set to null absolutely all capabilities as specified by the event definition will be added.</param>
        public void SetPropertyGridBag(PropertyBag pb, VideoOS.Common.Integration.Definition.EventDefinition eventDefinition, int eventIndex, List<CapabilityFilterItem> capFilters)
        {
            if (pb == null) throw new ArgumentNullException("pb");
            if (eventDefinition == null) throw new ArgumentNullException("eventDefinition");

            pb.GetValue += new EventHandler<PropertySpecEventArgs>(PropertyBag_GetValue);
            pb.SetValue += new EventHandler<PropertySpecEventArgs>(PropertyBag_SetValue);

            SectionInformation secHardwareInfo = new SectionInformation(
                                            eventDefinition.Hwid.Text + "|" + eventIndex.ToString(CultureInfo.InvariantCulture),
                                            VideoOS.Administration.Controls.Properties.Forms.SectionGeneral,
                                            CapabilityFilterItem.EventTypeId);

            AddCapabilitiesSectionToGrid(pb, secHardwareInfo, eventDefinition.Capabilities, capFilters);
        }

        private void AddCapabilitiesSectionToGrid(PropertyBag pb, SectionInformation sectionInfo, VideoOS.Common.Integration.Definition.CapabilitiesCollection capabilitiesCollection, List<CapabilityFilterItem> capFilters)
        {
            foreach (VideoOS.Common.Integration.Definition.CapabilityDefinition capability in capabilitiesCollection)
            {
                // Do not add capabilities that has not active types.
                if (capability.TypeDefinition.ReferenceId == VideoOS.Common.Integration.Definition.TypeReferenceIds.EventSource ||
                    capability.TypeDefinition.ReferenceId == VideoOS.Common.Integration.Definition.TypeReferenceIds.EventUserData)
                    continue;

                // Do not add capabilities that aren't manually whitelisted when a filter list has been supplied.
                bool shouldAdd = true;

                // With a filter, a capability is shown only if an item has the same type reference
                // id and the same owner id as this section.
                if (capFilters != null)
                {
                    bool containsFilterItem = false;
                    foreach (CapabilityFilterItem filterItem in capFilters)
                    {
                        if (capability.TypeDefinition.ReferenceId == filterItem.CapabilityDefinition.TypeDefinition.ReferenceId &&
                            sectionInfo.OwnerTypeId == filterItem.ReferenceId)
                        {
                            containsFilterItem = true;
                            break;
                        }
                    }

                    shouldAdd = containsFilterItem;
                }

                // Add the capability
                if (shouldAdd)
                    AddCapabilityPropertySpec(pb, sectionInfo, capability);
            }
        }

        private void AddCapabilityPropertySpec(PropertyBag pb, SectionInformation sectionInfo, VideoOS.Common.Integration.Definition.CapabilityDefinition capability)
        {
            // Hidden types and types with no active content are skipped without adding a property.
            if (!capability.TypeDefinition.Visible)
                return;

            VideoOS.Common.Integration.Definition.TypeContent capabilityTypeContent = capability.TypeDefinition.GetActiveTypeContent();

            if (capabilityTypeContent == null)
                return;

            PropertySpec pspec;

            if (capabilityTypeContent.IsData)
            {
                object value = null;

                if (capabilityTypeContent.AsData.Base.defaultvalue != null)
                {
                    value = VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.defaultvalue);
                }

                // Only int and double get range converters; any other data type is shown as a
                // plain property with no description or limits.
                Type clrType = capabilityTypeContent.ResolveClrType();

                if (clrType == typeof(int))
                {
                    pspec = GetPropertySpecForInt(sectionInfo, capability, capabilityTypeContent, clrType, value);
                }
                else if (clrType == typeof(double))
                {
                    pspec = GetPropertySpecForDouble(sectionInfo, capability, capabilityTypeContent, clrType, value);
                }
                else
                {
                    string description = "";
                    pspec = new PropertySpec(capability.TypeDefinition.DisplayNameResolved, clrType, sectionInfo.SectionName, description, value);
                }


                // Tag for identification this is used for interpreting the value change in the PropertyBag events.
                pspec.Tag = new TagInfo(capabilityTypeContent, capability.TypeDefinition);
            }
            else if (capabilityTypeContent.IsEnumeration)
            {
                pspec = GetPropertySpecForEnumeration(sectionInfo, capability, capabilityTypeContent);

                if (pspec == null)
                    return;
            }
            else
            {
                return;
            }

            var attrCollection = new List<Attribute>();

            // Check if the capability is read-only
            bool defAccess = capability.TypeDefinition.Access == VideoOS.Common.Integration.Definition.Schema.access.read;
            // A ReadOnlyAttribute is always added, set false for writable capabilities, replacing
            // any attributes on the spec.
            attrCollection.Add(new ReadOnlyAttribute(defAccess));

            pspec.Attributes = attrCollection.ToArray();

            // Adding this lookup-table as reference for the PropertySpec value-change event
            pspec.InternalCategory = sectionInfo.InternalSectionName;
            pspec.InternalName = capability.Name;

            pb.Properties.Add(pspec);

            // The lookup key is the internal section name followed by the upper-cased type
            // reference id, for example section "X" and id "ab" give "XAB"; a second capability
            // with the same type in the same section overwrites the earlier entry.
            specs[pspec.InternalCategory + ((TagInfo)pspec.Tag).CapabilityType.ReferenceId.ToString().ToUpper(CultureInfo.InvariantCulture)] = pspec;
        }

        private static PropertySpec GetPropertySpecForDouble(SectionInformation sectionInfo, VideoOS.Common.Integration.Definition.CapabilityDefinition capability, VideoOS.Common.Integration.Definition.TypeContent capabilityTypeContent, Type clrType, object defaultValue)
        {
            // Get range as strings
            string minDescription, maxDescription;
            GetMinMaxDescriptionStrings(capabilityTypeContent, out minDescription, out maxDescription);

            // Get range as actual values
            double lowerBoundary = double.MinValue, upperBoundary = double.MaxValue, resolution = double.NaN, defaultDouble = double.NaN;

            if (capabilityTypeContent.AsData.Base.minvalue != null)
                lowerBoundary = (double)VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.minvalue);

            if (capabilityTypeContent.AsData.Base.maxvalue != null)
                upperBoundary = (double)VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.maxvalue);

            if (capabilityTypeContent.AsData.Base.resolution != null)
                resolution = (double)VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.resolution);

            if (capabilityTypeContent.AsData.Base.defaultvalue != null)
                defaultDouble = (double)VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.defaultvalue);

            // Define property grid description
            string propertyDescription;

            // Resolution NaN or 0 means no step, so the description without resolution is used.
            if (double.IsNaN(resolution) || resolution == 0)
            {
                propertyDescription = string.Format(CultureInfo.CurrentCulture, Properties.Forms.PropertyGridDoubleDescription, minDescription, maxDescription);
            }
            else
            {
                propertyDescription = string.Format(CultureInfo.CurrentCulture, Properties.Forms.PropertyGridDoubleDescriptionWithResolution, minDescription, maxDescription, resolution);
            }

            // Create PropertySpec with custom type converter for the range
            PropertySpec pspec = new PropertySpec(capability.TypeDefinition.DisplayNameResolved, clrType, sectionInfo.SectionName, propertyDescription, defaultValue, "", typeof(DoubleRange));

            // Create range class from type converter
            DoubleRange.RegisterRangeForProperty(pspec, lowerBoundary, upperBoundary, resolution, defaultDouble);

            return pspec;
        }

        private static PropertySpec GetPropertySpecForInt(SectionInformation sectionInfo, VideoOS.Common.Integration.Definition.CapabilityDefinition capability, VideoOS.Common.Integration.Definition.TypeContent capabilityTypeContent, Type clrType, object defaultValue)
        {
            // Get range as strings
            string minDescription, maxDescription;
            GetMinMaxDescriptionStrings(capabilityTypeContent, out minDescription, out maxDescription);

            // Get range as actual values
            int lowerBoundary = int.MinValue, upperBoundary = int.MaxValue, resolution = 1, defaultInt = 0;

            if (capabilityTypeContent.AsData.Base.minvalue != null)
                lowerBoundary = (int)VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.minvalue);

            if (capabilityTypeContent.AsData.Base.maxvalue != null)
                upperBoundary = (int)VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.maxvalue);

            if (capabilityTypeContent.AsData.Base.resolution != null)
                resolution = (int)VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.resolution);

            if (capabilityTypeContent.AsData.Base.defaultvalue != null)
                defaultInt = (int)VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.defaultvalue);

            // Define property grid description
            string propertyDescription;

            // A resolution of 1 is every integer, so the plain description is used; any other step
            // is shown in the text.
            if (resolution == 1)
                propertyDescription = string.Format(CultureInfo.CurrentCulture, Properties.Forms.PropertyGridIntDescription, minDescription, maxDescription);
            else
                propertyDescription = string.Format(CultureInfo.CurrentCulture, Properties.Forms.PropertyGridIntDescriptionWithResolution, minDescription, maxDescription, resolution);

            // Create PropertySpec with custom type converter for the range
            PropertySpec pspec = new PropertySpec(capability.TypeDefinition.DisplayNameResolved, clrType, sectionInfo.SectionName, propertyDescription, defaultValue, "", typeof(IntRange));

            // Create range class from type converter
            IntRange.RegisterRangeForProperty(pspec, lowerBoundary, upperBoundary, resolution, defaultInt);

            return pspec;
        }

        private static PropertySpec GetPropertySpecForEnumeration(SectionInformation sectionInfo, VideoOS.Common.Integration.Definition.CapabilityDefinition capability, VideoOS.Common.Integration.Definition.TypeContent capabilityTypeContent)
        {
            // An enumeration without values gets no property at all.
            if (capabilityTypeContent.AsEnumeration.Base.value == null)
                return null;

            List<string> enumerationValues = new List<string>();
            List<string> displayNames = new List<string>();

            // If no listed value matches the default name, the raw default text is kept as the
            // shown default.
            string defaultDisplayName = capabilityTypeContent.AsEnumeration.Base.defaultvalue;

            // Fill the enumerationValues.
            foreach (VideoOS.Common.Integration.Definition.Schema.enumValueType valueEntry in capabilityTypeContent.AsEnumeration.GetActiveEnumerationValues())
            {
                // AAC choices of the audio codec are left out unless the AAC audio feature is
                // licensed; if that leaves nothing, no property is added.
                if (capability.TypeDefinition.ReferenceId.Equals(VideoOS.Common.Integration.Definition.TypeReferenceIds.AudioCodec)
                    && VideoOS.Common.Integration.Definition.DefinitionUtility.IsValueTypeAac(valueEntry)
                    && !StaticApp.App.FeatureManager.IsFeatureLicensed("AACAudioSupport"))
                {
                    continue;
                }

                enumerationValues.Add(valueEntry.name);
                displayNames.Add(valueEntry.displayname.Resolve());

                // Match the default value
                if (capabilityTypeContent.AsEnumeration.Base.defaultvalue == valueEntry.name)
                {
                    defaultDisplayName = valueEntry.displayname.Resolve();
                }
            }

            // Check if enumeration has no applicable values and exit (if so).
            if (enumerationValues.Count == 0)
                return null;

            // Create property grid description
            PropertySpec pspec = new PropertySpec(capability.TypeDefinition.DisplayNameResolved, typeof(string), sectionInfo.SectionName, "", defaultDisplayName, "", typeof(EnumList));

            // Create the enumeration descriptor
            EnumList.RegisterValuesForProperty(pspec, enumerationValues.ToArray(), displayNames.ToArray());

            // Set tag to TypeContent data for identification, used for interpreting the value change in the PropertyBag events
            pspec.Tag = new TagInfo(capabilityTypeContent, capability.TypeDefinition);

            return pspec;
        }

        private static void GetMinMaxDescriptionStrings(VideoOS.Common.Integration.Definition.TypeContent capabilityTypeContent, out string minDescription, out string maxDescription)
        {
            // A missing bound is described as "-".
            minDescription = "-";
            maxDescription = "-";

            if (capabilityTypeContent.AsData.Base.minvalue != null)
                minDescription = Convert.ToString(VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.minvalue));

            if (capabilityTypeContent.AsData.Base.maxvalue != null)
                maxDescription = Convert.ToString(VideoOS.Common.Integration.Definition.DefinitionUtility.DecodeTypedValue(capabilityTypeContent.ParentTypeDefinition.datatype, capabilityTypeContent.AsData.Base.maxvalue));
        }
    }
}
