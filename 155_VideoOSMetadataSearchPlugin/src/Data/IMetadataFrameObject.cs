/*
 * One object in a frame: its ID, the frame timestamp, its shape, and a Try-style lookup of the
 * values stored under a property name.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    interface IMetadataFrameObject
    {
        string ID { get; }

        DateTime FrameTimeStamp { get; }

        IMetadataBoundingShape BoundingShape { get; }

        bool TryGetProperties(string propertyName, out IEnumerable<string> values);
    }
}
