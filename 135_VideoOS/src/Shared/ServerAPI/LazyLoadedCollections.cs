/*
 * Defines Guid-keyed collections for recorders, hardware and several device kinds, so an item can
 * be fetched by its id through the indexer as well as by position. Each subclass only tells
 * KeyedCollection which id to use as the key, and adding a second item with the same id throws an
 * ArgumentException.
 */
using System;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    internal class RecorderCollection : KeyedCollection<Guid, Recorder>
    {
        /// <summary>
        /// Recorders are keyed by RecorderId and hardware by HardwareId, while every device
        /// collection uses DeviceId; the key is read when an item is added, so changing an item's
        /// id afterwards leaves the lookup stale.
        /// </summary>
        protected override Guid GetKeyForItem(Recorder recorder)
        {
            return recorder.RecorderId;
        }
    }

    internal class CameraCollection : KeyedCollection<Guid, Camera>
    {
        protected override Guid GetKeyForItem(Camera camera)
        {
            return camera.DeviceId;
        }
    }

    internal class OutputCollection : KeyedCollection<Guid, Output>
    {
        protected override Guid GetKeyForItem(Output output)
        {
            return output.DeviceId;
        }
    }

    internal class InputCollection : KeyedCollection<Guid, Input>
    {
        protected override Guid GetKeyForItem(Input input)
        {
            return input.DeviceId;
        }
    }

    internal class MicrophoneCollection : KeyedCollection<Guid, Microphone>
    {
        protected override Guid GetKeyForItem(Microphone microphone)
        {
            return microphone.DeviceId;
        }
    }

    internal class SpeakerCollection : KeyedCollection<Guid, Speaker>
    {
        protected override Guid GetKeyForItem(Speaker speaker)
        {
            return speaker.DeviceId;
        }
    }

    internal class MetadataCollection : KeyedCollection<Guid, MetadataDevice>
    {
        protected override Guid GetKeyForItem(MetadataDevice metadata)
        {
            return metadata.DeviceId;
        }
    }
        
    internal class HardwareCollection : KeyedCollection<Guid, Hardware>
    {
        protected override Guid GetKeyForItem(Hardware hardware)
        {
            return hardware.HardwareId;
        }
    }
}
