/*
 * Holds the two Carousel command parameters, a command value and a video id, and tracks in a bit
 * mask which of them hold a value. Values arrive either through the property setters, which each
 * set their own bit, or through InitFromCommand, which clears the mask and reads both from the
 * command's input dictionary through the shared ParamsHelper routines. ConvertToCommand writes
 * them back into a command's input parameters, handing the current mask to the helper.
 * CheckForMask lets callers confirm that the values they need are present before using them.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class CarouselParams
    {
        private CarouselParamsHelper.CarouselCommands _carouselCommand;
        /// <summary>
        /// Bit field of parameters that hold a value; setters OR in their bit, so setting a
        /// property twice leaves the mask unchanged.
        /// </summary>
        private uint _paramMask;
        private Guid _videoId;

        public CarouselParamsHelper.CarouselCommands CarouselCommand
        {
            get => _carouselCommand;
            set
            {
                _carouselCommand = value;
                _paramMask |= (uint)CarouselParamsHelper.ParamMask.CarouselCommand;
            }
        }
        public Guid VideoId
        {
            get => _videoId;
            set
            {
                _videoId = value;
                _paramMask |= (uint)CarouselParamsHelper.ParamMask.VideoId;
            }
        }
        public uint ParamMask => _paramMask;

        public CarouselParams()
        {
            InternalInit();
        }

        /// <summary>
        /// The default mask to check covers both parameters, so a command lacking either one is
        /// checked against both.
        /// </summary>
        public CarouselParams(Command Command, uint unMaskToCheck = (uint)(CarouselParamsHelper.ParamMask.VideoId | CarouselParamsHelper.ParamMask.CarouselCommand))
        {
            InternalInit();
            InitFromCommand(Command, unMaskToCheck);
        }

        /// <summary>
        /// Resets the mask and marks the command as Unknown, so a fresh instance reports no
        /// parameters as present.
        /// </summary>
        private void InternalInit ()
        {
            _paramMask = 0;
            _carouselCommand = CarouselParamsHelper.CarouselCommands.Unknown;
        }

        /// <summary>
        /// Read complete command params
        /// </summary>
        /// <param name="command"></param>
        /// <param name="unMaskToCheck"></param>
        /// <returns></returns>
        public CarouselParams InitFromCommand(Command command, uint unMaskToCheck = (uint)(CarouselParamsHelper.ParamMask.VideoId | CarouselParamsHelper.ParamMask.CarouselCommand))
        {
            try
            {
                // Clearing the mask first keeps bits from earlier setters or a previous read from
                // surviving into this result.
                _paramMask = 0;
                // A null command throws here; the catch below logs it and the mask stays 0.
                Dictionary<string, string> dictInputParams = command.GetDictionary(Command.ParamsType.Input);

                ConvertParameter(dictInputParams,
                    "CarouselCommand",
                    ref _carouselCommand,
                    CarouselParamsHelper.ParamMask.CarouselCommand,
                    EnumsHelper.EnumConverter<CarouselParamsHelper.CarouselCommands>,
                    unMaskToCheck,
                    false);

                ConvertParameter(dictInputParams,
                    "VideoId",
                    ref _videoId,
                    CarouselParamsHelper.ParamMask.VideoId,
                    ParamsHelper.GuidConvertion,
                    unMaskToCheck,
                    false);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "CarouselParams.InitFromCommand", ex.Message);
            }
            // Errors are logged rather than thrown, so callers must inspect ParamMask to learn
            // what was actually read.
            return this;
        }

        /// <summary>
        /// Update complete command params in order that are available resp. set by the CarouselParams instance.
        /// </summary>
        /// <param name="command"></param>
        public CarouselParams ConvertToCommand(ref Command command)
        {
            try
            {
                // The dictionary is built from the input parameters before values are added, and
                // ConvertFromDictionary then writes it back.
                command.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = command.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dictInputParams, "VideoId",
                    _videoId,
                    CarouselParamsHelper.ParamMask.VideoId);

                ConvertParameterTo(dictInputParams, "CarouselCommand",
                    _carouselCommand,
                    CarouselParamsHelper.ParamMask.CarouselCommand);

                command.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "CarouselParams.ConvertToCommand", ex.Message);
            }
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, CarouselParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, CarouselParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            // The mask is passed by value, so writing a command never changes this instance's
            // mask.
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// True only if every bit in the mask is set; for example, asking for VideoId |
        /// CarouselCommand when only VideoId was set returns false.
        /// </summary>
        public bool CheckForMask(CarouselParamsHelper.ParamMask mask) { return (ParamMask & (uint)mask) == (uint)mask; }
    }
}
