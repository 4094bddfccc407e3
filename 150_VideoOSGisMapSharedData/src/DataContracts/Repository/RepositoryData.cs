/*
 * Base repository entry with a Guid, a name, a note and raw data bytes. The KnownType list lets
 * DataContractSerializer accept the file, CAD, image and shape-file subclasses wherever
 * RepositoryData is declared, such as UpdateRepositoryParams.Key.
 */
using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Repository
{
    [KnownType(typeof(FileRepositoryData))]
    [KnownType(typeof(CADRepositoryData))]
    [KnownType(typeof(ImageRepositoryData))]
    [KnownType(typeof(ShapeFileRepositoryData))]
    [ClassDataProperty("RepositoryData")]
    public class RepositoryData: IUnknownDataProperties
    {
        [DataProperty]
        [JsonProperty("id")]
        public Guid Id { get; set; }
        [DataProperty]
        [JsonProperty("name")]
        public string Name { get; set; }

        [DataProperty]
        [JsonProperty("note")]
        public string Note { get; set; }

        /// <summary>
        /// Newtonsoft writes this byte array under "data" as a base64 string.
        /// </summary>
        [DataProperty]
        [JsonProperty("data")]
        public byte[] Data { get; set; }

        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }

        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance => new UnknownRepositoryData();
    }
}
