/*
 * Edits one automatic export rule in a modal dialog: the user names the rule, picks a triggering
 * item and a camera through ItemPickerForm, then chooses the event type, export type, duration and
 * how multiple events are handled. Static tables map item kinds to visibility predicates,
 * selectable kinds and event-type lists, and one set of tables is chosen by
 * SurveillanceServer.Instance.CodeBase; the public static display-name helpers reuse the same
 * tables. Each combo box holds NameValuePair entries whose Value is displayed and whose Key is
 * stored, and the combo's SelectedIndexChanged handler copies that Key into the matching property.
 * Setting ExportRule loads a rule into the controls through FillData. ButtonOkClick runs the
 * CheckRule list in order before closing with DialogResult.OK, and reading ExportRule afterwards
 * builds the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Exports
{
    public partial class AutoExportRuleForm : Form
    {
        /// <summary>
        /// Kinds the event picker shows under the Xpco tables: a kind missing from the map is
        /// hidden, and a null predicate shows every item of that kind. Folder is listed so folders
        /// appear in the tree, but ValidateSelectionEvent refuses them because Folder is not a
        /// selectable kind.
        /// </summary>
        public static readonly Dictionary<Guid, IsItemVisible> VisibleItemsXpco = new Dictionary<Guid, IsItemVisible>()
        {
      { Kind.Server, null },
      { Kind.Camera, null },
      { Kind.Output, null },
      { Kind.InputEvent, null },
      { Kind.TriggerEvent, null },
      { Kind.Folder, null }
    };
        /// <summary>
        /// Same rule for every other code base, without Output; a Server is shown only when
        /// GetParent() returns null, so nested servers are hidden.
        /// </summary>
        public static readonly Dictionary<Guid, IsItemVisible> VisibleItemsXpe = new Dictionary<Guid, IsItemVisible>()
        {
      {
        Kind.Server,
        item => item.GetParent() == null
      },
      { Kind.Camera, null },
      { Kind.InputEvent, null },
      { Kind.TriggerEvent, null },
      { Kind.Folder, null }
    };
        /// <summary>
        /// Used by the camera picker: only top-level servers and cameras are shown.
        /// </summary>
        public static readonly Dictionary<Guid, IsItemVisible> VisibleCameras = new Dictionary<Guid, IsItemVisible>()
        {
      {
        Kind.Server,
        item => item.GetParent() == null
      },
      { Kind.Camera, null }
    };
        private readonly NumericValidator _numericValidator;
        /// <summary>
        /// Kinds the event picker accepts. Each must also be a key of SelectableItemsNames, because
        /// UpdateEventNameType indexes that map directly and would throw KeyNotFoundException for a
        /// missing kind.
        /// </summary>
        public static readonly Guid[] SelectableItemsXpe = new Guid[3]
        {
      Kind.Camera,
      Kind.InputEvent,
      Kind.TriggerEvent
        };
        /// <summary>
        /// The Xpco list also accepts Output items as triggers.
        /// </summary>
        public static readonly Guid[] SelectableItemsXpco = new Guid[4]
        {
      Kind.Camera,
      Kind.Output,
      Kind.InputEvent,
      Kind.TriggerEvent
        };
        public static readonly Dictionary<Guid, string> SelectableItemsNames = new Dictionary<Guid, string>()
        {
      {
        Kind.Camera,
        Resources.AutoExportRuleForm_SelectableItemsNames_Camera
      },
      {
        Kind.Output,
        Resources.AutoExportRuleForm_SelectableItemsNames_Output
      },
      {
        Kind.InputEvent,
        Resources.AutoExportRuleForm_SelectableItemsNames_Input
      },
      {
        Kind.TriggerEvent,
        Resources.AutoExportRuleForm_SelectableItemsNames_Event
      }
    };
        /// <summary>
        /// Keys are the event-type values stored in the rule; values are the localized strings
        /// shown in comboBoxEventType.
        /// </summary>
        public static readonly Dictionary<string, string> CameraEventTypesXpe = new Dictionary<string, string>()
        {
      {
        "Motion Detected",
        Resources.AutoExportRuleForm_CameraEventTypes_MotionDetected
      }
        };
        public static readonly Dictionary<string, string> CameraEventTypesXpco = new Dictionary<string, string>()
        {
      {
        "Motion Detected",
        Resources.AutoExportRuleForm_CameraEventTypes_MotionDetected
      },
      {
        "Motion End",
        Resources.AutoExportRuleForm_CameraEventTypes_MotionEnd
      }
        };
        public static readonly Dictionary<string, string> EventEventTypes = new Dictionary<string, string>()
        {
      {
        "External Event",
        Resources.AutoExportRuleForm_EventEventTypes_ExternalEvent
      }
        };
        public static readonly Dictionary<string, string> OutputEventTypes = new Dictionary<string, string>()
        {
      {
        "Output Activated",
        Resources.AutoExportRuleForm_OutputEventTypes_OutputActivated
      },
      {
        "Output Deactivated",
        Resources.AutoExportRuleForm_OutputEventTypes_OutputDeactivated
      }
        };
        /// <summary>
        /// The same dictionary instance as EventEventTypes, so input items under the Xpe tables
        /// offer External Event.
        /// </summary>
        public static readonly Dictionary<string, string> InputEventTypesXpe = EventEventTypes;
        public static readonly Dictionary<string, string> InputEventTypesXpco = new Dictionary<string, string>()
        {
      {
        "InputActivated",
        Resources.AutoExportRuleForm_InputEventTypes_InputActivated
      },
      {
        "InputDeactivated",
        Resources.AutoExportRuleForm_InputEventTypes_InputDeactivated
      }
        };
        /// <summary>
        /// Kind-to-event-type map used by GetEventTypes. A kind without an entry yields null, which
        /// leaves comboBoxEventType empty and disabled. Output has an entry here although the Xpe
        /// picker lists never offer outputs.
        /// </summary>
        public static readonly Dictionary<Guid, Dictionary<string, string>> KindToEventTypesXpe = new Dictionary<Guid, Dictionary<string, string>>()
        {
      {
        Kind.Camera,
        AutoExportRuleForm.CameraEventTypesXpe
      },
      {
        Kind.TriggerEvent,
        AutoExportRuleForm.EventEventTypes
      },
      {
        Kind.InputEvent,
        AutoExportRuleForm.InputEventTypesXpe
      },
      {
        Kind.Output,
        AutoExportRuleForm.OutputEventTypes
      }
        };
        public static readonly Dictionary<Guid, Dictionary<string, string>> KindToEventTypesXpco = new Dictionary<Guid, Dictionary<string, string>>()
        {
      {
        Kind.Camera,
        CameraEventTypesXpco
      },
      {
        Kind.TriggerEvent,
        EventEventTypes
      },
      {
        Kind.InputEvent,
        InputEventTypesXpco
      },
      {
        Kind.Output,
        OutputEventTypes
      }
        };
        /// <summary>
        /// Keys are the stored ExportType values; InitilizeExportTypes selects the first enumerated
        /// entry by default.
        /// </summary>
        public static readonly Dictionary<string, string> ExportTypes = new Dictionary<string, string>()
        {
      {
        "DataBase",
        Resources.AutoExportRuleForm_ExportTypes_DataBase
      },
      {
        "AviFile",
        Resources.AutoExportRuleForm_ExportTypes_AviFile
      },
      {
        "MkvFile",
        Resources.AutoExportRuleForm_ExportTypes_MkvFile
      }
        };
        /// <summary>
        /// The enum member's name becomes the combo Key, and cbMultipleEvents_SelectedIndexChanged
        /// parses it back into MultipleEventsConfig.
        /// </summary>
        public static readonly Dictionary<ExportMultipleEventsConfigTypes, string> MultipleEventsTypes = new Dictionary<ExportMultipleEventsConfigTypes, string>()
        {
      {
        ExportMultipleEventsConfigTypes.IgnoreMultipleEvents,
        Resources.AutoExportRuleForm_IgnoreMultipleEvents
      },
      {
        ExportMultipleEventsConfigTypes.CreateSingleExport,
        Resources.AutoExportRuleForm_CreateSingleExport
      },
      {
        ExportMultipleEventsConfigTypes.CreateMultipleExports,
        Resources.AutoExportRuleForm_CreateMultipleExport
      }
        };
        /// <summary>
        /// Required-field checks that ButtonOkClick runs in array order; the first rule that fails
        /// supplies the message text and the control to focus.
        /// </summary>
        private readonly IEnumerable<CheckRule> _checkRules;

        /// <summary>
        /// Set only by the item picker or by the ExportRule setter, and null until one of them
        /// runs; the second check rule rejects null.
        /// </summary>
        public Item EventItem { get; private set; }

        /// <summary>
        /// Filled by the camera picker, or copied from EventItem when the picked trigger is itself
        /// a camera.
        /// </summary>
        public Item CameraItem { get; private set; }

        /// <summary>
        /// Mirrors the Key of the selected entry in comboBoxEventType.
        /// </summary>
        public string EventType { get; private set; }

        public string ExportType { get; private set; }

        /// <summary>
        /// Parsed from textBoxDuration only when OK is accepted; the ExportRule setter writes it
        /// back into the box.
        /// </summary>
        public int DurationSeconds { get; private set; }

        public ExportMultipleEventsConfigTypes MultipleEventsConfig { get; private set; }

        /// <summary>
        /// Read after the dialog returns OK to get the edited rule; assign it before showing the
        /// dialog to edit an existing rule.
        /// </summary>
        public ExportRule ExportRule
        {
            get
            {
                // A new ExportRule is built on each read. Name is the form's own Name property,
                // which ButtonOkClick sets from textBoxName.
                return new ExportRule()
                {
                    Name = Name,
                    CameraItem = this.CameraItem,
                    DurationSeconds = this.DurationSeconds,
                    EventItem = this.EventItem,
                    EventType = this.EventType,
                    ExportType = this.ExportType,
                    MultipleEventsConfig = this.MultipleEventsConfig
                };
            }
            set
            {
                this.Name = value.Name;
                this.CameraItem = value.CameraItem;
                this.DurationSeconds = value.DurationSeconds;
                this.EventItem = value.EventItem;
                this.EventType = value.EventType;
                this.ExportType = value.ExportType;
                this.MultipleEventsConfig = value.MultipleEventsConfig;
                // Runs after every property is assigned, because FillData copies the properties
                // into the controls.
                this.FillData();
            }
        }

        public AutoExportRuleForm()
        {
            this.InitializeComponent();
            // The designer has already attached the SelectedIndexChanged handlers, so selecting
            // defaults here sets ExportType and MultipleEventsConfig before any rule is loaded.
            this.InitilizeExportTypes();
            this.InitializeMultipleEventsTypes();
            // The designer size is the minimum. The form can grow only in width, up to twice that
            // width, and its height is fixed: a form 400 pixels wide can be resized between 400
            // and 800.
            this.MinimumSize = Size;
            this.MaximumSize = new Size(2 * Size.Width, Size.Height);
            // The validator asks IsValidatedTextBox which boxes it handles and CanHaveZero whether
            // zero is allowed.
            _numericValidator = new NumericValidator(new BasicValidator.IsValidating(IsValidatedTextBox), new NumericValidator.CanHaveZero(CanHaveZero));
            int temp = 0;
            _checkRules = new CheckRule[4]
            {
        new CheckRule()
        {
          // Checks run name, event item, camera, then duration. The duration check only needs text
          // that int.TryParse accepts: "30" passes, while "30s" and "99999999999" (too large for
          // int) fail.
          ToBeFocused = (Control) this.textBoxName,
          ItemName = this.labelName,
          IsValidChecker = () => !string.IsNullOrWhiteSpace(this.textBoxName.Text)
        },
        new CheckRule()
        {
          ToBeFocused = (Control) this.buttonItem,
          ItemName = this.labelItem,
          IsValidChecker = () => this.EventItem != null
        },
        new CheckRule()
        {
          ToBeFocused = (Control) this.buttonCamera,
          ItemName = this.labelCamera,
          IsValidChecker = () => this.CameraItem != null
        },
        new CheckRule()
        {
          ToBeFocused = (Control) this.textBoxDuration,
          ItemName = this.labelDuration,
          IsValidChecker = () => int.TryParse(this.textBoxDuration.Text, out temp)
        }
            };
        }

        private void InitializeMultipleEventsTypes()
        {
            foreach (KeyValuePair<ExportMultipleEventsConfigTypes, string> keyValuePair in MultipleEventsTypes)
                this.cbMultipleEvents.Items.Add((object)new NameValuePair<string, string>(keyValuePair.Key.ToString(), keyValuePair.Value));
            // Index 1 is the default; setting it fires cbMultipleEvents_SelectedIndexChanged,
            // which stores the parsed enum value.
            this.cbMultipleEvents.SelectedIndex = 1;
        }

        private void InitilizeExportTypes()
        {
            foreach (KeyValuePair<string, string> exportType in ExportTypes)
                this.comboBoxExportType.Items.Add((object)new NameValuePair<string, string>(exportType.Key, exportType.Value));
            this.comboBoxExportType.SelectedIndex = 0;
        }

        /// <summary>
        /// A failing check throws InvalidDataException so the catch block can report it. checkRule
        /// holds the last rule tested, so the message names that field with colons removed from its
        /// label: a label reading "Duration:" gives "Duration". After logging and the message box,
        /// focus moves to that rule's control and the dialog stays open.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            CheckRule checkRule = null;
            try
            {
                foreach (CheckRule checkRule1 in _checkRules)
                {
                    checkRule = checkRule1;
                    if (!checkRule1.IsValidChecker())
                        throw new InvalidDataException();
                }
                this.Name = this.textBoxName.Text;
                // int.TryParse has already succeeded on the same text in the last check rule, so
                // this conversion cannot fail here.
                this.DurationSeconds = Convert.ToInt32(this.textBoxDuration.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                string str1 = checkRule != null ? checkRule.ItemName.Text.Replace(":", "") : (string)null;
                string str2 = string.Format(Resources.AutoExportRuleForm_ButtonOkClick_FieldsNotFilledOrNotCorrect, (object)str1);
                Portable.Log.Log.Exception(ex);
                MessageBox.Show(str2);
                if (checkRule == null)
                    return;
                checkRule.ToBeFocused.Select();
            }
        }

        /// <summary>
        /// Opens the item picker with the code base's visible and selectable kinds. On OK the
        /// chosen item becomes EventItem, the event-type list is rebuilt for its kind, and a camera
        /// trigger also becomes CameraItem.
        /// </summary>
        private void ButtonItemClick(object sender, EventArgs e)
        {
            ItemPickerForm itemPickerForm = new ItemPickerForm();
            ((Form)itemPickerForm).StartPosition = FormStartPosition.CenterParent;
            itemPickerForm.Init();
            Dictionary<Guid, IsItemVisible> visibleItems = this.GetVisibleItems();
            // Kinds absent from the map are hidden, a null predicate shows every item of the kind,
            // and otherwise the predicate decides.
            itemPickerForm.IsItemVisibleEvent += new ItemPickerForm.IsItemVisibleHandler((visibleArgs) =>
            {
                Guid key = visibleArgs.Item.FQID.Kind;
                visibleArgs.Visible = visibleItems.ContainsKey(key);
                if (!visibleArgs.Visible)
                    return;
                IsItemVisible isItemVisible = visibleItems[key];
                if (isItemVisible == null)
                    return;
                visibleArgs.Visible = isItemVisible(visibleArgs.Item);
            });
            IEnumerable<Guid> selectableItems = this.GetSelectableItems();
            itemPickerForm.ValidateSelectionEvent += new ItemPickerForm.ValidateSelectionHandler((selectedArgs) =>
            {
                // Only items of a selectable kind whose FolderType is No can be confirmed.
                selectedArgs.AcceptSelection = selectableItems.Contains(selectedArgs.Item.FQID.Kind) && selectedArgs.Item.FQID.FolderType == FolderType.No;
            });
            if (DialogResult.OK != ((Form)itemPickerForm).ShowDialog())
                return;
            this.EventItem = itemPickerForm.SelectedItem;
            this.UpdateEventNameType();
            // A non-camera trigger keeps whatever CameraItem was set before.
            if (this.EventItem.FQID.Kind == Kind.Camera)
                this.CameraItem = this.EventItem;
            this.UpdateCameraName();
        }

        private IEnumerable<Guid> GetSelectableItems()
        {
            // MeltaLioCorporate servers also allow outputs as triggers; every other code base uses
            // the XPE list.
            return SurveillanceServer.Instance.CodeBase  == SurveillanceCodeBase.MeltaLioCorporate 
        ? SelectableItemsXpco  
        : SelectableItemsXpe;
        }

        /// <summary>
        /// Uses the same code-base test as GetSelectableItems, so the picker shows and accepts
        /// kinds from the same set of tables.
        /// </summary>
        private Dictionary<Guid, IsItemVisible> GetVisibleItems()
        {
            return SurveillanceServer.Instance.CodeBase == SurveillanceCodeBase.MeltaLioCorporate
       ? VisibleItemsXpco
       : VisibleItemsXpe;
        }

        private void UpdateEventNameType()
        {
            if (this.EventItem == null)
                return;
            this.textBoxItem.Text = this.EventItem.Name;
            this.textBoxItemType.Text = AutoExportRuleForm.SelectableItemsNames[this.EventItem.FQID.Kind];
            this.UpdateEventTypeTypes(this.EventItem.FQID.Kind);
        }

        /// <summary>
        /// Setting SelectedIndex to 0 fires ComboBoxEventTypeSelectedIndexChanged, so EventType
        /// becomes the first listed type. When the kind has no types, the combo is disabled and
        /// nothing is selected.
        /// </summary>
        private void UpdateEventTypeTypes(Guid kind)
        {
            this.comboBoxEventType.Items.Clear();
            Dictionary<string, string> eventTypes = GetEventTypes(kind);
            if (eventTypes != null)
            {
                foreach (KeyValuePair<string, string> keyValuePair in eventTypes)
                    this.comboBoxEventType.Items.Add((object)new NameValuePair<string, string>(keyValuePair.Key, keyValuePair.Value));
            }
            this.comboBoxEventType.Enabled = this.comboBoxEventType.Items.Count > 0;
            this.comboBoxEventType.SelectedIndex = this.comboBoxEventType.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// KindFilter and VisibleCameras restrict the picker to cameras; the picked item becomes
        /// CameraItem and its name is shown.
        /// </summary>
        private void ButtonCameraClick(object sender, EventArgs e)
        {
            ItemPickerForm itemPickerForm = new ItemPickerForm();
            itemPickerForm.KindFilter = Kind.Camera;
            ((Form)itemPickerForm).StartPosition = FormStartPosition.CenterParent;
            itemPickerForm.IsItemVisibleEvent += new ItemPickerForm.IsItemVisibleHandler((visibleArgs) =>
            {
                Guid key = visibleArgs.Item.FQID.Kind;
                visibleArgs.Visible = VisibleCameras.ContainsKey(key);
                // A null predicate leaves the kind visible with no further test.
                if (!visibleArgs.Visible || VisibleCameras[key] == null)
                    return;
                IsItemVisible isItemVisible = VisibleCameras[key];
                visibleArgs.Visible = isItemVisible(visibleArgs.Item);
            });
            itemPickerForm.Init();
            if (DialogResult.OK != ((Form)itemPickerForm).ShowDialog())
                return;
            this.CameraItem = itemPickerForm.SelectedItem;
            this.UpdateCameraName();
        }

        private void UpdateCameraName()
        {
            if (this.CameraItem == null)
                return;
            this.textBoxCamera.Text = this.CameraItem.Name;
        }

        /// <summary>
        /// Chooses the Xpco or Xpe kind map with the same code-base test the pickers use.
        /// </summary>
        public static Dictionary<string, string> GetEventTypes(Guid kind)
        {
            return SurveillanceServer.Instance.CodeBase == SurveillanceCodeBase.MeltaLioCorporate
       ? GetEventTypes(kind, KindToEventTypesXpco)
       : GetEventTypes(kind, KindToEventTypesXpe);
        }

        /// <summary>
        /// Returns null, not an empty dictionary, for an unknown kind; both callers in this form
        /// check for null.
        /// </summary>
        public static Dictionary<string, string> GetEventTypes(Guid kind, Dictionary<Guid, Dictionary<string, string>> kindToEventTypes)
        {
            if (kindToEventTypes.ContainsKey(kind))
                return kindToEventTypes[kind];
            return (Dictionary<string, string>)null;
        }

        /// <summary>
        /// Falls back to the raw name. Under the Xpe tables "Motion End" is not a listed camera
        /// event, so "Motion End" is returned unchanged.
        /// </summary>
        public static string GetEventDisplayName(Guid kind, string eventName)
        {
            Dictionary<string, string> eventTypes = GetEventTypes(kind);
            if (eventTypes != null && eventTypes.ContainsKey(eventName))
                return eventTypes[eventName];
            return eventName;
        }

        /// <summary>
        /// An unknown export type comes back unchanged.
        /// </summary>
        public static string GetExportTypeDisplayName(string exportType)
        {
            if (ExportTypes.ContainsKey(exportType))
                return ExportTypes[exportType];
            return exportType;
        }

        /// <summary>
        /// An unmapped value falls back to the enum member's name.
        /// </summary>
        public static string GetMultipleEventsDisplayName(ExportMultipleEventsConfigTypes multipleEventsHandling)
        {
            if (MultipleEventsTypes.ContainsKey(multipleEventsHandling))
                return MultipleEventsTypes[multipleEventsHandling];
            return multipleEventsHandling.ToString();
        }

        private void ComboBoxEventTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            this.EventType = this.GetComboSelectedTag(this.comboBoxEventType);
        }

        private void ComboBoxExportTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            this.ExportType = this.GetComboSelectedTag(this.comboBoxExportType);
        }

        /// <summary>
        /// The Key is the enum name added by InitializeMultipleEventsTypes and is parsed
        /// case-insensitively. If parsing fails, as with the empty tag of no selection, the
        /// previous value is kept.
        /// </summary>
        private void cbMultipleEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExportMultipleEventsConfigTypes result;
            if (!Enum.TryParse<ExportMultipleEventsConfigTypes>(this.GetComboSelectedTag(this.cbMultipleEvents), true, out result))
                return;
            this.MultipleEventsConfig = result;
        }

        /// <summary>
        /// Returns the Key of the selected NameValuePair, or an empty string when nothing is
        /// selected. Every item in these combos must be a NameValuePair&lt;string, string&gt;, or
        /// the cast throws.
        /// </summary>
        private string GetComboSelectedTag(ComboBox combo)
        {
            if (combo.SelectedIndex >= 0 && combo.SelectedIndex < combo.Items.Count)
                return ((NameValuePair<string, string>)combo.Items[combo.SelectedIndex]).Key;
            return string.Empty;
        }

        /// <summary>
        /// EventType is saved first because UpdateEventNameType rebuilds comboBoxEventType, which
        /// selects the first entry and makes the change handler overwrite EventType;
        /// SetComboSelectedTag then restores the saved choice. When the rule has no camera or event
        /// item, those boxes keep their current text.
        /// </summary>
        private void FillData()
        {
            this.textBoxName.Text = this.Name;
            this.textBoxDuration.Text = this.DurationSeconds.ToString();
            string eventType = this.EventType;
            this.UpdateCameraName();
            this.UpdateEventNameType();
            this.SetComboSelectedTag(this.comboBoxEventType, eventType);
            this.SetComboSelectedTag(this.comboBoxExportType, this.ExportType);
            this.SetComboSelectedTag(this.cbMultipleEvents, this.MultipleEventsConfig.ToString());
        }

        /// <summary>
        /// Selects the first item whose Key equals tag. If no item matches, the current selection
        /// and its property stay as they were.
        /// </summary>
        private void SetComboSelectedTag(ComboBox combo, string tag)
        {
            int num = 0;
            foreach (object obj in combo.Items)
            {
                if (((NameValuePair<string, string>)obj).Key == tag)
                {
                    combo.SelectedIndex = num;
                    break;
                }
                ++num;
            }
        }

        /// <summary>
        /// Only textBoxDuration goes through the numeric validator.
        /// </summary>
        private bool IsValidatedTextBox(TextBox textBox)
        {
            return textBox == this.textBoxDuration;
        }

        /// <summary>
        /// Returns false for every box, the duration box included.
        /// </summary>
        private bool CanHaveZero(TextBox textBox)
        {
            return false;
        }

        private void NumericFieldEnter(object sender, EventArgs e)
        {
            this._numericValidator.FieldEnter(sender);
        }

        private void NumericFieldValidating(object sender, CancelEventArgs e)
        {
            this._numericValidator.FieldValidating(sender, "");
        }

        /// <summary>
        /// When a text box has focus, only that box is checked by the numeric validator and base
        /// validation of the other children does not run; otherwise the standard check runs.
        /// </summary>
        public override bool ValidateChildren()
        {
            if (!(this.ActiveControl is TextBox activeControl))
                return base.ValidateChildren();
            return this._numericValidator.FieldValidating((Control)activeControl, "");
        }

        /// <summary>
        /// Pairs a kind with an optional visibility predicate, the same shape as one entry of the
        /// visibility maps.
        /// </summary>
        public class VisibilityChecker
        {
            public Guid Kind { get; set; }

            public IsItemVisible Checker { get; set; }
        }

        /// <summary>
        /// One required-field check: the predicate, the label whose text names the field in the
        /// error message, and the control focused when the check fails.
        /// </summary>
        private class CheckRule
        {
            public Control ToBeFocused;
            public Label ItemName;
            public IsValidFunc IsValidChecker;
        }

        /// <summary>
        /// Decides whether a picker tree item is shown; a null entry in a visibility map means no
        /// extra test.
        /// </summary>
        public delegate bool IsItemVisible(Item item);

        private delegate bool IsValidFunc();
    }
}
