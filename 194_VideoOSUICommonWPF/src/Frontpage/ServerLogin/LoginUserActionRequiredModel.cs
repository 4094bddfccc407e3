/*
 * Maps a login dialog type to the title, header, body, OK-button text, remember-choice visibility
 * and OK-button automation id that the dialog shows. Setting DialogType fills these at once, and
 * their setters are private, so DialogType is the only way to change them.
 */
using VideoOS.UI.Common.WPF.Frontpage.resources;

namespace VideoOS.UI.Common.WPF.Frontpage.ServerLogin
{
    public class LoginUserActionRequiredModel
    {
        /// <summary>
        /// Backing field; the setter below reassigns the texts on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        LoginUserActionRequiredDialogType _dialogType;

        /// <summary>
        /// Dialog type, decides what text is used
        /// </summary>
        public LoginUserActionRequiredDialogType DialogType
        {
            get => _dialogType;
            set
            {
                _dialogType = value;
                // The two unsecure-connection types share the title, the Allow button and the
                // remember-choice box, and differ only in header and body text.
                if (_dialogType == LoginUserActionRequiredDialogType.AllowUnsecureConnection)
                {
                    TitleText = Strings.ServerNotReachableTitle;
                    HeaderText = Strings.AllowUnsecureHeader;
                    BodyText = Strings.AllowUnsecureBodyText;
                    OkButtonText = Strings.LoginUserActionRequiredButtonAllow;
                    ShowRememberChoice = true;
                    OkButtonTAId = "AllowButton";
                }
                else if (_dialogType == LoginUserActionRequiredDialogType.AllowUnsecureConnectionExplicitApplyToAllServersInfo)
                {
                    TitleText = Strings.ServerNotReachableTitle;
                    HeaderText = Strings.AllowUnsecureExplicitApplyToAllServersHeader;
                    BodyText = Strings.AllowUnsecureExplicitApplyToAllServersBodyText;
                    OkButtonText = Strings.LoginUserActionRequiredButtonAllow;
                    ShowRememberChoice = true;
                    OkButtonTAId = "AllowButton";
                }
                else if (_dialogType == LoginUserActionRequiredDialogType.ContinueToServer)
                {
                    // ShowRememberChoice is not set in this branch or in the two password
                    // branches, so it keeps its earlier value: false on a fresh model, but still
                    // true if an unsecure-connection type was assigned first.
                    TitleText = Strings.ServerNotReachableTitle;
                    HeaderText = Strings.AllowUnsecureContinueHeader;
                    BodyText = Strings.AllowUnsecureContinueBodyText;
                    OkButtonText = Strings.LoginUserActionRequiredButtonContinue;
                    OkButtonTAId = "ContinueButton";
                }
                else if (_dialogType == LoginUserActionRequiredDialogType.PasswordChangeRequired)
                {
                    // Both password types use the same title, body and Continue button; only the
                    // header differs.
                    TitleText = Strings.PasswordChangeRequiredTitle;
                    HeaderText = Strings.PasswordChangeRequiredHeader;
                    BodyText = Strings.PasswordChangeRequiredBodyText;
                    OkButtonText = Strings.LoginUserActionRequiredButtonContinue;
                    OkButtonTAId = "ContinueButton";
                }
                else if (_dialogType == LoginUserActionRequiredDialogType.PasswordChangeRequiredForAuthorizingUser)
                {
                    // A type matching none of the five branches leaves every property as it was.
                    TitleText = Strings.PasswordChangeRequiredTitle;
                    HeaderText = Strings.PasswordChangeRequiredForAuthorizingUserHeader;
                    BodyText = Strings.PasswordChangeRequiredBodyText;
                    OkButtonText = Strings.LoginUserActionRequiredButtonContinue;
                    OkButtonTAId = "ContinueButton";
                }
            }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string TitleText
        {
            // Stays null until DialogType is set to one of the handled types.
            get;
            private set;
        }

        /// <summary>
        /// Heading
        /// </summary>
        public string HeaderText
        {
            get;
            private set;
        }

        /// <summary>
        /// Body text, main text
        /// </summary>
        public string BodyText
        {
            get;
            private set;
        }

        /// <summary>
        /// Ok button text
        /// </summary>
        public string OkButtonText
        {
            get;
            private set;
        }

        /// <summary>
        /// Remember choice check box
        /// </summary>
        public bool ShowRememberChoice
        {
            get;
            private set;
        }

        /// <summary>
        /// string to identify automation element for the ok Button
        /// </summary>
        public string OkButtonTAId
        {
            // AllowButton for the unsecure-connection types, ContinueButton for the others.
            get; private set;
        }
    }
}
