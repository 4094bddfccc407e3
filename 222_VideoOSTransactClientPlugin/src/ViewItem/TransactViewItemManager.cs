/*
 * Keeps the per-view-item settings for a Transact receipt view: the chosen transaction source,
 * whether and where cameras are shown, two camera selections and a font size. Each setting is
 * stored as a string property on the base ViewItemManager. PropertiesLoaded reads these strings
 * into fields, and each public setter writes back and saves. GenerateViewItemUserControl loads
 * properties first and, in Setup mode with no source yet, asks the user to pick one. It then
 * builds the view control. The timeline source is built lazily and cached until the selected
 * source changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Transact;
using VideoOS.Platform.UI;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.ClientPlugin.Resources;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;
using System.Windows.Forms;
using System.Linq;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    public class TransactViewItemManager : ViewItemManager
    {
        /// <summary>
        /// Property keys under which the settings are saved; the font size instead uses the literal
        /// key "_fontSize" in two places.
        /// </summary>
        private const string _selectedSourceKey = "ViewItemSelectedSource";
        private const string _cameraPositionKey = "CameraPosition";
        private const string _showCamerasKey = "ShowCameras";
        private const string _firstCameraSelectionKey = "FirstCameraSelection";
        private const string _secondCameraSelectionKey = "SecondCameraSelection";

        /// <summary>
        /// Null means no source has ever been stored; this is different from Guid.Empty, which is
        /// stored when the picker is cancelled.
        /// </summary>
        private Guid? _selectedSourceId = null;
        private Dock _cameraPosition = Dock.Top;
        private bool _showCameras = false;
        private Guid _firstCameraSelection = Guid.Empty;
        private Guid _secondCameraSelection = Guid.Empty;

        private readonly TransactSourceItemManager _itemManager;
        private readonly ReceiptViewModelFactory _receiptViewModelFactory;

        private TransactTimelineSequenceSource _timelineSequenceSource;
        private FontSize _fontSize;

        public TransactViewItemManager(TransactSourceItemManager itemManager, ReceiptViewModelFactory receiptViewModelFactory) 
            : base("TransactViewItemManager")
        {
            _itemManager = itemManager;
            _receiptViewModelFactory = receiptViewModelFactory;
        }

        public override string DisplayName
        {
            get
            {
                // SelectedSource turns a null id into Guid.Empty, so a view item with no source
                // shows whatever name the lookup gives for Guid.Empty, or an empty string.
                var sourceItem = _itemManager.GetSourceItem(SelectedSource);
                return sourceItem?.Name ?? string.Empty;
            }
        }

        public override IEnumerable<FQID> RelatedCameraIds
        {
            get
            {
                if (_selectedSourceId != null)
                {
                    var sourceItem = _itemManager.GetSourceItem((Guid)_selectedSourceId);
                    if (sourceItem != null)
                        return sourceItem.RelatedCameras
                            .Select(rc =>
                            {
                                // Related camera ids that the platform configuration can't resolve
                                // give null and are filtered out below, so the result may have
                                // fewer entries than RelatedCameras.
                                var item = Platform.Configuration.Instance.GetItem(rc, Kind.Camera);
                                return item != null ? item.FQID : null;
                            })
                            .Where(rc => rc != null);
                }
                return new List<FQID>();
            }
        }

        public override IEnumerable<TimelineSequenceSource> TimelineSequenceSources
        {
            get
            {
                // The cached source is reused until the SelectedSource setter clears it; if there
                // is no source, an empty list is returned and nothing is cached.
                if (_timelineSequenceSource == null)
                {
                    if (_selectedSourceId == null)
                        return new List<TimelineSequenceSource>();

                    _timelineSequenceSource = new TransactTimelineSequenceSource(DisplayName, _receiptViewModelFactory.CreateSingleSourceHistoricDataAccess((Guid)_selectedSourceId));
                }
                return new List<TimelineSequenceSource> { _timelineSequenceSource };
            }
        }

        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            // Loads the stored settings first, so the check below sees any source that was already
            // saved.
            PropertiesLoaded();

            // The picker is only offered while the client is in Setup mode; in other modes a view
            // item without a source still gets a control.
            if (_selectedSourceId == null && ClientControl.Instance.WorkSpaceState == WorkSpaceState.Setup)
            {
                using (var itemPickerForm = new ItemPickerForm())
                {
                    itemPickerForm.IsItemVisibleEvent += (ItemPickerForm.IsItemVisibleEventArgs e) =>
                    {
                        var item = e.Item as TransactSourceItem;
                        // Items that are not TransactSourceItem are always shown; Transact sources
                        // are shown only when licensed.
                        e.Visible = item != null ? item.IsLicensed : true;
                    };

                    itemPickerForm.ShowIcon = false;
                    itemPickerForm.Text = Strings.TransactViewItemManager_ItemPickerTitle;
                    itemPickerForm.ShowDisabledItems = true;
                    itemPickerForm.AutoAccept = true;
                    itemPickerForm.KindFilter = TransactKind.TransactSource;
                    itemPickerForm.StartPosition = FormStartPosition.CenterParent;
                    itemPickerForm.Init(_itemManager.GetItems());

                    // On cancel Guid.Empty is stored and saved, so _selectedSourceId is no longer
                    // null and the picker is not offered again for this view item.
                    if (itemPickerForm.ShowDialog() == DialogResult.OK)
                        SelectedSource = itemPickerForm.SelectedItem.FQID.ObjectId;
                    else
                        SelectedSource = Guid.Empty;
                }
            }

            return new TransactViewItemUserControl(this, _receiptViewModelFactory, _itemManager);
        }

        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            return new TransactPropertiesUserControl(this, _itemManager);
        }

        public override void PropertiesLoaded()
        {
            // If the stored value is not a valid Guid string, the Guid constructor throws.
            var selectedSource = GetProperty(_selectedSourceKey);
            if (!string.IsNullOrEmpty(selectedSource))
                _selectedSourceId = new Guid(selectedSource);

            // Without a source, the other settings keep their current field values and are not
            // read.
            if (_selectedSourceId == null)
                return;

            // The font size is saved as an integer string (see the FontSize setter); Enum.TryParse
            // also accepts numeric text, so for example "1" parses to the member with value 1.
            // Missing or bad text falls back to Small.
            if (!Enum.TryParse(GetProperty("_fontSize"), out _fontSize))
                _fontSize = FontSize.Small;
            if (!Enum.TryParse(GetProperty(_cameraPositionKey), out _cameraPosition))
                _cameraPosition = Dock.Top;

            string showIt = GetProperty(_showCamerasKey);
            // Only the exact string "1" turns cameras on; a missing value or "0" turns them off.
            _showCameras = showIt == "1";

            string firstCamera = GetProperty(_firstCameraSelectionKey);
            if (!string.IsNullOrEmpty(firstCamera))
                _firstCameraSelection = new Guid(firstCamera);
            string secondCamera = GetProperty(_secondCameraSelectionKey);
            if (!string.IsNullOrEmpty(secondCamera))
                _secondCameraSelection = new Guid(secondCamera);

            // Fixes camera selections that are no longer related to the source. For example, if
            // the first camera was removed from RelatedCameras but the second is still there, the
            // second moves into first place and second is cleared. If neither is related, both are
            // cleared and ShowCameras turns off. These corrections change only the fields and are
            // not written back with SetProperty here.
            if (_showCameras && _firstCameraSelection != Guid.Empty)
            {
                var sourceItem = _itemManager.GetSourceItem((Guid)_selectedSourceId);
                if (sourceItem != null)
                {
                    if (!sourceItem.RelatedCameras.Contains(_firstCameraSelection))
                    {
                        // first camera is not part of the source, is the second one?
                        if (_secondCameraSelection != Guid.Empty && sourceItem.RelatedCameras.Contains(_secondCameraSelection))
                            _firstCameraSelection = _secondCameraSelection;
                        else
                        {
                            _firstCameraSelection = Guid.Empty;
                            _showCameras = false;
                        }
                        _secondCameraSelection = Guid.Empty;
                    }
                    else
                    {
                        if (_secondCameraSelection != Guid.Empty && !sourceItem.RelatedCameras.Contains(_secondCameraSelection))
                            _secondCameraSelection = Guid.Empty;
                    }
                }
            }
        }

        public Guid SelectedSource
        {
            get { return _selectedSourceId.GetValueOrDefault(); }
            // Unlike the other setters, this one always writes and saves, even when the value is
            // unchanged.
            set
            {
                // Changing the source drops the cached timeline source, so TimelineSequenceSources
                // builds a new one for the new id.
                if (_selectedSourceId != value)
                    _timelineSequenceSource = null;

                _selectedSourceId = value;
                SetProperty(_selectedSourceKey, _selectedSourceId.ToString());
                SaveProperties();
            }
        }
        public Dock CameraPosition
        {
            get { return _cameraPosition; }
            set
            {
                // Writes and saves only on a real change, so setting the same value again does not
                // trigger a save.
                if( _cameraPosition != value)
                {
                    _cameraPosition = value;
                    SetProperty(_cameraPositionKey, _cameraPosition.ToString());
                    SaveProperties();
                }
            }
        }

        public bool ShowCameras
        {
            get { return _showCameras; }
            set
            {
                if (_showCameras != value)
                {
                    _showCameras = value;
                    SetProperty(_showCamerasKey, _showCameras ? "1" : "0");
                    SaveProperties();
                }
            }
        }

        public Guid FirstCameraSelection
        {
            get { return _firstCameraSelection; }
            set
            {
                if (_firstCameraSelection != value)
                {
                    _firstCameraSelection = value;
                    SetProperty(_firstCameraSelectionKey, _firstCameraSelection.ToString());
                    SaveProperties();
                }
            }
        }
        public Guid SecondCameraSelection
        {
            get { return _secondCameraSelection; }
            set
            {
                if (_secondCameraSelection != value)
                {
                    _secondCameraSelection = value;
                    SetProperty(_secondCameraSelectionKey, _secondCameraSelection.ToString());
                    SaveProperties();
                }
            }
        }

        public FontSize FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize != value)
                {
                    _fontSize = value;
                    // Stored as the enum's integer value, which PropertiesLoaded parses back
                    // through Enum.TryParse.
                    SetProperty("_fontSize", ((int)_fontSize).ToString("d"));
                    SaveProperties();
                }
            }
        }
    }
}
