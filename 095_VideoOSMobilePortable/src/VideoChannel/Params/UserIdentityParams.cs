/*
 * Reads a user name, an email and an authority from a dictionary of server parameters and keeps a
 * bit mask, written through the conversion helper, that a later check compares with a caller's
 * mask. The ParamMask bits are 1, 2 and 4, and All is 7. InitFromCommand hands each field and its
 * bit to ParamsHelper.ConvertParameter, with _unMaskToCheck passed by ref. CheckUserIdentityParams
 * only passes that mask on to ParamsHelper.CheckParams, so it needs InitFromCommand to have run
 * first.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.Utilities.Rects;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// One of possible parameters that channel requests could got
    /// Will propelry help in command creation and parsing
    /// </summary>
    public class UserIdentityParams
    {
        /// <summary>
        /// Definision of all availabe parameters 
        /// </summary>
        public enum ParamMask: UInt32
        {
            Nothing = 0,
            UserName = 0x01,
            Email = 0x02,
            Authority = 0x04,
            All = 0x07
        }

        private String _userName;
        private String _email;
        private String _authority;

        /// <summary>
        /// Written only through the ref argument of the three ConvertParameter calls. Neither the
        /// constructor nor InitDefaultValues touches it, so it starts at the field default of 0.
        /// </summary>
        private UInt32 _unMaskToCheck;

        public String UserName
        {
            get 
            {
                return _userName; 
            }
        }
        public String Email
        {
            get
            {
                return _email;
            }
        }
        public String Authority
        {
            get
            {
                return _authority;
            }
        }

        /// <summary>
        /// The three values start null and change only through InitFromCommand, because the
        /// properties have no setters.
        /// </summary>
        public UserIdentityParams()
        {
            InitDefaultValues();
        }

        private void InitDefaultValues()
        {
            _userName = null;
            _email = null;
            _authority = null;
        }

        public void InitFromCommand(Dictionary<String, String> serverParams)
        {
            // All three calls use ParamMask.All as the mask to check and false as the last
            // argument. The keys are "Username", "Email" and "Authority"; the first differs in
            // case from the property UserName.
            ParamsHelper.ConvertParameter<String>(serverParams,
                                                  "Username",
                                                  ref _userName,
                                                  (uint)ParamMask.UserName,
                                                  ParamsHelper.StringConvertion,
                                                  (uint)ParamMask.All,
                                                  ref _unMaskToCheck,
                                                  false);
            ParamsHelper.ConvertParameter<String>(serverParams,
                                                  "Email",
                                                  ref _email,
                                                  (uint)ParamMask.Email,
                                                  ParamsHelper.StringConvertion,
                                                  (uint)ParamMask.All,
                                                  ref _unMaskToCheck,
                                                  false);
            ParamsHelper.ConvertParameter<String>(serverParams,
                                                  "Authority",
                                                  ref _authority,
                                                  (uint)ParamMask.Authority,
                                                  ParamsHelper.StringConvertion,
                                                  (uint)ParamMask.All,
                                                  ref _unMaskToCheck,
                                                  false);
        }
        /// <summary>
        /// Returns whatever CheckParams gives for the caller's mask against _unMaskToCheck, cast to
        /// ErrorCodes. For example, UserName|Email (3) asks about bits 1 and 2 only.
        /// </summary>
        public ErrorCodes CheckUserIdentityParams(uint tMaskToCheck)
        {
            // Do checks...
            return (ErrorCodes)VideoOS.Mobile.Portable.Utilities.ParamsHelper.CheckParams(tMaskToCheck, _unMaskToCheck);
        }

    }
}
