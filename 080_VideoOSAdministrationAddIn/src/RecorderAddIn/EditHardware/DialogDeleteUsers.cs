/*
 * Shows the users of one hardware device, taken from a collection the caller passes in, and lets
 * the operator delete them one at a time through a server command. On load the list is filled by
 * LoadUsers, with the row whose name equals CurrentUserName shown greyed at the top; the selection
 * handler refuses that row and turns the delete button on or off. A delete click opens a
 * confirmation dialog whose confirm action runs ExecuteUserDelete, which sends the command, waits
 * for the reply with a matching token and leaves any failure text in responseErrorMessage. After
 * the dialog returns OK, a null message means the user is removed from the collection and the list
 * is rebuilt; otherwise the message is shown as an error. HardwareId and CurrentUserName are read
 * on load and on delete, so they are set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Administration.AddIn.RecorderAddIn.EditHardware
{
    /// <summary>
    /// This Form collects users for the specified hardware.
    /// </summary>
    public class DialogDeleteUsers : Form
    {
        /// <summary>
        /// Held by reference, so each successful delete removes the entry from the caller's own
        /// collection as well as from the list.
        /// </summary>
        private readonly ICollection<HardwareUser> _hardwareUsers;
        /// <summary>
        /// Written by ExecuteUserDelete while the confirmation dialog is open and read by
        /// btnDelete_Click after it closes; null means the server reported success.
        /// </summary>
        private string responseErrorMessage;

        private IContainer components;
        private Label lblUsersList;
        private Button btnDelete;
        private Button btnClose;
        private ListView listViewUsers;
        private ColumnHeader columnHeader;
        private ImageList imageListView;

        /// <summary>
        /// The hardware id.
        /// </summary>
        public Guid HardwareId { get; set; }

        /// <summary>
        /// The current user name.
        /// </summary>
        public string CurrentUserName { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="hardwareUsers">list of hardware users.</param>
        public DialogDeleteUsers(ICollection<HardwareUser> hardwareUsers)
        {
            _hardwareUsers = hardwareUsers;
            InitializeComponent();
        }

        /// <summary>
        /// Handles form load event and populate hardware users.
        /// </summary>
        private void DialogDeleteUsers_Load(object sender, EventArgs e)
        {
            // Image index 0, set on the current user's row in LoadUsers, comes from this list, and
            // item tooltips only appear with ShowItemToolTips on.
            listViewUsers.SmallImageList = imageListView;
            listViewUsers.ShowItemToolTips = true;
            LoadUsers();
        }

        /// <summary>
        /// Event triggered when a user is selected or deselected in the list.
        /// </summary>
        private void listViewUsers_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The current user's row can never stay selected: it is deselected at once and the
            // delete button stays off.
            if (e.IsSelected && e.Item.Name == CurrentUserName)
            {
                e.Item.Selected = false;
                btnDelete.Enabled = false;
                return;
            }

            // MultiSelect is off, so this event's state alone decides the button: on when an item
            // becomes selected, off when it is deselected.
            btnDelete.Enabled = e.IsSelected;
        }

        /// <summary>
        /// Handles the user delete button click event.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Guards against a click with nothing selected, since SelectedItems[0] is read below.
            if (listViewUsers.SelectedItems.Count == 0)
            {
                return;
            }

            using (var confirm = new DialogUserOperationConfirm())
            {
                // Cleared before each attempt so a failure text from an earlier delete cannot make
                // this one look failed.
                responseErrorMessage = null;
                // Item names hold the plain user name (set in LoadUsers), unlike the display text,
                // which also carries the user level.
                var selectedUser = listViewUsers.SelectedItems[0].Name;
                // The server call runs from inside the confirmation dialog; its outcome is only
                // seen through responseErrorMessage once ShowDialog returns.
                confirm.ActionOnConfirm = () => { ExecuteUserDelete(selectedUser); };
                confirm.ConfirmationMessage = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    EditHardwareResources.WarningDeleteUserText,
                    selectedUser);

                confirm.ConfirmButtonText = EditHardwareResources.ContinueButtonText;
                confirm.Text = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    EditHardwareResources.DeleteConfirmationHeader,
                    selectedUser);

                // Any result other than OK leaves the collection and the list unchanged.
                if (confirm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                if (responseErrorMessage == null)
                {
                    // The entry is matched by UserName, the same value used as the list item's
                    // Name.
                    var user = _hardwareUsers.FirstOrDefault(x => x.UserName == selectedUser);
                    _hardwareUsers.Remove(user);
                    // Rebuilding the list leaves nothing selected, so the delete button is turned
                    // off to match.
                    LoadUsers();
                    btnDelete.Enabled = false;
                    return;
                }

                // On failure the collection and the list are left as they were and only the error
                // is shown.
                Utils.ShowMessageAsError(
                    string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        EditHardwareResources.DialogTitleDeleteUser,
                        selectedUser),
                    responseErrorMessage,
                    this);
            }
        }

        /// <summary>
        /// Calls server command to delete the selected user.
        /// </summary>
        /// <param name="userToDelete">The user to delete.</param>
        private void ExecuteUserDelete(string userToDelete)
        {
            // The command's token is what ties the server's reply to this request in the handler
            // and in the wait below.
            var cmd = new DeleteHardwareUserCommand(HardwareId, userToDelete);

            ResponseBase response = null;

            // Replies to every command arrive through one shared event, so only a reply whose
            // token matches this command is kept in the captured local.
            EventHandler<ResponseReceivedEventArgs> responseReceived = (s, eventArgs) =>
            {
                if (eventArgs.Response?.Token == cmd.Token)
                {
                    response = eventArgs.Response;
                }
            };

            // Subscribing before SendCommand means a reply that arrives quickly is still caught.
            App.ServerCommandResponse.ResponseReceived += responseReceived;

            App.ServerCommandResponse.SendCommand(cmd);

            // Holds only the detail text; every failure path wraps it in the
            // HeaderDeleteHardwareUserErrorText format before storing it.
            string errorMessage = string.Empty;

            // 65 seconds is the longest wait; if the wait reports no reply in that time, the
            // timeout branch below builds the message.
            if (App.ServerCommandResponse.WaitForServerResponse(cmd.Token, TimeSpan.FromSeconds(65)))
            {
                // A SuccessResponse leaves responseErrorMessage null, which the caller reads as a
                // completed delete.
                if (!(response is SuccessResponse))
                {
                    if (response is ErrorResponse errorResponse)
                    {
                        responseErrorMessage = errorResponse.Message;
                        // The numeric ErrorCode is cast to UserHandlingError; any code not listed
                        // falls to default and shows the unknown-error text. AccessDenied names
                        // CurrentUserName, the operator, while UserNameNotRecognized and UserFixed
                        // name the user being deleted.
                        switch ((UserHandlingError)errorResponse.ErrorCode)
                        {
                            case UserHandlingError.HardwareNotEnabled:
                                errorMessage = EditHardwareResources.ErrorHardwareNotEnabled;
                                break;
                            case UserHandlingError.HardwareBlocked:
                                errorMessage = EditHardwareResources.ErrorHardwareBlocked;
                                break;
                            case UserHandlingError.HardwareReadOnly:
                                errorMessage = EditHardwareResources.ErrorHardwareReadOnly;
                                break;
                            case UserHandlingError.HardwareNotStarted:
                                errorMessage = EditHardwareResources.ErrorHardwareNotStarted;
                                break;
                            case UserHandlingError.UserNameNotRecognized:
                                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.ErrorUserNameNotRecognized, cmd.UserName);
                                break;
                            case UserHandlingError.AccessDenied:
                                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.ErrorAccessDenied, CurrentUserName);
                                break;
                            case UserHandlingError.OperationUnsupported:
                                errorMessage = EditHardwareResources.ErrorOperationUnsupported;
                                break;
                            case UserHandlingError.UnknownError:
                                errorMessage = EditHardwareResources.ErrorUnknownError;
                                break;
                            case UserHandlingError.NoHardwareAccess:
                                errorMessage = EditHardwareResources.ErrorNoHardwareAccess;
                                break;
                            case UserHandlingError.UserFixed:
                                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.ErrorDeleteUserFixed, cmd.UserName);
                                break;
                            case UserHandlingError.DeleteCurrentUserNotAllowed:
                                errorMessage = EditHardwareResources.CurrentVmsUserAdditionalText;
                                break;
                            default:
                                errorMessage = EditHardwareResources.ErrorUnknownError;
                                break;
                        }
                    }
                    else if (response is ExceptionResponse exceptionResponse)
                    {
                        // An exception reply shows the exception's own message as the detail.
                        errorMessage = exceptionResponse.Exception.Message;
                    }
                    else
                    {
                        // Covers any other reply type and also a null response, for example when
                        // the wait succeeded but no reply with this token reached the handler.
                        errorMessage = EditHardwareResources.ErrorUnknownError;
                    }

                    // Replaces whatever was stored above, so the caller always gets the detail
                    // wrapped in the delete-error header.
                    responseErrorMessage = string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        EditHardwareResources.HeaderDeleteHardwareUserErrorText,
                        errorMessage);
                }
            }
            else
            {
                // A timeout is reported the same way as a server error, with the timeout text as
                // the detail.
                errorMessage = EditHardwareResources.ErrorTimeout;
                responseErrorMessage = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    EditHardwareResources.HeaderDeleteHardwareUserErrorText,
                    errorMessage);
            }

            // Unsubscribing stops this handler and its captured locals from seeing replies to
            // later commands.
            App.ServerCommandResponse.ResponseReceived -= responseReceived;
        }

        /// <summary>
        /// Handles the user close button click event.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) => Close();

        /// <summary>
        /// Load users from form input and configured cameras.
        /// </summary>
        private void LoadUsers()
        {
            // The list is fully rebuilt from _hardwareUsers each time, so it always mirrors the
            // collection after a removal.
            if (listViewUsers.Items.Count > 0)
            {
                listViewUsers.Items.Clear();
            }

            foreach (var hardwareUser in _hardwareUsers)
            {
                var item = new ListViewItem();
                var level = hardwareUser.UserLevelString;
                // Name is the key that the selection check and the delete step compare with
                // CurrentUserName and UserName.
                item.Name = hardwareUser.UserName;
                item.Text = $"{hardwareUser.UserName} ({EditHardwareResources.UserLevelLabel} {level})";

                // The current user still appears in the list, moved to the top, greyed and given a
                // tooltip; the selection handler keeps it from being selected.
                if (hardwareUser.UserName == CurrentUserName)
                {
                    item.ImageIndex = 0;
                    item.ToolTipText = EditHardwareResources.CurrentVmsUserAdditionalText;
                    item.ForeColor = Color.LightGray;
                    item.Selected = false;
                    listViewUsers.Items.Insert(0, item);
                }
                else
                {
                    listViewUsers.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// components owns the image list created in InitializeComponent, so disposing it releases
        /// the images too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with texts and layout from the form's resources; MultiSelect is off,
        /// so at most one user is ever selected, which is what btnDelete_Click relies on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(DialogDeleteUsers));
            lblUsersList = new Label();
            btnDelete = new Button();
            btnClose = new Button();
            listViewUsers = new ListView();
            columnHeader = new ColumnHeader();
            imageListView = new ImageList(components);
            SuspendLayout();

            resources.ApplyResources(lblUsersList, "lblUsersList");
            lblUsersList.Name = "lblUsersList";

            resources.ApplyResources(btnDelete, "btnDelete");
            btnDelete.Name = "btnDelete";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += btnDelete_Click;

            resources.ApplyResources(btnClose, "btnClose");
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;

            listViewUsers.Columns.AddRange(new[] { columnHeader });
            listViewUsers.FullRowSelect = true;
            listViewUsers.HeaderStyle = ColumnHeaderStyle.None;
            listViewUsers.HideSelection = false;
            resources.ApplyResources(listViewUsers, "listViewUsers");
            listViewUsers.MultiSelect = false;
            listViewUsers.Name = "listViewUsers";
            listViewUsers.ShowGroups = false;
            listViewUsers.UseCompatibleStateImageBehavior = false;
            listViewUsers.View = View.Details;
            listViewUsers.ItemSelectionChanged += listViewUsers_ItemSelectionChanged;

            resources.ApplyResources(columnHeader, "columnHeader");

            imageListView.ImageStream = (ImageListStreamer)resources.GetObject("imageListView.ImageStream");
            imageListView.TransparentColor = Color.Transparent;
            imageListView.Images.SetKeyName(0, "question_mark_12x12.png");
            imageListView.Images.SetKeyName(1, "User 3 16 n i8.ico");

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(listViewUsers);
            Controls.Add(btnClose);
            Controls.Add(btnDelete);
            Controls.Add(lblUsersList);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogDeleteUsers";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += DialogDeleteUsers_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
