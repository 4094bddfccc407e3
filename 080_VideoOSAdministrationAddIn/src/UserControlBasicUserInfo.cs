/*
 * Shows a basic user's name, description, force-password-change flag and Enabled/LockedOut status
 * for editing, and lists the claims of external users in a grid. Init fills every control from an
 * IBasicUser while _suppressUpdateEvent is set, so DataChangedEvent only reports edits the user
 * makes afterwards; the host then reads the public properties. Init also captures the status and
 * system-lockout flag that the status handler and LockedOutByAdmin compare against.
 * InitializeClaimRows builds the claim list once per Init, and RefreshUserClaimsGrid re-filters it
 * into the grid each time the registered-only checkbox changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// A user control that provides the general information about a basic user. I.e. name, password etc
    /// </summary>
    public partial class UserControlBasicUserInfo : UserControl
    {
        /// <summary>
        /// Set to true in Init while controls are filled, because those assignments fire the
        /// TextChanged, CheckedChanged and SelectedIndexChanged handlers.
        /// </summary>
        bool _suppressUpdateEvent = false;
        private UIBasicUserStatus _initialStatus;

        /// <summary>
        /// Becomes true the first time the selected status differs from _initialStatus and stays
        /// true until the next Init, even if the user selects the initial status again.
        /// </summary>
        private bool _statusChanged;
        private bool _initiallyLockedBySystem;

        /// <summary>
        /// Empty for users that are not external. Otherwise ordered by claim name and kept until
        /// the next Init, so filtering does not query the server again.
        /// </summary>
        private IEnumerable<ClaimRow> _claimRows;

        public event EventHandler DataChangedEvent;

        public string UserName { get { return txtName.Text; } }
        
        public string Description { get { return txtDescription.Text; } }

        /// <summary>
        /// The password can NOT be set from this user interface
        /// </summary>
        public bool CanChangePassword { get { return false; } }

        /// <summary>
        /// Is change of password required
        /// </summary>
        public bool ForcePasswordChange { get { return cbForceChangePassword.Checked; } }

        /// <summary>
        /// Does the status removes the lockout
        /// </summary>
        public bool RemoveSystemLockout { get { return _statusChanged; } }

        /// <summary>
        /// Is the user locked out by an administrator
        /// </summary>
        public bool LockedOutByAdmin { get { 
                // Example: a user locked by the system and left unchanged gives false. If the same
                // user is switched to Enabled and back to LockedOut, it gives true, because
                // _statusChanged stays set.
                return comboStatus.SelectedIndex == (int)UIBasicUserStatus.LockedOut && 
                    (_statusChanged || !_initiallyLockedBySystem); 
            } 
        }

        public UserControlBasicUserInfo()
        {
            InitializeComponent();
            lblLockedReason.Text = string.Empty;

            dtGridViewUserClaims.Sort(claimNameColumn, ListSortDirection.Ascending);
        }

        public void Init(VideoOS.Administration.Client.App app, IBasicUser basicUser)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }
            // Clearing _statusChanged here makes each Init start with a status counted as
            // unchanged.
            _suppressUpdateEvent = true;
            _statusChanged = false;
            if (basicUser != null)
            {
                txtName.Text = basicUser.Name;
                txtDescription.Text = basicUser.Description;
                txtDescription.Enabled = true;

                cbForceChangePassword.Checked = basicUser.ForcePasswordChange;
                cbForceChangePassword.Enabled = true;

                HideOrShowControlsBasedOnUserType(basicUser.IsExternal);
                InitializeClaimRows(basicUser);
                RefreshUserClaimsGrid();

                _initiallyLockedBySystem = basicUser.LockedOutBySystem;
                _initialStatus = basicUser.Status;

                // This assignment fires comboStatus_SelectedIndexChanged. _initialStatus must
                // already hold the loaded status at that point so _statusChanged stays false. The
                // combo's item order must match the UIBasicUserStatus values.
                comboStatus.SelectedIndex = (int) _initialStatus;
                // Disables the status combo when the edited user's Id string equals the logged-on
                // identity's SID, compared case-insensitively, so users cannot change their own
                // status here.
                comboStatus.Enabled = !basicUser.Id.ToString().Equals(
                    app.LogOnUserIdentity.Sid, 
                    StringComparison.OrdinalIgnoreCase);

                SetLockedOutReason(_initialStatus, basicUser.LockedOutBySystem);
            }
            else
            {
                // With no user, the control is treated as internal: the claims box is hidden and
                // the checkbox stays visible but disabled.
                txtName.Clear();
                txtDescription.Clear();
                txtDescription.Enabled = false;
                cbForceChangePassword.Enabled = false;
                comboStatus.Enabled = false;
                HideOrShowControlsBasedOnUserType(false);
            }
            _suppressUpdateEvent = false;
        }

        private void HideOrShowControlsBasedOnUserType(bool isUserExternal)
        {
            cbForceChangePassword.Visible = !isUserExternal;
            claimsGroupBox.Visible = isUserExternal;
        }

        private void RefreshUserClaimsGrid()
        {
            if (claimsGroupBox.Visible)
            {
                dtGridViewUserClaims.Rows.Clear();
                foreach (var claimRow in _claimRows)
                {
                    if (!cbShowRegisteredClaimsOnly.Checked || claimRow.IsRegistered)
                    {
                        dtGridViewUserClaims.Rows.Add(claimRow.ProviderName, claimRow.ClaimName, claimRow.ClaimValue);
                    }
                }

                // Row height is approximated by the header height, and the result is clamped to
                // 200..500. Example: Y 40, header 23, 5 rows gives 40+23+115+10 = 188, raised to
                // 200. With 20 rows it gives 533, capped at 500.
                var claimsGroupBoxHeight = Math.Min(
                    Math.Max(
                        dtGridViewUserClaims.Location.Y +
                        dtGridViewUserClaims.ColumnHeadersHeight +
                        dtGridViewUserClaims.Rows.Count * dtGridViewUserClaims.ColumnHeadersHeight +
                        10,
                        200),
                    500);
                claimsGroupBox.Height = claimsGroupBoxHeight;
                // Sets the scrolling extent to the bottom of the lowest visible section plus a
                // 20-pixel margin.
                AutoScrollMinSize = new Size(AutoScrollMinSize.Width, claimsGroupBox.Location.Y + claimsGroupBox.Height + 20);
            } else
            {
                AutoScrollMinSize = new Size(AutoScrollMinSize.Width, comboStatus.Location.Y + comboStatus.Height + 20);
            }               
        }

        private void InitializeClaimRows(IBasicUser basicUser)
        {
            // Reset first, so a non-external user or a failed query leaves no rows from the
            // previous user.
            _claimRows = Enumerable.Empty<ClaimRow>();
            if (!basicUser.IsExternal)
            {
                return;
            }

            Claim[] claims;
            LoginProvider[] loginProviders;
            RegisteredClaim[] registeredClaims;
            try
            {
                claims = basicUser.QueryUserClaims();
                loginProviders = Client.StaticApp.App.VmoClient.ManagementServer.SecuritySection.LoginProviders
                    .ToArray();
                registeredClaims = loginProviders
                    .SelectMany(l => l.Claims)
                    .ToArray();
            }
            catch (VmoException ex)
            {
                // If the check returns true, the exception propagates. Otherwise the claims box is
                // disabled and the rows stay empty.
                if (Client.StaticApp.App.ShowExceptionCheck4Rethrow(ex)) throw;

                claimsGroupBox.Enabled = false;
                return;
            }

            claimsGroupBox.Enabled = true;

            // Each claim gets its provider name by matching LoginProviderId as a Guid, shown as
            // "?" when no provider matches. A claim counts as registered when a registered claim
            // has the same name and provider id under ordinal comparison, and then its display
            // name replaces the raw claim name.
            _claimRows = claims.Select(c => new
                {
                    Claim = c,
                    ProviderName = loginProviders.FirstOrDefault(lp => lp.Id == new Guid(c.LoginProviderId))?.Name,
                    Info = registeredClaims.FirstOrDefault(ci =>
                        string.Equals(ci.Name, c.Name, StringComparison.Ordinal) &&
                        string.Equals(ci.LoginProviderId, c.LoginProviderId, StringComparison.Ordinal))
                })
                .Select(c => new ClaimRow(
                    providerName: c.ProviderName ?? "?",
                    claimName: c.Info?.DisplayName ?? c.Claim.Name,
                    claimValue: c.Claim.Value,
                    isRegistered: c.Info != null))
                .OrderBy(c => c.ClaimName)
                .ToList();
        }

        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        private void cbForceChangePassword_CheckedChanged(object sender, EventArgs e)
        {
            OnDataChangedEvent();
        }

        private void comboStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedStatus = (UIBasicUserStatus)comboStatus.SelectedIndex;

            if (selectedStatus != _initialStatus)
            {
                _statusChanged = true;
            }

            // Once the status has changed, every later selection updates the reason label and
            // raises the event. The system flag defaults to false, so LockedOut shows the
            // administrator text.
            if (_statusChanged)
            {
                SetLockedOutReason(selectedStatus);
                OnDataChangedEvent();
            }
        }

        private void OnDataChangedEvent()
        {
            // Raised only when someone is subscribed and Init is not filling the controls.
            if (DataChangedEvent != null && !_suppressUpdateEvent)
                DataChangedEvent(this, new EventArgs());
        }

        private void SetLockedOutReason(UIBasicUserStatus status, bool lockedOutBySystem = false)
        {
            // Any status other than Enabled or LockedOut leaves the label as it was.
            switch (status)
            {
                case UIBasicUserStatus.Enabled:
                    lblLockedReason.Text = string.Empty;
                    lblLockedReason.Visible = false;
                    break;
                case UIBasicUserStatus.LockedOut:
                    lblLockedReason.Text = lockedOutBySystem ? BasicUserResources.BasicUserLockedOutLoginAttempts : BasicUserResources.BasicUserLockedOutByAdministrator;
                    lblLockedReason.Visible = true;
                    break;
            }
        }

        private void cbShowRegisteredClaimsOnly_CheckedChanged(object sender, EventArgs e)
        {
            RefreshUserClaimsGrid();
        }

        /// <summary>
        /// An immutable row holding the already-resolved display values for one claim.
        /// </summary>
        private class ClaimRow
        {
            public string ProviderName { get; private set; }
            public string ClaimName { get; private set; }
            public string ClaimValue { get; private set; }
            public bool IsRegistered { get; private set; }

            public ClaimRow(string providerName, string claimName, string claimValue, bool isRegistered)
            {
                ProviderName = providerName;
                ClaimName = claimName;
                ClaimValue = claimValue;
                IsRegistered = isRegistered;
            }
        }
    }
}
