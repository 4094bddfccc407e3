/*
 * Converts view group and custom setting objects between two forms: one holds its payload as an
 * XML string, the other as a parsed XmlDocument. Each outer converter copies the info member
 * across and hands the data member to the matching data converter. The two directions mirror each
 * other. A null input at either level yields null rather than an exception. Text is parsed only
 * toward the XmlDocument side, and the reverse direction serializes it with OuterXml.
 */
using System.Xml;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Helpers for converting between internal proxy classes.
    /// </summary>
    public static class ConvertInternalProxyClasses
    {
        /// <summary>
        /// Convert from internal ViewGroup to ViewGroup.
        /// </summary>
        public static ViewGroup ConvertToViewGroup(ViewGroupInternal viewGroupInternal)
        {
            // A null wrapper returns null before ViewGroupData is touched, so callers must handle
            // a null result.
            if (viewGroupInternal == null) { return null; }
            return new ViewGroup()
            {
                ViewGroupInfo = viewGroupInternal.ViewGroupInfo,
                ViewGroupData = ConvertToViewGroupData(viewGroupInternal.ViewGroupData)
            };
        }
        /// <summary>
        /// Convert internal ViewGroupData to ViewGroupData.
        /// </summary>
        public static ViewGroupData ConvertToViewGroupData(ViewGroupInternalData viewGroupInternalData)
        {
            if (viewGroupInternalData == null) { return null; }
            var result = new ViewGroupData();
            result.DataVersion = viewGroupInternalData.DataVersion;
            result.XmlVersion = viewGroupInternalData.XmlVersion;
            // A null or empty string skips parsing and leaves ViewGroupDataXml unset, which
            // matters because LoadXml throws on empty input. Malformed non-empty text still throws
            // XmlException from LoadXml, and nothing here catches it.
            if (!string.IsNullOrEmpty(viewGroupInternalData.ViewGroupDataXml))
            {
                var doc = new XmlDocument(); doc.LoadXml(viewGroupInternalData.ViewGroupDataXml);
                result.ViewGroupDataXml = doc;
            }
            return result;
        }
        /// <summary>
        /// Convert from ViewGroup to internal ViewGroupInternal.
        /// </summary>
        public static ViewGroupInternal ConvertToViewGroupInternal(ViewGroup viewGroup)
        {
            if (viewGroup == null) { return null; }
            // This is the inverse of ConvertToViewGroup, and the info member is assigned without
            // change in both directions.
            return new ViewGroupInternal()
            {
                ViewGroupInfo = viewGroup.ViewGroupInfo,
                ViewGroupData = ConvertToViewGroupInternalData(viewGroup.ViewGroupData)
            };
        }
        /// <summary>
        /// Convert ViewGroupData to internal ViewGroupInternalData.
        /// </summary>
        public static ViewGroupInternalData ConvertToViewGroupInternalData(ViewGroupData viewGroupData)
        {
            if (viewGroupData == null) { return null; }
            var result = new ViewGroupInternalData();
            result.DataVersion = viewGroupData.DataVersion;
            result.XmlVersion = viewGroupData.XmlVersion;
            // OuterXml serializes the whole document, root element included. A round trip
            // therefore turns an empty string into no document and then into an unset string, so
            // "" does not come back as "".
            if (viewGroupData.ViewGroupDataXml != null) { result.ViewGroupDataXml = viewGroupData.ViewGroupDataXml.OuterXml; }
            return result;
        }

        /// <summary>
        /// Convert from internal CustomSettingInternal to CustomSetting.
        /// </summary>
        public static CustomSetting ConvertToCustomSetting(CustomSettingInternal customSettingInternal)
        {
            // Follows the same null-in, null-out pattern as the view group converters, with the
            // data part delegated.
            if (customSettingInternal == null) { return null; }
            return new CustomSetting()
            {
                CustomSettingInfo = customSettingInternal.CustomSettingInfo,
                CustomSettingData = ConvertToCustomSettingData(customSettingInternal.CustomSettingData)
            };
        }
        /// <summary>
        /// Convert internal CustomSettingData to CustomSettingData.
        /// </summary>
        public static CustomSettingData ConvertToCustomSettingData(CustomSettingInternalData customSettingInternalData)
        {
            if (customSettingInternalData == null) { return null; }
            var result = new CustomSettingData();
            result.DataVersion = customSettingInternalData.DataVersion;
            // Unlike view group data, custom setting data carries only DataVersion beside the XML,
            // so no XmlVersion is copied. Empty text is skipped and malformed text throws, as with
            // view groups.
            if (!string.IsNullOrEmpty(customSettingInternalData.CustomSettingDataXml))
            {
                var doc = new XmlDocument(); doc.LoadXml(customSettingInternalData.CustomSettingDataXml);
                result.CustomSettingDataXml = doc;
            }
            return result;
        }
        /// <summary>
        /// Convert from CustomSetting to internal CustomSettingInternal.
        /// </summary>
        public static CustomSettingInternal ConvertToCustomSettingInternal(CustomSetting customSetting)
        {
            if (customSetting == null) { return null; }
            return new CustomSettingInternal()
            {
                CustomSettingInfo = customSetting.CustomSettingInfo,
                CustomSettingData = ConvertToCustomSettingInternalData(customSetting.CustomSettingData)
            };
        }
        /// <summary>
        /// Convert CustomSettingData to internal CustomSettingInternalData.
        /// </summary>
        public static CustomSettingInternalData ConvertToCustomSettingInternalData(CustomSettingData customSettingData)
        {
            if (customSettingData == null) { return null; }
            var result = new CustomSettingInternalData();
            result.DataVersion = customSettingData.DataVersion;
            // A null document leaves CustomSettingDataXml unset, which mirrors the empty-string
            // skip in ConvertToCustomSettingData.
            if (customSettingData.CustomSettingDataXml != null) { result.CustomSettingDataXml = customSettingData.CustomSettingDataXml.OuterXml; }
            return result;
        }
    }
}
