/*
 * Holds the audio part of a stream request (encoding, sampling rate, bits per sample and channel
 * count) on top of the shared StreamParams fields, and moves it between a Command and typed
 * values. Every audio setter records its field in the inherited _paramMask. InitFromCommand
 * rebuilds that mask while reading the command's input dictionary, and ConvertToCommand lets the
 * base class write its keys before adding the audio keys. InitFromAnother copies from another
 * instance, and the CompareTo overloads order instances by the base fields first and then by the
 * four audio fields, limited to the bits of a given mask.
 */
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
    {
    /// <summary>
    /// Both the non-generic and the generic IComparable implementations end in the mask-aware
    /// CompareTo with the All mask, so ordering an AudioParams list compares every audio field.
    /// </summary>
    public class AudioParams : StreamParams, System.IComparable, IComparable<AudioParams>
        {
        /// <summary>
        /// Protected, unlike the other three fields, so derived classes can write it directly; such
        /// a write bypasses the setter and leaves the AudioEncoding mask bit unset.
        /// </summary>
        protected StreamParamsHelper.AudioEncoding _audioEncoding;
        private uint _audioSamplingRate;
        private uint _audioBitsPerSample;
        private uint _audioChannelsNumber;

        #region Adding Push to everyone
        /// <summary>
        /// Id that serves as new approach to turn ON talking to all servers form PU at once,
        /// When this id is sent as ItemId the server that recognize that ID with proper talk feature,
        /// Turn on his talking and turn ON all others talking servers from list od related ids
        /// </summary>
        public static Guid PushToAllId { get { return Guid.Parse("{46B04F44-662A-4FCB-91C7-1CACDBFC37A0}"); } }
        /// <summary>
        /// Like PushToAllId, parsed from a fixed string on every read, so each access yields an
        /// equal Guid that can be compared with ==.
        /// </summary>
        public static Guid PushToAllCameraRelatedId { get { return Guid.Parse("{81E25EFE-206C-476A-8FD7-3709202AB439}"); } }
        #endregion

        /// <summary>
        /// Each audio setter ORs its own bit into the inherited _paramMask, so the mask records
        /// that a field was assigned even when the value is zero; no setter ever clears a bit.
        /// </summary>
        public StreamParamsHelper.AudioEncoding AudioEncoding
            {
            get { return _audioEncoding; }
            set
                {
                _audioEncoding = value;
                _paramMask |= (uint)StreamParamsHelper.AudioParamMask.AudioEncoding;
                }
            }

        public uint AudioSamplingRate
            {
            get { return _audioSamplingRate; }
            set
                {
                _audioSamplingRate = value;
                _paramMask |= (uint)StreamParamsHelper.AudioParamMask.AudioSamplingRate;
                }
            }
        public uint AudioBitsPerSample
            {
            get { return _audioBitsPerSample; }
            set
                {
                _audioBitsPerSample = value;
                _paramMask |= (uint)StreamParamsHelper.AudioParamMask.AudioBitsPerSample;
                }
            }
        public uint AudioChannelsNumber
            {
            get { return _audioChannelsNumber; }
            set
                {
                _audioChannelsNumber = value;
                _paramMask |= (uint)StreamParamsHelper.AudioParamMask.AudioChannelsNumber;
                }
            }

        public AudioParams() : base() { }
        public AudioParams(Command tCommand, uint unMaskToCheck = (uint)StreamParamsHelper.AudioParamMask.All, bool bRequest = true) : base(tCommand, unMaskToCheck, bRequest) { }
        /// <summary>
        /// True only when every bit of tMask is present: passing AudioEncoding | AudioSamplingRate
        /// returns false if only the encoding was set.
        /// </summary>
        public bool CheckForMask(StreamParamsHelper.AudioParamMask tMask)
            {
            return (ParamMask & (uint)tMask) == (uint)tMask;
            }
        /// <summary>
        /// The audio dictionary is taken from the command before the base class reads its own
        /// fields, and unMaskToCheck and bRequest are forwarded unchanged to the base call and to
        /// each audio conversion.
        /// </summary>
        public override void InitFromCommand(Command tCommand, uint unMaskToCheck = 1023u, bool bRequest = true)
            {
            try
                {
                // Clears the mask first so that bits from an earlier assignment do not survive and
                // the mask reflects only this command.
                _paramMask = 0;
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                base.InitFromCommand(tCommand, unMaskToCheck, bRequest);

                // The encoding text is parsed through EnumsHelper.EnumConverter, while the three
                // numeric fields use Convert.ToUInt32.
                ConvertParameter(dictInputParams, "AudioEncoding", ref _audioEncoding, (uint)StreamParamsHelper.AudioParamMask.AudioEncoding, EnumsHelper.EnumConverter<StreamParamsHelper.AudioEncoding>, unMaskToCheck, bRequest);

                ConvertParameter(dictInputParams, "AudioSamplingRate", ref _audioSamplingRate, (uint)StreamParamsHelper.AudioParamMask.AudioSamplingRate, Convert.ToUInt32, unMaskToCheck, bRequest);
                ConvertParameter(dictInputParams, "AudioChannelsNumber", ref _audioChannelsNumber, (uint)StreamParamsHelper.AudioParamMask.AudioChannelsNumber, Convert.ToUInt32, unMaskToCheck, bRequest);
                ConvertParameter(dictInputParams, "AudioBitsPerSample", ref _audioBitsPerSample, (uint)StreamParamsHelper.AudioParamMask.AudioBitsPerSample, Convert.ToUInt32, unMaskToCheck, bRequest);
                }
            catch (Exception ex)
                {
                // Failures are logged and not rethrown, so fields converted before the failing
                // step keep their new values and the remaining fields keep their old ones.
                Log.Logger.Instance.Log(LogContent.Error, "AudioParams.InitFromDict", ex.Message);
                }
            }

        /// <summary>
        /// The base class writes its parameters into the command first, and then the dictionary
        /// view is taken, edited with the audio keys, and converted back into the command.
        /// </summary>
        public override void ConvertToCommand(ref Command tCommand)
            {
            try
                {
                base.ConvertToCommand(ref tCommand);

                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // CameraId is dropped from the input. ItemId is dropped as well when ItemsIds has
                // entries, because those ids are appended below as separate parameters.
                dictInputParams.Remove("CameraId");
                if (ItemsIds?.Count > 0)
                    {
                    dictInputParams.Remove("ItemId");
                    }

                // The encoding is written as its Description text through
                // EnumsHelper.GetDescription, not as the enum's number.
                ConvertParameterTo(dictInputParams, "AudioEncoding", _audioEncoding, (uint)StreamParamsHelper.AudioParamMask.AudioEncoding, x => EnumsHelper.GetDescription(x));
                ConvertParameterTo(dictInputParams, "AudioChannelsNumber", _audioChannelsNumber, (uint)StreamParamsHelper.AudioParamMask.AudioChannelsNumber);
                ConvertParameterTo(dictInputParams, "AudioBitsPerSample", _audioBitsPerSample, (uint)StreamParamsHelper.AudioParamMask.AudioBitsPerSample);
                ConvertParameterTo(dictInputParams, "AudioSamplingRate", _audioSamplingRate, (uint)StreamParamsHelper.AudioParamMask.AudioSamplingRate);

                // A Dictionary holds one value per key, so the dictionary is converted back before
                // the loop appends one "ItemId" Parameter per entry, which lets several ItemId
                // parameters coexist.
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);

                foreach (var item in ItemsIds)
                    {
                    tCommand.InputParams.Add(new Parameter("ItemId", item.ToString()));
                    }
                }
            catch (Exception ex)
                {
                Log.Logger.Instance.Log(LogContent.Error, "AudioParams.ConvertToCommand", ex.Message);
                }
            }
        /// <summary>
        /// Picks the copy at run time: an AudioParams argument gets the audio fields copied as
        /// well, and any other StreamParams gets only the base copy.
        /// </summary>
        public override void InitFromAnother(StreamParams tAnother)
            {
            AudioParams tAudio = tAnother as AudioParams;
            if (tAudio != null)
                {
                // tAudio's static type is AudioParams, so overload resolution chooses the typed
                // overload below rather than calling this method again.
                InitFromAnother(tAudio);
                return;
                }
            base.InitFromAnother(tAnother);
            }

        /// <summary>
        /// Copies the base fields first and then the four audio fields; each SetField call receives
        /// this object's field, the source field, the matching mask bit and this object's mask by
        /// reference.
        /// </summary>
        public void InitFromAnother(AudioParams tAnother)
            {
            base.InitFromAnother(tAnother);

            tAnother.SetField(ref _audioEncoding, ref tAnother._audioEncoding, (uint)StreamParamsHelper.AudioParamMask.AudioEncoding, ref _paramMask);
            tAnother.SetField(ref _audioSamplingRate, ref tAnother._audioSamplingRate, (uint)StreamParamsHelper.AudioParamMask.AudioSamplingRate, ref _paramMask);
            tAnother.SetField(ref _audioBitsPerSample, ref tAnother._audioBitsPerSample, (uint)StreamParamsHelper.AudioParamMask.AudioBitsPerSample, ref _paramMask);
            tAnother.SetField(ref _audioChannelsNumber, ref tAnother._audioChannelsNumber, (uint)StreamParamsHelper.AudioParamMask.AudioChannelsNumber, ref _paramMask);
            }
        /// <summary>
        /// Fields are compared in a fixed order (base fields, encoding, sampling rate, bits per
        /// sample, channels), and the first non-zero result is returned; each step is also passed
        /// unMaskToCheck and its field's bit.
        /// </summary>
        public int CompareTo(AudioParams other, uint unMaskToCheck)
            {
            if (other == null)
                {
                // A null other sorts before any instance, so a non-null instance compares greater.
                return 1;
                }
            int nCompare = base.CompareTo(other, unMaskToCheck);
            if (nCompare != 0)
                {
                return nCompare;
                }
            // The encoding is compared through its integer value, so the order follows the enum's
            // numbers rather than its names.
            ParamsHelper.CompareCheck(ref nCompare, (int)AudioEncoding, (int)other.AudioEncoding, Utilities.Math.CompareE, unMaskToCheck, (uint)StreamParamsHelper.AudioParamMask.AudioEncoding);
            if (nCompare != 0)
                {
                return nCompare;
                }
            ParamsHelper.CompareCheck(ref nCompare, AudioSamplingRate, other.AudioSamplingRate, Utilities.Math.CompareE, unMaskToCheck, (uint)StreamParamsHelper.AudioParamMask.AudioSamplingRate);
            if (nCompare != 0)
                {
                return nCompare;
                }
            ParamsHelper.CompareCheck(ref nCompare, AudioBitsPerSample, other.AudioBitsPerSample, Utilities.Math.CompareE, unMaskToCheck, (uint)StreamParamsHelper.AudioParamMask.AudioBitsPerSample);
            if (nCompare != 0)
                {
                return nCompare;
                }
            ParamsHelper.CompareCheck(ref nCompare, AudioChannelsNumber, other.AudioChannelsNumber, Utilities.Math.CompareE, unMaskToCheck, (uint)StreamParamsHelper.AudioParamMask.AudioChannelsNumber);
            return nCompare;
            }
        /// <summary>
        /// The "as" cast turns any non-AudioParams argument into null, which then compares as 1.
        /// </summary>
        public int CompareTo(object other)
            {
            return CompareTo(other as AudioParams);
            }
        public int CompareTo(AudioParams other)
            {
            return CompareTo(other, (uint)StreamParamsHelper.AudioParamMask.All);
            }
        }
    }
