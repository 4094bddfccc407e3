/*
 * Keeps the incident property settings: five drop-down slots in Group1Options and typed extra
 * fields (whole number, text, check box, decimal, date/time, JSON) in Group2Options, each also
 * reachable through its own named property. The constructor fills both lists with the same objects
 * the named properties were initialised with, so a change made through either path lands on one
 * instance. Once the lists have been replaced, for example when Json.NET reads them with the
 * Replace handling set on them, ReplacePropsWithObjectsFromList points the named properties at the
 * list entries again. It does this through AddDropDown and FindProperty, matching on PropType and
 * IncidentIdentificationTypeOrderNumber. Each IncidentProperty raises PropertyChanged when one of
 * its display fields changes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using static VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement.DynamicalTypesAndOptionsScopeStrings;

namespace VideoOS.IM.Common.GlobalDefinitions.Configuration
{
    /// <summary>
    /// The Incident Property Model
    /// </summary>
    public sealed class IncidentProperties
    {
        /// <summary>
        /// Members carry explicit numbers, and Json.NET writes enums as these integers unless a
        /// string converter is configured, so renumbering a member changes how stored settings are
        /// read back. AddDropDown and FindProperty match on this value.
        /// </summary>
        public enum TypeOfProperty
        {
            DynamicalDropDown = 10,
            Long = 20,
            String = 30,
            Bool = 40,
            Decimal = 50,
            DateTime = 60,
            Json = 70
        }

        ///<summary>
        /// The Incident Property
        ///</summary>
        public class IncidentProperty : INotifyPropertyChanged
        {
            /// <summary>
            /// Backing field for IsOn; it starts false, so the constructor's IsOn = false raises no
            /// event.
            /// </summary>
            private bool _isOn;
            /// <summary>
            /// Of the defaults in this class, only the drop-down slots set this, each to an
            /// IncidentDetails_CategoryN scope string; the rest keep the constructor's empty
            /// string. It raises no change notification.
            /// </summary>
            public string DynamicalPropKey { get; set; }
            /// <summary>
            /// Slot number within one PropType: 1 to 5 for drop-downs and 1 to 3 for each group-2
            /// type in the defaults. With PropType it forms the key that AddDropDown and
            /// FindProperty look up. The value 0, which the parameterless constructor leaves, marks
            /// an entry that ReplacePropsWithObjectsFromList drops from Group1Options.
            /// </summary>
            public int IncidentIdentificationTypeOrderNumber { get; set; }
            /// <summary>
            /// Set without notification, like the two properties above it, so no PropertyChanged
            /// event follows a change.
            /// </summary>
            public TypeOfProperty PropType { get; set; }
            public bool IsOn
            {
                get { return _isOn; }
                set
                {
                    // The equality guard means assigning the current value raises nothing, so a
                    // handler that writes the same value back does not trigger itself again.
                    if (_isOn != value)
                    {
                        _isOn = value;
                        NotifyPropertyChanged();
                    }
                }
            }
            private string _name;
            public string Name
            {
                get { return _name; }
                set
                {
                    // String != compares contents, so assigning an equal string held in a
                    // different instance raises no event.
                    if (_name != value)
                    {
                        _name = value;
                        NotifyPropertyChanged();
                    }
                }
            }

            private string _title;
            public string Title
            {
                get { return _title; }
                set
                {
                    if (_title != value)
                    {
                        _title = value;
                        NotifyPropertyChanged();
                    }
                }
            }


            private string _description;
            public string Description
            {
                get { return _description; }
                set
                {
                    if (_description != value)
                    {
                        _description = value;
                        NotifyPropertyChanged();
                    }
                }
            }

            private int _orderNumber;
            /// <summary>
            /// Separate from IncidentIdentificationTypeOrderNumber, and no lookup here reads it;
            /// the defaults number the drop-downs 0 to 4 and the group-2 fields 1 to 18 across all
            /// types.
            /// </summary>
            public int OrderNumber
            {
                get { return _orderNumber; }
                set
                {
                    if (_orderNumber != value)
                    {
                        _orderNumber = value;
                        NotifyPropertyChanged();
                    }
                }
            }

            private int _rowNumber;
            /// <summary>
            /// RowNumber and ColumnNumber are left at 0 by the constructor and by every default
            /// below.
            /// </summary>
            public int RowNumber
            {
                get { return _rowNumber; }
                set
                {
                    if (_rowNumber != value)
                    {
                        _rowNumber = value;
                        NotifyPropertyChanged();
                    }
                }
            }
            private int _columnNumber;
            public int ColumnNumber
            {
                get { return _columnNumber; }
                set
                {
                    if (_columnNumber != value)
                    {
                        _columnNumber = value;
                        NotifyPropertyChanged();
                    }
                }
            }

            /// <summary>
            /// Runs before any object initializer, so the values in the default properties below
            /// override these. IncidentIdentificationTypeOrderNumber, RowNumber and ColumnNumber
            /// stay 0, and Description stays "Prop Description" for every group-2 default, since
            /// none of them sets it. No handler can be attached yet, so the events raised here
            /// reach nobody.
            /// </summary>
            public IncidentProperty()
            {
                DynamicalPropKey = "";
                PropType = TypeOfProperty.String;
                IsOn = false;
                Name = "Property Name";
                Title = "Prop Title";
                Description = "Prop Description";
                OrderNumber = 0;
            }

            ///<summary>
            /// INotifyPropertyChanged.PropertyChanged implementation
            ///</summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName supplies the calling setter's name, e.g. "Title" from the Title
            /// setter, so setters pass no argument. With no subscribers, the null-conditional skips
            /// the call.
            /// </summary>
            private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The incidentid property is the more traditional way we store status, category1, category2...  5 is a max
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<IncidentProperty> Group1Options { get; set; }

        /// <summary>
        /// Type, Latitute etc
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<IncidentProperty> Group2Options { get; set; }

        public bool IncidentImagesFunctionaltyOn { get; set; }

        public string CustomTextLogo { get; set; }

        /// <summary>
        /// Null means no retention period is stored here; this class supplies no fallback value.
        /// </summary>
        public int? DaysToKeepIncidents { get; set; }
        public DateTime? StartingIncidentRetentionTime { get; set; }

        /// <summary>
        /// Property initializers run before the constructor body, so this exact object is what the
        /// constructor puts into Group1Options. Slot 1 is the only drop-down that starts switched
        /// on.
        /// </summary>
        public IncidentProperty DropDownProp1 { get; set; } = new IncidentProperty
        {
            DynamicalPropKey = IncidentDetails_Category1,
            PropType = TypeOfProperty.DynamicalDropDown,
            IncidentIdentificationTypeOrderNumber = 1,
            Title = "Option 1",
            Name = "Extended Property 1",
            Description = "Property Description",
            IsOn = true,
            OrderNumber = 0
        };
        public IncidentProperty DropDownProp2 { get; set; } = new IncidentProperty
        {
            DynamicalPropKey = IncidentDetails_Category2,
            PropType = TypeOfProperty.DynamicalDropDown,
            IncidentIdentificationTypeOrderNumber = 2,
            Title = "Option 2",
            Name = "Extended Property 2",
            Description = "Property Description",
            IsOn = false,
            OrderNumber = 1
        };
        public IncidentProperty DropDownProp3 { get; set; } = new IncidentProperty
        {
            DynamicalPropKey = IncidentDetails_Category3,
            PropType = TypeOfProperty.DynamicalDropDown,
            IncidentIdentificationTypeOrderNumber = 3,
            Title = "Option 3",
            Name = "Extended Property 3",
            Description = "Property Description",
            IsOn = false,
            OrderNumber = 2
        };
        public IncidentProperty DropDownProp4 { get; set; } = new IncidentProperty
        {
            DynamicalPropKey = IncidentDetails_Category4,
            PropType = TypeOfProperty.DynamicalDropDown,
            IncidentIdentificationTypeOrderNumber = 4,
            Title = "Option 4",
            Name = "Extended Property 4",
            Description = "Property Description",
            IsOn = false,
            OrderNumber = 3
        };
        /// <summary>
        /// Last drop-down slot. ReplacePropsWithObjectsFromList handles numbers 1 to 5 only, so
        /// adding a slot needs another AddDropDown call there and an entry in the constructor's
        /// list.
        /// </summary>
        public IncidentProperty DropDownProp5 { get; set; } = new IncidentProperty
        {
            DynamicalPropKey = IncidentDetails_Category5,
            PropType = TypeOfProperty.DynamicalDropDown,
            IncidentIdentificationTypeOrderNumber = 5,
            Title = "Option51",
            Name = "Extended Property 5",
            Description = "Property Description",
            IsOn = false,
            OrderNumber = 4
        };

        /// <summary>
        /// Group-2 defaults: within each PropType the slot numbers run 1 to 3 and only the first
        /// one starts on. The exceptions are the decimal and date/time fields, which all start on,
        /// and the JSON fields, which all start off.
        /// </summary>
        public IncidentProperty Prop_Long1 { get; set; } = new IncidentProperty
        {
           PropType = TypeOfProperty.Long,
           IncidentIdentificationTypeOrderNumber = 1,
           IsOn = true,
           Title = "Option Whole Number 1",
           OrderNumber = 1,
           Name = "Whole Number 1"
        };
        public IncidentProperty Prop_Long2 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Long,
            IncidentIdentificationTypeOrderNumber = 2,
            IsOn = false,
            Title = "Option Whole Number 2",
            OrderNumber = 2,
            Name = "Whole Number 2"
        };
        public IncidentProperty Prop_Long3 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Long,
            IncidentIdentificationTypeOrderNumber = 3,
            IsOn = false,
            Title = "Option Whole Number 3",
            OrderNumber = 3,
            Name = "Whole Number 3"
        };
        public IncidentProperty Prop_String1 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.String,
            IncidentIdentificationTypeOrderNumber = 1,
            IsOn = true,
            Title = "Option Text 1",
            OrderNumber = 4,
            Name = "Text 1"
        };
        public IncidentProperty Prop_String2 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.String,
            IncidentIdentificationTypeOrderNumber = 2,
            IsOn = false,
            Title = "Option Text 2",
            OrderNumber = 5,
            Name = "Text 2"
        };
        public IncidentProperty Prop_String3 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.String,
            IncidentIdentificationTypeOrderNumber = 3,
            IsOn = false,
            Title = "Option Text 3",
            OrderNumber = 6,
            Name = "Text 3"
        };
        public IncidentProperty Prop_Bool1 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Bool,
            IncidentIdentificationTypeOrderNumber = 1,
            IsOn = true,
            Title = "Option Check Box (True/False) 1",
            OrderNumber = 7,
            Name = "Check Box (True/False) 1"
        };
        public IncidentProperty Prop_Bool2 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Bool,
            IncidentIdentificationTypeOrderNumber = 2,
            IsOn = false,
            Title = "Option Check Box (True/False) 2",
            OrderNumber = 8,
            Name = "Check Box (True/False) 2"
        };
        public IncidentProperty Prop_Bool3 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Bool,
            IncidentIdentificationTypeOrderNumber = 3,
            IsOn = false,
            Title = "Option Check Box (True/False) 3",
            OrderNumber = 9,
            Name = "Check Box (True/False) 3"
        };
        public IncidentProperty Prop_Decimal1 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Decimal,
            IncidentIdentificationTypeOrderNumber = 1,
            IsOn = true,
            Title = "Option Decimal 1",
            OrderNumber = 10,
            Name = "Decimal 1"
        };
        public IncidentProperty Prop_Decimal2 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Decimal,
            IncidentIdentificationTypeOrderNumber = 2,
            IsOn = true,
            Title = "Option Decimal 2",
            OrderNumber = 11,
            Name = "Decimal 2"
        };
        public IncidentProperty Prop_Decimal3 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Decimal,
            IncidentIdentificationTypeOrderNumber = 3,
            IsOn = true,
            Title = "Option Decimal 3",
            OrderNumber = 12,
            Name = "Decimal 3"
        };
        public IncidentProperty Prop_DateTime1 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.DateTime,
            IncidentIdentificationTypeOrderNumber = 1,
            IsOn = true,
            Title = "Option DateTime 1",
            OrderNumber = 13,
            Name = "Date/Time 1"
        };
        public IncidentProperty Prop_DateTime2 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.DateTime,
            IncidentIdentificationTypeOrderNumber = 2,
            IsOn = true,
            Title = "Option DateTime 2",
            OrderNumber = 14,
            Name = "Date/Time 2"
        };
        public IncidentProperty Prop_DateTime3 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.DateTime,
            IncidentIdentificationTypeOrderNumber = 3,
            IsOn = true,
            Title = "Option DateTime 3",
            OrderNumber = 15,
            Name = "Date/Time 3"
        };
        /// <summary>
        /// The constructor does not put the JSON fields into Group2Options, so FindProperty matches
        /// them only when a supplied list holds a Json entry with the same number; otherwise each
        /// keeps this object.
        /// </summary>
        public IncidentProperty Prop_Json1 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Json,
            IncidentIdentificationTypeOrderNumber = 1,
            IsOn = false,
            Title = "Option Json 1",
            OrderNumber = 16,
            Name = "JSon 1"
        };
        public IncidentProperty Prop_Json2 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Json,
            IncidentIdentificationTypeOrderNumber = 2,
            IsOn = false,
            Title = "Option Json 2",
            OrderNumber = 17,
            Name = "JSon 2"
        };
        public IncidentProperty Prop_Json3 { get; set; } = new IncidentProperty
        {
            PropType = TypeOfProperty.Json,
            IncidentIdentificationTypeOrderNumber = 3,
            IsOn = false,
            Title = "Option Json 3",
            OrderNumber = 18,
            Name = "JSon 3"
        };

        /// <summary>
        /// Both lists are built from the already initialised named properties, so list entries and
        /// properties share instances until something replaces either side.
        /// </summary>
        public IncidentProperties()
        {
            IncidentImagesFunctionaltyOn = false;
            CustomTextLogo = string.Empty;

            // Slots enter in number order, 1 to 5.
            Group1Options = new ObservableCollection<IncidentProperty>
            {
                DropDownProp1,
                DropDownProp2,
                DropDownProp3,
                DropDownProp4,
                DropDownProp5
            };

            // Fifteen entries are added, three each of Long, String, Bool, Decimal and DateTime in
            // that order; the three JSON defaults are left out.
            Group2Options = new ObservableCollection<IncidentProperty>();

            Group2Options.Add( Prop_Long1 );
            Group2Options.Add( Prop_Long2 );
            Group2Options.Add( Prop_Long3 );
            Group2Options.Add( Prop_String1 );
            Group2Options.Add( Prop_String2 );
            Group2Options.Add( Prop_String3 );
            Group2Options.Add( Prop_Bool1 );
            Group2Options.Add( Prop_Bool2 );
            Group2Options.Add( Prop_Bool3 );
            Group2Options.Add( Prop_Decimal1 );
            Group2Options.Add( Prop_Decimal2 );
            Group2Options.Add( Prop_Decimal3 );
            Group2Options.Add(Prop_DateTime1);
            Group2Options.Add(Prop_DateTime2);
            Group2Options.Add(Prop_DateTime3);
        }

        ///<summary>
        /// Method to handle some temporary issues between solution 2019 R2 and 2019 R3.
        ///</summary>
        public void ReplacePropsWithObjectsFromList()
        {
            // Nothing is re-linked when Group1Options is null or empty, and that includes the
            // group-2 fields, which are handled further down inside this same branch.
            if(Group1Options != null && Group1Options.Count > 0)
            {
                // For each slot 1 to 5, the first matching list entry replaces the named property,
                // and a slot missing from the list gets the named property's own object appended
                // instead. Example: a list holding drop-down entries numbered 1, 3 and 0 ends as
                // 1, 3, 2, 4, 5 after the removal below, with fields 1 and 3 now pointing at the
                // list's objects.
                DropDownProp1 = AddDropDown(DropDownProp1, 1);
                DropDownProp2 = AddDropDown(DropDownProp2, 2);
                DropDownProp3 = AddDropDown(DropDownProp3, 3);
                DropDownProp4 = AddDropDown(DropDownProp4, 4);
                DropDownProp5 = AddDropDown(DropDownProp5, 5);

                // Uses the Extensions.RemoveAll helper. It runs after the slots are filled, and
                // every object appended there has already been renumbered to 1 to 5. Only leftover
                // entries numbered 0 or less, such as ones built by the parameterless constructor,
                // are removed.
                Group1Options.RemoveAll(o => o.IncidentIdentificationTypeOrderNumber <= 0);

                // Unlike the drop-downs, a group-2 field missing from Group2Options is not
                // appended; the named property keeps its own object, which then is not in the
                // list.
                Prop_Long1 = FindProperty(TypeOfProperty.Long, 1, Prop_Long1);
                Prop_Long2 = FindProperty(TypeOfProperty.Long, 2, Prop_Long2);
                Prop_Long3 = FindProperty(TypeOfProperty.Long, 3, Prop_Long3);
                Prop_String1 = FindProperty(TypeOfProperty.String, 1, Prop_String1);
                Prop_String2 = FindProperty(TypeOfProperty.String, 2, Prop_String2);
                Prop_String3 = FindProperty(TypeOfProperty.String, 3, Prop_String3);
                Prop_Bool1 = FindProperty(TypeOfProperty.Bool, 1, Prop_Bool1);
                Prop_Bool2 = FindProperty(TypeOfProperty.Bool, 2, Prop_Bool2);
                Prop_Bool3 = FindProperty(TypeOfProperty.Bool, 3, Prop_Bool3);
                Prop_Decimal1 = FindProperty(TypeOfProperty.Decimal, 1, Prop_Decimal1);
                Prop_Decimal2 = FindProperty(TypeOfProperty.Decimal, 2, Prop_Decimal2);
                Prop_Decimal3 = FindProperty(TypeOfProperty.Decimal, 3, Prop_Decimal3);

                Prop_DateTime1 = FindProperty(TypeOfProperty.DateTime, 1, Prop_DateTime1);
                Prop_DateTime2 = FindProperty(TypeOfProperty.DateTime, 2, Prop_DateTime2);
                Prop_DateTime3 = FindProperty(TypeOfProperty.DateTime, 3, Prop_DateTime3);

                Prop_Json1 = FindProperty(TypeOfProperty.Json, 1, Prop_Json1);
                Prop_Json2 = FindProperty(TypeOfProperty.Json, 2, Prop_Json2);
                Prop_Json3 = FindProperty(TypeOfProperty.Json, 3, Prop_Json3);
            }
        }

        /// <summary>
        /// Returns the slot's object: an existing DynamicalDropDown entry with this number in
        /// Group1Options if there is one, otherwise dropDownProp after appending it to the list.
        /// </summary>
        private IncidentProperty AddDropDown(IncidentProperty dropDownProp, int incidentIdentificationTypeOrderNumber)
        {
            // If several entries share the number, the first in list order wins and the others
            // stay in the list untouched.
            IncidentProperty existing = Group1Options.FirstOrDefault(o => o.PropType == TypeOfProperty.DynamicalDropDown && o.IncidentIdentificationTypeOrderNumber == incidentIdentificationTypeOrderNumber);

            if(existing != null)
            {
                return existing;
            }
            if (dropDownProp != null)
            {
                // Renumbering before the append keeps the object findable under this slot on later
                // calls and keeps it out of the number-0 cleanup that follows; e.g. a field read
                // back with 0 becomes 3 for slot 3.
                dropDownProp.IncidentIdentificationTypeOrderNumber = incidentIdentificationTypeOrderNumber;
            }

            // Appended at the end, so missing slots follow the entries already present rather than
            // sitting in number order.
            Group1Options.Add(dropDownProp);
            return dropDownProp;
        }

        /// <summary>
        /// Read-only lookup: returns the first Group2Options entry with this type and number,
        /// otherwise defaultValue, and never changes the list.
        /// </summary>
        private IncidentProperty FindProperty(TypeOfProperty propertyType, int incidentIdentificationTypeOrderNumber, IncidentProperty defaultValue)
        {
            return Group2Options.FirstOrDefault(o => o.PropType == propertyType && o.IncidentIdentificationTypeOrderNumber == incidentIdentificationTypeOrderNumber)
                   ?? defaultValue;
        }
    }
}
