/*
 * A kind with its own Guid, the Guid of a parent kind, a name and raw icon bytes; no JSON names
 * are set here.
 */
using System;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Drarivel
{
    [ClassDataProperty("DrarivelKindData")]
    public class DrarivelKindData : IUnknownDataProperties
    {
        [DataProperty]
        public Guid Id { get; set; }

        [DataProperty]
        public Guid ParentKind { get; set; }

        [DataProperty]
        public string Name { get; set; }

        [DataProperty]
        public byte[] Icon { get; set; }

        /// <summary>
        /// This property has no DataProperty tag, so ClassDataPropertyUtil leaves it out of the
        /// property map it builds.
        /// </summary>
        public DataProperty[] UnknownData { get; set; }

        IUnknownClassData IUnknownInstance.UnknownInstance => new UnknownDrarivelKindData();
    }
}
