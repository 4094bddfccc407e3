/*
 * Builds view layout data in two ways: the predefined list copies the shared component's known
 * layouts, and a custom layout is made by deserializing an XML definition and pairing it with a
 * name and a GUID group.
 */
namespace VideoOS.Common.CommandApi
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    using VideoOS.RemoteClient.Data.ViewLayout;

    /// <summary>
    /// Provides functionality for working with ViewLayout.
    /// </summary>
    public static partial class ViewLayoutHelper
    {
        /// <summary>
        /// The predefined (built-in) view layouts: those of the shared component's known view layouts.
        /// </summary>
        public static List<ViewLayoutData> CreatePredefinedViewLayoutData()
        {
            // The list constructor copies the values, so callers can change the returned list
            // without touching the known-layouts collection.
            return new List<ViewLayoutData>(new VideoOS.Common.SharedComponent.Data.KnownViewLayouts().Values);
        }

        private static ViewLayoutData AddCustomViewLayout(string groupId, string definition, string name)
        {
            var group = new ViewLayoutGroup();
            // A null or malformed groupId throws here, before any XML is read.
            group.Id = new Guid(groupId);

            var deserializer = new XmlSerializer(typeof(ViewLayout));

            var stringReader = new StringReader(definition);
            var textReader = new XmlTextReader(stringReader);
            // With DTDs prohibited, a definition containing a DTD makes deserialization throw
            // rather than process it.
            textReader.DtdProcessing = DtdProcessing.Prohibit;
            var viewlayout = deserializer.Deserialize(textReader) as ViewLayout;
            textReader.Close();
            stringReader.Close();

            var retval = new ViewLayoutData(null, name, viewlayout, group);
            return retval;
        }
    }
}
