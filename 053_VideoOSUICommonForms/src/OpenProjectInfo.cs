/*
 * Carries the project name, the project password and the per-source password entries that
 * LoginWorker hands to the open-project callback. All three are plain settable values with no
 * checks, so any of them may be null.
 */
using System;
using VideoOS.Common;
using VideoOS.Common.UIThemes;
using System.Collections.Generic;

namespace VideoOS.UI.Common.Forms
{
    public class OpenProjectInfo
    {
        private string _projectName;
        private string _projectPassword;
        /// <summary>
        /// Keyed by Guid and not created here, so it stays null until a caller assigns a
        /// dictionary.
        /// </summary>
        private Dictionary<Guid, PasswordSourceInfo> _passwordSourceInfos;

        public string ProjectName
        {
            get
            {
                return _projectName;
            }
            set
            {
                _projectName = value;
            }
        }

        public string ProjectPassword
        {
            get
            {
                return _projectPassword;
            }
            set
            {
                _projectPassword = value;
            }
        }

        public Dictionary<Guid, PasswordSourceInfo> PasswordSourceInfos
        {
            get
            {
                return _passwordSourceInfos;
            }
            set
            {
                _passwordSourceInfos = value;
            }
        }
    }
}
