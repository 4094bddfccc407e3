/*
 * Turns an XML description of performance counter categories into counter creation data grouped by
 * category. The constructor only loads the XML; Parse must then be called, and it walks each
 * Category element under the PerformanceCounters root, reading each child element as one counter
 * and filling the dictionary that Definitions exposes. A category or counter that fails to read is
 * passed to the error callback and skipped, so parsing continues with the rest.
 */
namespace VideoOS.Shared.PerformanceCounters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;

    public class Configuration
    {
        private XmlDocument _rootElement = new XmlDocument();
        /// <summary>
        /// Keys match on Name alone, so a second category with the same Name but different Help is
        /// a duplicate key.
        /// </summary>
        private readonly Dictionary<CounterCategory, IEnumerable<CounterCreationDataEx>> _creationData = new Dictionary<CounterCategory, IEnumerable<CounterCreationDataEx>>(new CategoryNameComparer());
        /// <summary>
        /// With no callback given, parse errors are discarded silently.
        /// </summary>
        private Action<Exception> ReportError = (exception) => { };

        public struct CounterCategory
        {
            public string Name;
            public string Help;

            /// <summary>
            /// Because keys compare only by Name, this lets callers look up Definitions with a
            /// plain category name string.
            /// </summary>
            public static implicit operator CounterCategory(string name)
            {
                return new CounterCategory { Name = name, Help = "" };
            }
        }

        /// <exception cref="ArgumentNullException"></exception>
        public Configuration(string xmlData, Action<Exception> reportErrorAction = null)
        {
            if (xmlData == null)
            {
                throw new ArgumentNullException(nameof(xmlData));
            }
            if (reportErrorAction != null)
            {
                ReportError = reportErrorAction;
            }
            // Malformed XML throws here; the error callback only covers Parse.
            _rootElement.LoadXml(xmlData);
        }

        /// <exception cref="ArgumentNullException"></exception>
        public Configuration(StreamReader xmlStream, Action<Exception> reportErrorAction = null)
        {
            if (xmlStream == null)
            {
                throw new ArgumentNullException(nameof(xmlStream));
            }
            if (reportErrorAction != null)
            {
                ReportError = reportErrorAction;
            }
            _rootElement.Load(xmlStream);
        }

        public void Parse()
        {
            // Clearing first lets Parse run again without duplicate-key failures from the previous
            // run.
            _creationData.Clear();
            // The path is relative to the document, so the root element must be
            // PerformanceCounters.
            ParseCategories(_rootElement.SelectNodes("PerformanceCounters/Category"));
        }

        /// <summary>
        /// Compares the keys of the internal dictionary that holds the available performance counter definitions by category name
        /// </summary>
        private class CategoryNameComparer : IEqualityComparer<CounterCategory>
        {
            public bool Equals(CounterCategory x, CounterCategory y)
            {
                return x.Name == y.Name;
            }

            public int GetHashCode(CounterCategory obj)
            {
                // Names from parsing are never null, since GetValue requires the Name attribute.
                return obj.Name.GetHashCode();
            }
        }

        private void ParseCategories(XmlNodeList categories)
        {
            // OfType skips comments and text nodes.
            foreach (var xmlElement in categories.OfType<XmlElement>())
            {
                try
                {
                    var categoryName = GetValue(xmlElement.Attributes, "Name");
                    var help = GetValue(xmlElement.Attributes, "Help", string.Empty);

                    // Counters are read before Add, so a duplicate category name fails at Add, is
                    // reported, and the first category with that name is kept.
                    var counterDataList = ParseCounters(xmlElement);
                    _creationData.Add(new CounterCategory { Name = categoryName, Help = help }, counterDataList);
                }
                catch (Exception ex)
                {
                    ReportError(ex);
                }
            }
        }

        private string GetValue(XmlAttributeCollection attributes, string attributeName, string fallbackValue = null)
        {
            var attribute = attributes[attributeName];
            // A missing attribute throws only when no fallback is given; a present but empty
            // attribute returns "" rather than the fallback.
            if (attribute == null && fallbackValue == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Attribute missing '{0}'.", attributeName));
            }
            var value = attribute?.Value;
            return value ?? fallbackValue;
        }

        /// <summary>
        /// The base class receives the title as its counter name, so Name is kept separately as the
        /// definition's own key.
        /// </summary>
        public class CounterCreationDataEx : CounterCreationData
        {
            public CounterCreationDataEx(string name, string title, string help, PerformanceCounterType type)
                : base(title, help, type)
            {
                Name = name;
            }
            public string Name { get; private set; }
        }

        private IEnumerable<CounterCreationDataEx> ParseCounters(XmlElement categoryElement)
        {
            var definitions = new List<CounterCreationDataEx>();
            // Every child element counts as a counter whatever its element name.
            foreach (var childNode in categoryElement.ChildNodes.OfType<XmlElement>())
            {
                var counterAttributes = childNode.Attributes;
                try
                {
                    // Type and Name are required; a missing Title falls back to Name, and a
                    // missing Help becomes empty.
                    var type = GetCounterType(GetValue(counterAttributes, "Type"));
                    var name = GetValue(counterAttributes, "Name");
                    definitions.Add(new CounterCreationDataEx(
                        name,
                        GetValue(counterAttributes, "Title", name),
                        GetValue(counterAttributes, "Help", string.Empty),
                        type
                        ));
                }
                catch (Exception ex)
                {
                    ReportError(ex);
                }
            }
            // A category with no valid counters still yields an empty list and is added.
            return definitions;
        }
        private PerformanceCounterType GetCounterType(string typeName)
        {
            // Matching ignores case, so "numberofitems32" gives NumberOfItems32; numeric strings
            // also parse.
            if (!Enum.TryParse(typeName, true, out PerformanceCounterType counterType))
            {
                throw new InvalidEnumArgumentException(string.Format(CultureInfo.InvariantCulture, "typeName: {0}", typeName));
            }
            return counterType;
        }

        /// <summary>
        /// Exposes the live dictionary, so a later Parse clears and refills what callers already
        /// hold.
        /// </summary>
        public IDictionary<CounterCategory, IEnumerable<CounterCreationDataEx>> Definitions => _creationData;

    }
}
