/*
 * A plugin's Guid, name and icon bytes, together with the DrarivelKindData kinds it offers, each
 * under a camelCase JSON name.
 */
using System;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Drarivel
{
    [ClassDataProperty("DrarivelPluginData")]
    public class DrarivelPluginData: IUnknownDataProperties
    {
        [DataProperty]
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [DataProperty]
        [JsonProperty("name")]
        public string Name { get; set; }

        [DataProperty]
        [JsonProperty("icon")]
        public byte[] Icon { get; set; }

        /// <summary>
        /// ClassDataPropertyUtil accepts this property because DrarivelKindData carries a
        /// ClassDataProperty tag, so the kinds stay in its property map.
        /// </summary>
        [DataProperty]
        [JsonProperty("kinds")]
        public DrarivelKindData[] Kinds { get; set; }

        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }

        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance => new UnknownDrarivelPluginData();
    }
}
