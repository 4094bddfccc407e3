// Stand-in for SharpDX.MediaFoundation (Media Foundation is Windows-only): attribute stores and keys.
using System;
using System.Collections.Generic;

namespace SharpDX.MediaFoundation
{
    /// <summary>
    /// A named attribute of a media object.
    /// </summary>
    public class MediaAttributeKey
    {
        public MediaAttributeKey(Guid guid, Type type, string name)
        {
            Guid = guid;
            Type = type;
            Name = name;
        }

        public Guid Guid { get; }

        public Type Type { get; }

        public string Name { get; }
    }

    /// <summary>
    /// An object holding attributes by GUID.
    /// </summary>
    public class MediaAttributes : ComObject
    {
        /// <summary>
        /// Values live in a managed dictionary with no native object behind them, unlike SharpDX,
        /// where the store is a native Media Foundation attribute store.
        /// </summary>
        private readonly Dictionary<Guid, object> _values = new Dictionary<Guid, object>();

        public MediaAttributes() : base(IntPtr.Zero)
        {
        }

        public int Count => _values.Count;

        public object Get(Guid guidKey)
        {
            object value;
            if (!_values.TryGetValue(guidKey, out value))
                throw new SharpDXException(unchecked((int)0xC00D36E6), "Attribute not found");
            return value;
        }

        /// <summary>
        /// The value is kept exactly as given, whatever its type, whereas a Media Foundation
        /// attribute store holds only a fixed set of value kinds such as integers, doubles, GUIDs,
        /// strings and blobs.
        /// </summary>
        public void Set<T>(Guid guidKey, T value) => _values[guidKey] = value;

        public void Set<T>(MediaAttributeKey guidKey, T value) => _values[guidKey.Guid] = value;
    }

    public static class MediaTypeAttributeKeys
    {
        public static readonly MediaAttributeKey MajorType = new MediaAttributeKey(new Guid("48eba18e-f8c9-4687-bf11-0a74c9f96a8f"), typeof(Guid), "MajorType");
        public static readonly MediaAttributeKey Subtype = new MediaAttributeKey(new Guid("f7e34c9a-42e8-4714-b74b-cb29d72c35e5"), typeof(Guid), "Subtype");
        public static readonly MediaAttributeKey UserData = new MediaAttributeKey(new Guid("b6bc765f-4c3b-40a4-bd51-2535b66fe09d"), typeof(byte[]), "UserData");
        public static readonly MediaAttributeKey AudioBitsPerSample = new MediaAttributeKey(new Guid("f2deb57f-40fa-4764-aa33-ed4f2d1ff669"), typeof(int), "AudioBitsPerSample");
        public static readonly MediaAttributeKey AudioNumChannels = new MediaAttributeKey(new Guid("37e48bf5-645e-4c5b-89de-ada9e29b696a"), typeof(int), "AudioNumChannels");
        public static readonly MediaAttributeKey AudioSamplesPerSecond = new MediaAttributeKey(new Guid("5faeeae7-0290-4c31-9e8a-c534f68d9dba"), typeof(int), "AudioSamplesPerSecond");
        public static readonly MediaAttributeKey AudioBlockAlignment = new MediaAttributeKey(new Guid("322de230-9eeb-43bd-ab7a-ff412251541d"), typeof(int), "AudioBlockAlignment");
        public static readonly MediaAttributeKey AudioPreferWaveformatex = new MediaAttributeKey(new Guid("a901aaba-e037-458a-bdf6-545be2074042"), typeof(int), "AudioPreferWaveformatex");
        public static readonly MediaAttributeKey AudioAvgBytesPerSecond = new MediaAttributeKey(new Guid("1aab75c8-cfef-451c-ab95-ac034b8e1731"), typeof(int), "AudioAvgBytesPerSecond");
        public static readonly MediaAttributeKey Compressed = new MediaAttributeKey(new Guid("3afd0cee-18f2-4ba5-a110-8bea502e1f92"), typeof(int), "Compressed");
        public static readonly MediaAttributeKey AllSamplesIndependent = new MediaAttributeKey(new Guid("c9173739-5e56-461c-b713-46fb995cb95f"), typeof(int), "AllSamplesIndependent");
    }

    public static class SampleAttributeKeys
    {
        public static readonly MediaAttributeKey CleanPoint = new MediaAttributeKey(new Guid("9cdf01d8-a0f0-43ba-b077-eaa06cbd728a"), typeof(int), "CleanPoint");
    }

    public static class TopologyNodeAttributeKeys
    {
        public static readonly MediaAttributeKey NoshutdownOnRemove = new MediaAttributeKey(new Guid("14932f9c-9087-4bb4-8412-5167145cbe04"), typeof(int), "NoshutdownOnRemove");
    }

    public static class MediaTypeGuids
    {
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00aa00389b71");
    }
}
