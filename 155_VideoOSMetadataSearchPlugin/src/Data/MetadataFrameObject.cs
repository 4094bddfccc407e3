/*
 * One object extracted from a frame: its ObjectId text, the frame timestamp, its bounding shape,
 * and a map from each property name to its values. Lookups go through TryGetProperties, and
 * HasProperties tells DeviceProfile whether any property path matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    class MetadataFrameObject : IMetadataFrameObject
    {
        private readonly IReadOnlyDictionary<string, IEnumerable<string>> _properties;

        #region Constructor

        /// <summary>
        /// id may be empty when the node had no ObjectId, and boundingShape is then null; only the
        /// property map is required.
        /// </summary>
        public MetadataFrameObject(string id, DateTime frameTimeStamp, IReadOnlyDictionary<string, IEnumerable<string>> properties, IMetadataBoundingShape boundingShape)
        {
            ID = id;
            FrameTimeStamp = frameTimeStamp;
            _properties = properties ?? throw new ArgumentNullException(nameof(properties));
            BoundingShape = boundingShape;
        }

        #endregion

        #region Properties

        public string ID { get; }

        public DateTime FrameTimeStamp { get; }

        public IMetadataBoundingShape BoundingShape { get; }

        #endregion

        public bool TryGetProperties(string propertyName, out IEnumerable<string> values)
        {
            // When the name is missing, values is set to null and false is returned.
            bool returnValue = _properties.TryGetValue(propertyName, out var input);
            values = input;

            return returnValue;
        }

        public bool HasProperties()
        {
            return _properties.Count > 0;
        }

        #region Operator overrides

        /// <summary>
        /// Property values are compared in order with SequenceEqual, so [a, b] and [b, a] differ;
        /// ID, timestamp and bounding shape must also be equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var metadataObject = obj as MetadataFrameObject;
            return metadataObject != null && _properties.Keys.All(a => metadataObject._properties.ContainsKey(a) && _properties[a].SequenceEqual(metadataObject._properties[a])) &&
                   ID == metadataObject.ID &&
                   FrameTimeStamp == metadataObject.FrameTimeStamp &&
                   EqualityComparer<IMetadataBoundingShape>.Default.Equals(BoundingShape, metadataObject.BoundingShape);
        }

        public override int GetHashCode()
        {
            int hashCode = 804315183;
            hashCode = hashCode * -1521134295 + EqualityComparer<IReadOnlyDictionary<string, IEnumerable<string>>>.Default.GetHashCode(_properties);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ID);
            hashCode = hashCode * -1521134295 + FrameTimeStamp.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<IMetadataBoundingShape>.Default.GetHashCode(BoundingShape);
            return hashCode;
        }
        #endregion
    }
}
