using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    /// <summary>
    /// Interaction logic for IncidentDetailsToSave_WPFControl.xaml
    /// </summary>
    public partial class IncidentDetailsToSave_WPFControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// ActiveObject is the DtoInterface that the user-control incident type appply to
        /// </summary>
        private DtoIncident _activeObject;
        /// <summary>
        /// All the dynamic options (types, custom options...) of all (DtoProblemType)MyActiveDtoIncident.DtoSites[0].ProblemType
        /// </summary>
        private List<DtoDynamicalDataTypesAndOptions> _allDynamicOptions;
        /// <summary>
        /// All the dynamic options (types, custom options...) that is in the scope MyActiveDtoIncident.DtoSites[0].ProblemType
        /// </summary>
        private ICollectionView _allDynamicOptionsCollectionViewIncidentType;

        /// <summary>
        /// Starting with an empty DtoIncident gives the bindings a non-null object before the host
        /// assigns its own.
        /// </summary>
        public IncidentDetailsToSave_WPFControl()
        {
            InitializeComponent();

            ActiveObject = new DtoIncident();
            // Permissions are rechecked on every Loaded event, so the save button's visibility
            // follows the current rights whenever the control is shown.
            this.Loaded += (sender, args) =>
            {
                CheckPermissions();
            };
        }

        #region Custom events and exposed variables
        //////////////////////////////////////////////////////////////////////////////////////
        /* This code let us bind eg. ActiveObject.TypeStr = "Crime" property to the textbox, so when the user inserts information, the ActiveObject.TypeStr gets updated*/
        public DtoIncident ActiveObject
        {
            get
            {
                return _activeObject;
            }

            set
            {
                // This is a reference comparison. Assigning the same instance raises nothing, and
                // edits inside the incident never raise PropertyChanged from this control.
                if (_activeObject != value)
                {
                    _activeObject = value;
                    NotifyPropertyChanged();
                }

            }
        }

        public List<DtoDynamicalDataTypesAndOptions> AllDynamicOptions
        {
            get
            {
                return _allDynamicOptions;
            }
            set
            {
                // Only a new list reference rebuilds the view. Items added to the list already
                // assigned do not reach it.
                if (_allDynamicOptions != value)
                {
                    _allDynamicOptions = value;

                    AllDynamicOptionsCollectionView_IncidentType = new CollectionViewSource { Source = _allDynamicOptions }.View;
                    AllDynamicOptionsCollectionView_IncidentType.SortDescriptions.Clear();
                    // Existing sorts are cleared first so that Id is the only ordering. For
                    // example, Ids 3, 1, 2 are listed as 1, 2, 3.
                    AllDynamicOptionsCollectionView_IncidentType.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));
                    // Custom Class filter
                    AllDynamicOptionsCollectionView_IncidentType.Filter = AllDynamicalOptionCollection_IncidentType_Filter;
                    // Applies the filter and the sort to the new view in one pass.
                    AllDynamicOptionsCollectionView_IncidentType.Refresh();

                    // The view property has already raised its own notification, and this one
                    // reports the list change.
                    NotifyPropertyChanged();
                }
            }
        }
        public ICollectionView AllDynamicOptionsCollectionView_IncidentType
        {
            get
            {
                return _allDynamicOptionsCollectionViewIncidentType;
            }
            set
            {
                if (_allDynamicOptionsCollectionViewIncidentType != value)
                {
                    _allDynamicOptionsCollectionViewIncidentType = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////  This user-control custom events (ie. MyActionChosen)

        public enum MyFormActions
        {
            Cancel,
            Save
        }

        /// <summary>
        /// inNewObjectDetails may be omitted, but this control always passes ActiveObject.
        /// </summary>
        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction, DtoIncident inNewObjectDetails = null);

        public event MyActionChosenEventHandler MyActionChosen;


        /// <summary>
        /// Call this function to raise the event
        /// </summary>
        public void NotifyMyActionChosen(MyFormActions inMyFormAction, DtoIncident inNewObjectDetails = null)
        {
            MyActionChosen?.Invoke(inMyFormAction, inNewObjectDetails);
        }

        #endregion

        //////////////////////////////////////////////////////////////  Filters definition

        /// <summary>
        /// Helper function - returns true if the item is a DtoCustomOption scoped for incident type
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool AllDynamicalOptionCollection_IncidentType_Filter(object item)
        {
            // Null and items of any other type are excluded.
            bool result = false;

            DtoDynamicalDataTypesAndOptions myDtoDynamicalDataTypesAndOptions = item as DtoDynamicalDataTypesAndOptions;
            if (myDtoDynamicalDataTypesAndOptions != null)
            {
                // This is an exact string equality, so a scope that differs only in case is
                // filtered out.
                result = myDtoDynamicalDataTypesAndOptions.PropertyScopeStr == DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Type;
            }

            return result;
        }

        //////////////////////////////////////////////////////////////  Code Behind Events

        private void CheckPermissions()
        {
            // Show/hide buttons based on permissions
            if (CommonCode.GlobalFunctionsWPFControls.CheckPermission("743C1A10-C864-4F9F-8A56-57F31E42D1DB", "GENERIC_WRITE"))
                button_ok.Visibility = Visibility.Visible;
            else
                button_ok.Visibility = Visibility.Collapsed;
        }

        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            // Save passes the live ActiveObject instance, not a copy.
            NotifyMyActionChosen(MyFormActions.Save, ActiveObject);
        }

        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel passes the same instance, with any edits already bound into it. Receivers
            // must use the action value to decide whether to discard them.
            NotifyMyActionChosen(MyFormActions.Cancel, ActiveObject);
        }

        private void Button_deselect_type_Click(object sender, RoutedEventArgs e)
        {
            ActiveObject.TypeStr = null; // this will be passed to the cancel event args, so we need to deselect this.
        }

        #region PropertiesNotifierImplementation ////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, for example "ActiveObject" from
        /// that setter.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
