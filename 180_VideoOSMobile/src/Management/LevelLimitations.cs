/*
 * Describes one performance limitation level: a CPU threshold, an optional bandwidth threshold, an
 * FPS limit, a video type with its image size, a name and an active flag. Settings live under
 * "LimitationsLevel…" keys followed by the level index. CompareTo orders levels by CPU, then
 * bandwidth, FPS, video type and active flag, so a sort puts levels in ascending CPU order.
 * ImageSize is derived from VideoTypeLimit through VideoDefinitions.VideoSize and is recomputed
 * after loading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.Management
{
    public class LevelLimitations : IComparable<LevelLimitations>
    {
        private bool _bActivated;
        private string _name;
        private int _cpuThreshold = 0;
        /// <summary>
        /// Null means no bandwidth threshold is set.
        /// </summary>
        private int? _bandwidthThreshold;
        private int _limitFPS = 0;
        private int _levelNumber = 0;
        private VideoType _imageSizeLimit;

        /// <summary>
        /// This is changed only by the VideoTypeLimit setter and stays Size.Empty until a known
        /// type is assigned.
        /// </summary>
        public Size ImageSize { get; private set; }

        public int CPUThreshold
        {
            get { return _cpuThreshold; }
            set { _cpuThreshold = value; }
        }

        public int? Bandwidth
        {
            get { return _bandwidthThreshold; }
            set { _bandwidthThreshold = value; }
        }

        public int FPS
        {
            get { return _limitFPS; }
            set { _limitFPS = value; }
        }

        public string Name
        {
            get { return _name; }
        }

        public bool Enabled
        {
            get { return _bActivated; }
            set { _bActivated = value; }
        }

        public VideoType VideoTypeLimit
        {
            get { return _imageSizeLimit; }
            set
            {
                _imageSizeLimit = value;
                // A type missing from VideoSize leaves ImageSize at its previous value.
                if (VideoDefinitions.VideoSize.ContainsKey(value))
                {
                    ImageSize = VideoDefinitions.VideoSize[value];
                }
            }
        }

        public int LevelNumber
        {
            get { return _levelNumber; }
        }

        public LevelLimitations()
        {
        }

        /// <summary>
        /// Only the level number is set here; the thresholds stay 0, the bandwidth null and the
        /// name null.
        /// </summary>
        public LevelLimitations(int levelNumber)
        {
            _levelNumber = levelNumber;
        }

        public LevelLimitations(int cpuThreshold, int? bandwidthThreshold, int limitFPS, VideoType type, int levelNumber = 0, string name = "", bool bActivated = true)
        {
            _cpuThreshold = cpuThreshold;
            _bandwidthThreshold = bandwidthThreshold;
            _limitFPS = limitFPS;
            // The property is used rather than the field so that ImageSize is computed.
            VideoTypeLimit = type;
            _name = name;
            _levelNumber = levelNumber;
            _bActivated = bActivated;
        }

        public void InitFromConfig(Dictionary<string, string> item, int nIndex)
        {
            DictionaryHelper.InitFromSettings(ref _cpuThreshold, item, nIndex, "LimitationsLevelCPU", new DictionaryHelper.Convertion<int>(Int32.Parse));
            DictionaryHelper.InitFromSettings(ref _name, item, nIndex, "LimitationsLevelName", x => x);
            // A missing key keeps the current value. Text that is not an integer, including "",
            // becomes null instead.
            DictionaryHelper.InitFromSettings(ref _bandwidthThreshold, item, nIndex, "LimitationsLevelBandwidth", new NullableConverter<int>(Int32.TryParse).TryParse);
            DictionaryHelper.InitFromSettings(ref _limitFPS, item, nIndex, "LimitationsLevelFPS", new DictionaryHelper.Convertion<int>(Int32.Parse));
            // Enum.Parse accepts the member name that WriteToConfig stores, and it also accepts a
            // number.
            DictionaryHelper.InitFromSettings(ref _imageSizeLimit, item, nIndex, "LimitationsLevelSize", x => (VideoType)Enum.Parse(typeof(VideoType), x));
            DictionaryHelper.InitFromSettings(ref _bActivated, item, nIndex, "LimitationsLevelActive", new DictionaryHelper.Convertion<bool>(Boolean.Parse));
            // InitFromSettings writes the field directly, so the value is reassigned through the
            // setter to bring ImageSize in line with it.
            VideoTypeLimit = _imageSizeLimit;
        }

        /// <summary>
        /// The level index is passed in rather than taken from LevelNumber. Bools are written as
        /// "True" or "False", and the video type by enum name.
        /// </summary>
        public void WriteToConfig(Item item, int nIndex)
        {
            item.Properties.SetProperty("LimitationsLevelCPU", nIndex, _cpuThreshold);
            // A null threshold is written as "", because ToString on an empty int? returns "". On
            // reading, "" fails TryParse and comes back as null.
            item.Properties.SetProperty("LimitationsLevelBandwidth", nIndex, _bandwidthThreshold);
            item.Properties.SetProperty("LimitationsLevelFPS", nIndex, _limitFPS);
            item.Properties.SetProperty("LimitationsLevelActive", nIndex, _bActivated);
            item.Properties.SetProperty("LimitationsLevelSize", nIndex, _imageSizeLimit);
            item.Properties.SetProperty("LimitationsLevelName", nIndex, _name);
        }

        /// <summary>
        /// other must be non-null. For example, CPU 50 against 70 gives -1. With equal CPU, a
        /// bandwidth of null against 1000 gives -1. Name and LevelNumber are not compared, so two
        /// levels that differ only there compare as 0.
        /// </summary>
        public int CompareTo(LevelLimitations other)
        {
            int compareValue = 0;
            compareValue = _cpuThreshold.CompareTo(other.CPUThreshold);
            if (compareValue == 0)
            {
                if (_bandwidthThreshold == null && other.Bandwidth == null)
                {
                    compareValue = 0;
                }
                else if (_bandwidthThreshold != null && other.Bandwidth != null)
                {
                    compareValue = _bandwidthThreshold.Value.CompareTo(other.Bandwidth.Value);
                }
                else
                {
                    // A null bandwidth sorts before a non-null one.
                    compareValue = _bandwidthThreshold == null ? -1 : 1;
                }
            }
            if (compareValue == 0)
            {
                compareValue = _limitFPS.CompareTo(other.FPS);
            }
            if (compareValue == 0)
            {
                compareValue = _imageSizeLimit.CompareTo(other.VideoTypeLimit);
            }
            if (compareValue == 0)
            {
                // An inactive level sorts before an active one when everything else is equal.
                compareValue = _bActivated.CompareTo(other.Enabled);
            }

            return compareValue;
        }
    }
}
