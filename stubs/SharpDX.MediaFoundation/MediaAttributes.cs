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

    public class MediaAttributeKey<T> : MediaAttributeKey
    {
        public MediaAttributeKey(string guid, string name) : base(new Guid(guid), typeof(T), name)
        {
        }
    }

    /// <summary>
    /// An object holding attributes by GUID.
    /// </summary>
    public class MediaAttributes : ComObject
    {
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

        public T Get<T>(MediaAttributeKey<T> guidKey) => (T)Get(guidKey.Guid);

        public void Set<T>(Guid guidKey, T value) => _values[guidKey] = value;

        public void Set<T>(MediaAttributeKey<T> guidKey, T value) => _values[guidKey.Guid] = value;
    }

    public static class MediaTypeAttributeKeys
    {
        public static readonly MediaAttributeKey<Guid> MajorType = new MediaAttributeKey<Guid>("48eba18e-f8c9-4687-bf11-0a74c9f96a8f", "MajorType");
        public static readonly MediaAttributeKey<Guid> Subtype = new MediaAttributeKey<Guid>("f7e34c9a-42e8-4714-b74b-cb29d72c35e5", "Subtype");
        public static readonly MediaAttributeKey<byte[]> UserData = new MediaAttributeKey<byte[]>("b6bc765f-4c3b-40a4-bd51-2535b66fe09d", "UserData");
        public static readonly MediaAttributeKey<int> AudioBitsPerSample = new MediaAttributeKey<int>("f2deb57f-40fa-4764-aa33-ed4f2d1ff669", "AudioBitsPerSample");
        public static readonly MediaAttributeKey<int> AudioNumChannels = new MediaAttributeKey<int>("37e48bf5-645e-4c5b-89de-ada9e29b696a", "AudioNumChannels");
        public static readonly MediaAttributeKey<int> AudioSamplesPerSecond = new MediaAttributeKey<int>("5faeeae7-0290-4c31-9e8a-c534f68d9dba", "AudioSamplesPerSecond");
        public static readonly MediaAttributeKey<int> AudioBlockAlignment = new MediaAttributeKey<int>("322de230-9eeb-43bd-ab7a-ff412251541d", "AudioBlockAlignment");
        public static readonly MediaAttributeKey<int> AudioPreferWaveformatex = new MediaAttributeKey<int>("a901aaba-e037-458a-bdf6-545be2074042", "AudioPreferWaveformatex");
        public static readonly MediaAttributeKey<int> AudioAvgBytesPerSecond = new MediaAttributeKey<int>("1aab75c8-cfef-451c-ab95-ac034b8e1731", "AudioAvgBytesPerSecond");
        public static readonly MediaAttributeKey<int> Compressed = new MediaAttributeKey<int>("3afd0cee-18f2-4ba5-a110-8bea502e1f92", "Compressed");
        public static readonly MediaAttributeKey<int> AllSamplesIndependent = new MediaAttributeKey<int>("c9173739-5e56-461c-b713-46fb995cb95f", "AllSamplesIndependent");
    }

    public static class SampleAttributeKeys
    {
        public static readonly MediaAttributeKey<int> CleanPoint = new MediaAttributeKey<int>("9cdf01d8-a0f0-43ba-b077-eaa06cbd728a", "CleanPoint");
    }

    public static class TopologyNodeAttributeKeys
    {
        public static readonly MediaAttributeKey<int> NoshutdownOnRemove = new MediaAttributeKey<int>("14932f9c-9087-4bb4-8412-5167145cbe04", "NoshutdownOnRemove");
    }

    public static class MediaTypeGuids
    {
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00aa00389b71");
    }
}
