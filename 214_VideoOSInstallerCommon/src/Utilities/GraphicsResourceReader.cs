/*
 * Loads per-SKU, per-language picture, caption and text entries from .resx files into a nested
 * dictionary keyed by SKU then language. The constructor reads an en-US file first and then the
 * localized file, so localized entries overwrite en-US fields for the same SKU and language while
 * en-US fills the gaps. GetAllFromSku falls back to GetAllFromDefault, which prefers the SKU named
 * by the DefaultSku entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Common.Utilities
{
    public class GraphicsResourceReader
    {
        private const string PictureId = "Picture";
        private const string TextId = "Text";
        private const string CaptionId = "Caption";
        private const string DefaultSku = "DefaultSku";

        private readonly Dictionary<string, Dictionary<string, GraphicsValues>> _graphicsResources;
        private string _defaultSku;

        /// <summary>
        /// Counts SKU keys only; the DefaultSku entry is not stored in the dictionary.
        /// </summary>
        public int NumberOfSkus { get { return _graphicsResources.Count; } }

        /// <summary>
        /// Checks resourcesFileName, if this located. If not return fallbackResources
        /// </summary>
        /// <param name="resourcesFileName"></param>
        /// <param name="enUsGraphics"></param>
        public GraphicsResourceReader(string resourcesFileName, string enUsGraphics)
        {
            // A null or nonexistent resourcesFileName switches to the en-US file, since
            // File.Exists returns false for null; the localized read is then skipped because it
            // would repeat en-US.
            bool useFallBack = false;
            if (!File.Exists(resourcesFileName))
            {
                useFallBack = true;
                resourcesFileName = enUsGraphics;
            }

            if (string.IsNullOrEmpty(resourcesFileName))
                throw new ArgumentNullException("resourcesFileName");

            if (!File.Exists(resourcesFileName))
                throw new FileNotFoundException("GraphicsResourceReader: Specified resourcefile not found.", resourcesFileName);


            // Reachable only when the localized file exists; the reader then holds only localized
            // entries.
            if (!File.Exists(enUsGraphics))
                LogManager.Write("GraphicsResourceReader: Specified en-US original version does not exist.", System.Diagnostics.TraceEventType.Warning);

            _graphicsResources = new Dictionary<string, Dictionary<string, GraphicsValues>>();


            if (File.Exists(enUsGraphics))
                ReadResources(enUsGraphics);

            if (!useFallBack)
                ReadResources(resourcesFileName);
        }

        private void ReadResources(string resourcesFileName)
        {
            var resourceReader = new ResXResourceReader(resourcesFileName);
            var enumerator = resourceReader.GetEnumerator();
            while (enumerator.MoveNext())
                AddGraphics((string)enumerator.Key, (string)enumerator.Value);
        }

        /// <summary>
        /// Adds graphics from resourcefile into internal dictionary
        /// </summary>
        /// <param name="key">key in resourcefile</param>
        /// <param name="value">value in resourcefile</param>
        private void AddGraphics(string key, string value)
        {
            // The DefaultSku key is matched case-insensitively; a later file's entry replaces an
            // earlier one.
            if (String.Compare(key, DefaultSku, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                _defaultSku = value;
                return;
            }

            // Keys are split as sku_language_id, e.g. "A_en-US_Text" gives sku "A", language
            // "en-US", id "Text"; a key with fewer than two underscores throws
            // IndexOutOfRangeException.
            var splitkeys = key.Split('_');
            string sku = splitkeys[0];
            string language = splitkeys[1];
            string id = splitkeys[2];

            if (!_graphicsResources.ContainsKey(sku))
                _graphicsResources[sku] = new Dictionary<string, GraphicsValues>();

            if (!_graphicsResources[sku].ContainsKey(language))
                _graphicsResources[sku][language] = new GraphicsValues();

            // Ids are compared case-sensitively, and an unknown id still leaves an empty
            // GraphicsValues for its SKU and language.
            if (id == PictureId)
                _graphicsResources[sku][language].PictureName = value;
            else if (id == CaptionId)
                _graphicsResources[sku][language].Caption = value;
            else if (id == TextId)
                _graphicsResources[sku][language].Text = value;
        }

        public Dictionary<string, GraphicsValues> GetAllFromSku(string skuId)
        {
            if (!_graphicsResources.ContainsKey(skuId))
                return GetAllFromDefault();

            // The caller receives the stored dictionary itself, so changes to it alter the
            // reader's data.
            return _graphicsResources[skuId];
        }

        public Dictionary<string, GraphicsValues> GetAllFromDefault()
        {
            if (_graphicsResources.Count == 0)
                return new Dictionary<string, GraphicsValues>();

            if (_defaultSku != null && _graphicsResources.ContainsKey(_defaultSku))
                return _graphicsResources[_defaultSku];

            // Without a usable DefaultSku, the first SKU in the dictionary's enumeration order is
            // used.
            return _graphicsResources.First().Value;
        }
                
        public class GraphicsValues
        {
            public string Text { get; internal set; }
            public string Caption { get; internal set; }
            public string PictureName { get; internal set; }
        }

    }
}
