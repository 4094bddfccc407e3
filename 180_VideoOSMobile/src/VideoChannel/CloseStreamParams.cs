/*
 * Collects the video ids of streams to close, reading them from or writing them to a metachannel
 * Command as repeated "VideoId" input parameters. Ids only accumulate: the property setter and
 * InitFromCommand both append, and nothing clears the list. CheckParams reports a missing input
 * when no id has been collected.
 */
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.VideoChannel
{
    public class CloseStreamParams
    {
        /// <summary>
        /// Gets active video ids.
        /// </summary>
        public IEnumerable<Guid> VideoIds
        {
            // Returns the live internal list, not a copy.
            get { return _videoIds; }
            set
            {
                // The setter appends to the existing ids rather than replacing them. A null value
                // throws when foreach enumerates it.
                foreach (var id in value)
                {
                    _videoIds.Add(id);
                }
            }
        }

        private readonly List<Guid> _videoIds = new List<Guid>();

        public CloseStreamParams()
        {
            
        }

        public CloseStreamParams(Command tCommand)
        {
            InitFromCommand(tCommand);
        }

        /// <summary>
        /// Initializes object structure from internal metachannel command.
        /// </summary>
        /// <param name="tCommand"></param>
        /// <returns></returns>
        public CloseStreamParams InitFromCommand(Command tCommand)
        {
            try
            {
                // The outer catch logs failures such as a null command and returns normally.
                foreach (var param in tCommand.InputParams)
                {
                    if (param.ParamName == "VideoId")
                    {
                        try
                        {
                            // A value that is not a valid Guid is logged and skipped, and the
                            // remaining parameters are still processed.
                            _videoIds.Add(new Guid(param.ParamValue));
                        }
                        catch (Exception ex)
                        {
                            Log.Log.Error("CloseStreamParams.InitFromCommand - (0)", ex.Message);                            
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Log.Error("CloseStreamParams.InitFromCommand", ex.Message); }

            return this;
        }

        public CloseStreamParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // Writes one "VideoId" parameter per id, keeping duplicates and appending to any
                // parameters already in the command.
                foreach (var id in _videoIds)                    
                {
                    tCommand.InputParams.Add(new Parameter("VideoId", id.ToString()));
                }
            }
            catch (Exception ex) { Log.Log.Error("CloseStreamParams.ConvertToCommand", ex.Message); }

            return this;
        }

        public ErrorCodes CheckParams()
        {
            // An empty list is the only failing case.
            if (_videoIds.Count > 0)
                return ErrorCodes.Ok;
            else
                return ErrorCodes.MissingInputParameter;
        }
    }
}
