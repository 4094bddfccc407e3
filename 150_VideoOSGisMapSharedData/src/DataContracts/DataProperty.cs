/*
 * Self-describing name, type and value node; NestedProperties lets nodes form a tree, and Value is
 * typed as object.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "DataProperty", Namespace = GisMapCommand.NS)]
    [KnownType("GetKnownTypes")]
    public class DataProperty : IExtensibleDataObject
    {
        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public string DataType { get; set; }

        [DataMember()]
        public object Value { get; set; }

        [DataMember()]
        public DataProperty[] NestedProperties { get; set; }

        /// <summary>
        /// Set by the serializer to hold members it does not recognise, so they survive a read and
        /// write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        private static IEnumerable<System.Type> GetKnownTypes()
        {
            return new List<System.Type>()
            {
                typeof (EmptyDataPropertyArray),
                typeof (NullDataPropertyArray),
                typeof(bool[]),
                typeof(byte[]),
                typeof(char[]),
                typeof(decimal[]),
                typeof(double[]),
                typeof(float[]),
                typeof(int[]),
                typeof(long[]),
                typeof(sbyte[]),
                typeof(short[]),
                typeof(uint[]),
                typeof(ulong[]),
                typeof(ushort[]),
                typeof(string[]),
                typeof(System.Guid[]),
                typeof(System.DateTime[]),
                typeof(System.TimeSpan[])
            };
        }
    }
}
