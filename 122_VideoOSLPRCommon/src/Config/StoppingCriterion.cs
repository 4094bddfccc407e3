/*
 * Carries seven values that bound plate recognition per frame, in two forms. StoppingCriterion
 * holds them in memory, and StoppingCriterionItemConfig reads and writes them through a string
 * property dictionary via ItemConfigBase with the prefix StoppingCriterion_. ApplyAll copies all
 * seven from any IStoppingCriterion and throws ArgumentException on null. The item config loads
 * each value lazily on first read and caches it, and its setters update both the cache and the
 * dictionary.
 */
using System;

namespace VideoOS.LPR.Common.Config
{
    public class StoppingCriterion : IStoppingCriterion
    {
        public float FrameRate { get; set; }
        public bool Interlaced { get; set; }
        public int MaxPlates { get; set; }
        public float DiscardRecognitionsBelow { get; set; }
        public int MaxTimePerFrame { get; set; }
        public float PartialRecognitionAvoidance { get; set; }
        public float StopRecognitionAbove { get; set; }

        public StoppingCriterion()
        {
        }

        public StoppingCriterion(IStoppingCriterion stoppingCriterion)
        {
            // Delegates to ApplyAll, so null throws ArgumentException.
            ApplyAll(stoppingCriterion);
        }

        public void ApplyAll(IStoppingCriterion stoppingCriterion)
        {
            if (stoppingCriterion == null)
                throw new ArgumentException("The parameter stoppingCriterion should not be null");

            MaxTimePerFrame = stoppingCriterion.MaxTimePerFrame;
            MaxPlates = stoppingCriterion.MaxPlates;
            DiscardRecognitionsBelow = stoppingCriterion.DiscardRecognitionsBelow;
            FrameRate = stoppingCriterion.FrameRate;
            Interlaced = stoppingCriterion.Interlaced;
            PartialRecognitionAvoidance = stoppingCriterion.PartialRecognitionAvoidance;
            StopRecognitionAbove = stoppingCriterion.StopRecognitionAbove;
        }
    }

    public class StoppingCriterionItemConfig : ItemConfigBase, IStoppingCriterion
    {
        /// <summary>
        /// Cached once read, so a value changed in the dictionary by other code after that is not
        /// picked up.
        /// </summary>
        private int? _maxTimePerFrame;
        private int? _maxPlates;
        private float? _discardRecognitionsBelow;
        private float? _frameRate;
        private bool? _interlaced;
        private float? _partialRecognitionAvoidance;
        private float? _stopRecognitionAbove;

        public int MaxTimePerFrame
        {
            get
            {
                // Stored under the key TimeLimit rather than the property name, with -1 returned
                // when absent.
                if (!_maxTimePerFrame.HasValue)
                    _maxTimePerFrame = GetProperty("TimeLimit", -1);

                return _maxTimePerFrame.Value;
            }
            set
            {
                _maxTimePerFrame = value;
                SetProperty("TimeLimit", value);
            }
        }

        public int MaxPlates
        {
            get
            {
                // MaxPlates defaults to 1 when the key is absent.
                if (!_maxPlates.HasValue)
                    _maxPlates = GetProperty("MaxPlates", 1);

                return _maxPlates.Value;
            }
            set
            {
                _maxPlates = value;
                SetProperty("MaxPlates", value);
            }
        }

        public float DiscardRecognitionsBelow
        {
            get
            {
                // Stored under RejectConfidence, with -1 as the default when no value exists.
                if (!_discardRecognitionsBelow.HasValue)
                    _discardRecognitionsBelow = GetProperty("RejectConfidence", -1f);

                return _discardRecognitionsBelow.Value;
            }
            set
            {
                _discardRecognitionsBelow = value;
                SetProperty("RejectConfidence", value);
            }
        }

        public float FrameRate
        {
            get
            {
                // Defaults to 4.0 when not configured.
                if (!_frameRate.HasValue)
                    _frameRate = GetProperty("FrameRate", 4.0f);

                return _frameRate.Value;
            }
            set
            {
                _frameRate = value;
                SetProperty("FrameRate", value);
            }
        }

        public bool Interlaced
        {
            get
            {
                if (!_interlaced.HasValue)
                    _interlaced = GetProperty("Interlaced", false);

                return _interlaced.Value;
            }
            set
            {
                _interlaced = value;
                SetProperty("Interlaced", value);
            }
        }

        public float PartialRecognitionAvoidance
        {
            get
            {
                // Defaults to 0.0 when not configured.
                if (!_partialRecognitionAvoidance.HasValue)
                    _partialRecognitionAvoidance = GetProperty("PartialRecognitionAvoidance", 0.0f);

                return _partialRecognitionAvoidance.Value;
            }
            set
            {
                _partialRecognitionAvoidance = value;
                SetProperty("PartialRecognitionAvoidance", value);
            }
        }

        public float StopRecognitionAbove
        {
            get
            {
                // Stored under MinConfidence, not the property name. Renaming the property must
                // leave this key alone so existing settings stay readable.
                if (!_stopRecognitionAbove.HasValue)
                    _stopRecognitionAbove = GetProperty("MinConfidence", -1f);

                return _stopRecognitionAbove.Value;
            }
            set
            {
                _stopRecognitionAbove = value;
                SetProperty("MinConfidence", value);
            }
        }

        /// <summary>
        /// Hands the dictionary and the prefix StoppingCriterion_ to ItemConfigBase. Nothing is
        /// read until a getter runs.
        /// </summary>
        public StoppingCriterionItemConfig(System.Collections.Generic.Dictionary<string, string> properties)
            : base(properties, "StoppingCriterion_")
        {
        }

        public void ApplyAll(IStoppingCriterion stoppingCriterion)
        {
            if (stoppingCriterion == null)
                throw new System.ArgumentException("The parameter stoppingCriterion should not be null");

            // Each assignment goes through a setter, so every value is written to the dictionary
            // under its mapped key, even when it equals the default.
            MaxTimePerFrame = stoppingCriterion.MaxTimePerFrame;
            MaxPlates = stoppingCriterion.MaxPlates;
            DiscardRecognitionsBelow = stoppingCriterion.DiscardRecognitionsBelow;
            FrameRate = stoppingCriterion.FrameRate;
            Interlaced = stoppingCriterion.Interlaced;
            PartialRecognitionAvoidance = stoppingCriterion.PartialRecognitionAvoidance;
            StopRecognitionAbove = stoppingCriterion.StopRecognitionAbove;
        }
    }
}
