/*
 * Holds one incident's data for transfer between layers and for data binding: scalar fields, five
 * category slots, option objects for type and status, groups of extended typed values with titles
 * and descriptions, and lists of comments, calls, video sequences and activity logs. Most incident
 * fields have a guarded setter. It stores the value and calls NotifyPropertyChanged with the
 * property's own name only when the new value differs from the stored one. The extended properties
 * are plain auto-properties with no notification. User and DynamicLockerStatusStr compute their
 * text from other members on every read. CopyMyBasicPropsToObject pushes this object's non-list
 * values into another instance, and IsChangesExistOnBasicProps checks nearly the same set of
 * values against another instance, so a copy taken before editing can later be compared with the
 * edited object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Imad;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.User;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.Common;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.Imad;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.ServiceDatabase;



namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident
{
    /// <summary>
    /// DtoIncident is a class that is used as a Data Transfer Object (DTO).
    /// It hold all the needed incident fields.
    /// </summary>
    public class DtoIncident : ADtoBaseEntity, IDtoIncident
    {


        #region Incident fields.

        /// <summary>
        /// Backing field for Reference; as a long it starts at 0 on a new instance, so an incident
        /// that was never assigned a reference reads as 0 rather than as absent.
        /// </summary>
        long _Reference;
        /// <summary>
        /// The setter pattern used here repeats for the fields below: write the backing field, then
        /// notify with the matching property name string, so a renamed property must also get its
        /// string argument renamed or listeners will hear the old name.
        /// </summary>
        public long Reference
        {
            get { return _Reference; }
            set
            {
                // Assigning the value already held is a no-op: nothing is stored and no
                // notification is raised, so repeated writes of the same number stay silent.
                if (_Reference != value)
                {
                    _Reference = value;
                    NotifyPropertyChanged("Reference");
                }
            }
        }

        /// <summary>
        /// Backing field for ReferenceStr, kept apart from the numeric Reference; neither setter
        /// updates the other, so the two can hold unrelated values.
        /// </summary>
        string _ReferenceStr;
        public string ReferenceStr
        {
            get { return _ReferenceStr; }
            set
            {
                // For strings != compares content, so assigning an equal string built elsewhere
                // raises no notification, while null and an empty string count as different and do
                // raise one.
                if (_ReferenceStr != value)
                {
                    _ReferenceStr = value;
                    NotifyPropertyChanged("ReferenceStr");
                }
            }
        }
	

        /// <summary>
        /// Text form of the incident type, stored independently of TypeId and Type; setting one of
        /// the three never updates the others.
        /// </summary>
        string _TypeStr;
        public string TypeStr
        {
            get { return _TypeStr; }
            set
            {
                if (_TypeStr != value)
                {
                    _TypeStr = value;
                    NotifyPropertyChanged("TypeStr");
                }
            }
        }

        /// <summary>
        /// Nullable id, where null means no type has been set; the lifted != treats null and null
        /// as equal and null and any number as different.
        /// </summary>
        long? _TypeId;
        public long? TypeId
        {
            get { return _TypeId; }
            set
            {
                // Example: changing TypeId from null to 4 notifies, while setting 4 again or null
                // onto null does not.
                if (_TypeId != value)
                {
                    _TypeId = value;
                    NotifyPropertyChanged("TypeId");
                }
            }
        }

        /// <summary>
        /// Option object for the type; it is held by reference and not cloned, so any change made
        /// through it is seen by every holder of the same instance.
        /// </summary>
        DtoDynamicalDataTypesAndOptions _Type;
        public DtoDynamicalDataTypesAndOptions Type
        {
            get { return _Type; }
            set
            {
                // Unless DtoDynamicalDataTypesAndOptions overloads the operator, this is a
                // reference comparison: a different instance with identical content still counts
                // as a change and notifies.
                if (_Type != value)
                {
                    _Type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }
	

        /// <summary>
        /// Text form of the status, independent of StatusId and Status in the same way as TypeStr
        /// is of the type fields.
        /// </summary>
        string _StatusStr;
        public string StatusStr
        {
            get { return _StatusStr; }
            set
            {
                if (_StatusStr != value)
                {
                    _StatusStr = value;
                    NotifyPropertyChanged("StatusStr");
                }
            }
        }

        /// <summary>
        /// Nullable status id, with null meaning no status set; equality follows the lifted
        /// nullable rule described for TypeId.
        /// </summary>
        long? _StatusId;
        public long? StatusId
        {
            get { return _StatusId; }
            set
            {
                if (_StatusId != value)
                {
                    _StatusId = value;
                    NotifyPropertyChanged("StatusId");
                }
            }
        }

        /// <summary>
        /// Status option object, compared and stored by reference as with Type.
        /// </summary>
        DtoDynamicalDataTypesAndOptions _Status;
        public DtoDynamicalDataTypesAndOptions Status
        {
            get { return _Status; }
            set
            {
                if (_Status != value)
                {
                    _Status = value;
                    NotifyPropertyChanged("Status");
                }
            }
        }


        /// <summary>
        /// Stored separately from SequencesList; nothing in this class keeps it in step with that
        /// list's Count, so it can disagree with the number of sequences actually loaded.
        /// </summary>
        int? _SequencesCount;
        public int? SequencesCount
        {
            get { return  _SequencesCount; }
            set
            {
                if (_SequencesCount != value)
                {
                    _SequencesCount = value;
                    NotifyPropertyChanged("SequencesCount");
                }
            }
        }
	

        /// <summary>
        /// The getter derives its result from the base-class user names instead of reading _User.
        /// </summary>
        public string User
        {
            get 
            {
                var v = CreatedUserName;
                // Falls back to the modifier only when the creator name is null, empty or
                // whitespace; example: CreatedUserName "  " and ModifiedUserName "op2" gives
                // "op2", and if both are blank the blank creator value or null is returned.
                if (string.IsNullOrWhiteSpace(v)) v = ModifiedUserName;
                return v;
            }
            set
            {
                // The change check compares against _User, not against what the getter returns, so
                // whether this notifies depends only on the last value assigned here.
                if (_User != value)
                {
                    _User = value;
                    NotifyPropertyChanged("User");
                }
            }
        }
        /// <summary>
        /// Receives assignments to User, including the one made by CopyMyBasicPropsToObject.
        /// </summary>
        string _User;


        /// <summary>
        /// Nullable start moment; null means not set, and it is independent of the text in
        /// StartStr.
        /// </summary>
        DateTime? _Start;
        public DateTime? Start
        {
            get { return _Start; }
            set
            {
                if (_Start != value)
                {
                    _Start = value;
                    NotifyPropertyChanged("Start");
                }
            }
        }

        /// <summary>
        /// Text form of the start, kept apart from Start; neither setter parses or formats the
        /// other.
        /// </summary>
        string _StartStr;
        public string StartStr
        {
            get { return _StartStr; }
            set
            {
                if (_StartStr != value)
                {
                    _StartStr = value;
                    NotifyPropertyChanged("StartStr");
                }
            }
        }

        /// <summary>
        /// Nullable end moment; nothing here checks that it falls after Start.
        /// </summary>
        DateTime? _End;
        public DateTime? End
        {
            get { return _End; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so the same clock
                // reading tagged as local or as UTC counts as unchanged and raises no
                // notification.
                if (_End != value)
                {
                    _End = value;
                    NotifyPropertyChanged("End");
                }
            }
        }

        /// <summary>
        /// Nullable duration, stored as given and not derived from Start and End.
        /// </summary>
        TimeSpan? _Time;
        public TimeSpan? Time
        {
            get { return _Time; }
            set
            {
                if (_Time != value)
                {
                    _Time = value;
                    NotifyPropertyChanged("Time");
                }
            }
        }

        /// <summary>
        /// Nullable date, stored independently of Start and End.
        /// </summary>
        DateTime? _Date;
        public DateTime? Date
        {
            get { return _Date; }
            set
            {
                if (_Date != value)
                {
                    _Date = value;
                    NotifyPropertyChanged("Date");
                }
            }
        }

          
        /// <summary>
        /// Plain stored string with change notification; DynamicLockerStatusStr builds its text
        /// without reading it.
        /// </summary>
        string _DynamicLockerStatusStrDb1;
        public string DynamicLockerStatusStrDb1
        {
            get { return _DynamicLockerStatusStrDb1; }
            set
            {
                if (_DynamicLockerStatusStrDb1 != value)
                {
                    _DynamicLockerStatusStrDb1 = value;
                    NotifyPropertyChanged("DynamicLockerStatusStrDb1");
                }
            }
        }

          
        /// <summary>
        /// Second stored string of the same kind, also not read by DynamicLockerStatusStr.
        /// </summary>
        string _DynamicLockerStatusStrDb2;
        public string DynamicLockerStatusStrDb2
        {
            get { return _DynamicLockerStatusStrDb2; }
            set
            {
                if (_DynamicLockerStatusStrDb2 != value)
                {
                    _DynamicLockerStatusStrDb2 = value;
                    NotifyPropertyChanged("DynamicLockerStatusStrDb2");
                }
            }
        }
        

        /// <summary>
        /// Read-only and computed on each read from SequencesList; it has no backing field and
        /// raises no notification under its own name.
        /// </summary>
        public string DynamicLockerStatusStr
        {
            get 
            {
                // Starts empty, though both branches below overwrite it before it is returned.
                var v = "";
                // With a null list, SequencesList?.Count is a null int?, and null > 0 is false, so
                // null falls to the else branch the same way as an empty list. Example: 3
                // sequences gives "3 Videos in Incident", 1 gives "1 Videos in Incident", 0 or
                // null gives "No Videos".
                if (SequencesList?.Count > 0) v = string.Format("{0} Videos in Incident", SequencesList.Count);
                else v = "No Videos";
                return v; 
            }
        }


        /// <summary>
        /// Free-text description; the string rules noted for ReferenceStr decide when it notifies.
        /// </summary>
        string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }


        #endregion Incident fields.



        #region External properties.

        //Extended properties.
        public long ExtPropLong1 { get; set; }
        /// <summary>
        /// Each extended value has a _Title and _Desc string beside it. Like the values they are
        /// plain auto-properties, so setting them raises no change notification.
        /// </summary>
        public string ExtPropLong1_Title { get; set; }
        public string ExtPropLong1_Desc { get; set; }
        public long ExtPropLong2 { get; set; }
        public string ExtPropLong2_Title { get; set; }
        public string ExtPropLong2_Desc { get; set; }
        public long ExtPropLong3 { get; set; }
        public string ExtPropLong3_Title { get; set; }
        public string ExtPropLong3_Desc { get; set; }

        /// <summary>
        /// String extended values default to null and are copied and compared by content in the two
        /// methods below.
        /// </summary>
        public string ExtPropString1 { get; set; }
        public string ExtPropString1_Title { get; set; }
        public string ExtPropString1_Desc { get; set; }
        public string ExtPropString2 { get; set; }
        public string ExtPropString2_Title { get; set; }
        public string ExtPropString2_Desc { get; set; }
        public string ExtPropString3 { get; set; }
        public string ExtPropString3_Title { get; set; }
        public string ExtPropString3_Desc { get; set; }

        /// <summary>
        /// Boolean extended values default to false, so an unset flag cannot be told apart from one
        /// set to false.
        /// </summary>
        public bool ExtPropBool1 { get; set; }
        public string ExtPropBool1_Title { get; set; }
        public string ExtPropBool1_Desc { get; set; }
        public bool ExtPropBool2 { get; set; }
        public string ExtPropBool2_Title { get; set; }
        public string ExtPropBool2_Desc { get; set; }
        public bool ExtPropBool3 { get; set; }
        public string ExtPropBool3_Title { get; set; }
        public string ExtPropBool3_Desc { get; set; }

        /// <summary>
        /// Decimal extended values default to 0; decimal equality is numeric, so 1.0 and 1.00
        /// compare as equal in IsChangesExistOnBasicProps.
        /// </summary>
        public decimal ExtPropDecimal1 { get; set; }
        public string ExtPropDecimal1_Title { get; set; }
        public string ExtPropDecimal1_Desc { get; set; }
        public decimal ExtPropDecimal2 { get; set; }
        public string ExtPropDecimal2_Title { get; set; }
        public string ExtPropDecimal2_Desc { get; set; }
        public decimal ExtPropDecimal3 { get; set; }
        public string ExtPropDecimal3_Title { get; set; }
        public string ExtPropDecimal3_Desc { get; set; }

        /// <summary>
        /// Date-time extended values are nullable and carry an extra _Configuration string besides
        /// title and description.
        /// </summary>
        public DateTime? ExtPropDateTime1 { get; set; }
        public string ExtPropDateTime1_Title { get; set; }
        public string ExtPropDateTime1_Desc { get; set; }
        public string ExtPropDateTime1_Configuration { get; set; }
        
        public DateTime? ExtPropDateTime2 { get; set; }
        public string ExtPropDateTime2_Title { get; set; }
        public string ExtPropDateTime2_Desc { get; set; }
        public string ExtPropDateTime2_Configuration { get; set; }
        
        public DateTime? ExtPropDateTime3 { get; set; }
        public string ExtPropDateTime3_Title { get; set; }
        public string ExtPropDateTime3_Desc { get; set; }
        public string ExtPropDateTime3_Configuration { get; set; }

        /// <summary>
        /// The JSON extended values and their configurations are held as raw strings; this class
        /// neither parses nor validates them, and comparison is by exact text, so reformatted but
        /// equal JSON counts as a change.
        /// </summary>
        public string ExtPropJSon1 { get; set; }
        public string ExtPropJSon1_Title { get; set; }
        public string ExtPropJSon1_Desc { get; set; }
        public string ExtPropJSon1_Configuration { get; set; }

        public string ExtPropJSon2 { get; set; }
        public string ExtPropJSon2_Title { get; set; }
        public string ExtPropJSon2_Desc { get; set; }
        public string ExtPropJSon2_Configuration { get; set; }

        public string ExtPropJSon3 { get; set; }
        public string ExtPropJSon3_Title { get; set; }
        public string ExtPropJSon3_Desc { get; set; }
        public string ExtPropJSon3_Configuration { get; set; }

        /// <summary>
        /// Group-level configuration strings, copied and compared like the other extended strings.
        /// </summary>
        public string ExtendedPropsGroup1_JSonConfiguration { get; set; }
        public string ExtendedPropsGroup2_JSonConfiguration { get; set; }
        #endregion External properties.


        #region Referenced entities.

        /// <summary>
        /// Nullable id of the first category, set independently of the Category1 object; assigning
        /// one does not update the other.
        /// </summary>
        long? _Category1Id;
        public long? Category1Id
        {
            get { return _Category1Id; }
            set
            {
                if (_Category1Id != value)
                {
                    _Category1Id = value;
                    NotifyPropertyChanged("Category1Id");
                }
            }
        }

        /// <summary>
        /// Category object held by reference, so a copy made by CopyMyBasicPropsToObject shares
        /// this same instance.
        /// </summary>
        DtoDynamicalDataTypesAndOptions _Category1;
        public DtoDynamicalDataTypesAndOptions Category1
        {
            get { return _Category1; }
            set
            {
                if (_Category1 != value)
                {
                    _Category1 = value;
                    NotifyPropertyChanged("Category1");
                }
            }
        }
	

        /// <summary>
        /// Second category id, with the same null meaning and independence from its object as
        /// Category1Id.
        /// </summary>
        long? _Category2Id;
        public long? Category2Id
        {
            get { return _Category2Id; }
            set
            {
                if (_Category2Id != value)
                {
                    _Category2Id = value;
                    NotifyPropertyChanged("Category2Id");
                }
            }
        }

        /// <summary>
        /// Second category object, compared and stored by reference.
        /// </summary>
        DtoDynamicalDataTypesAndOptions _Category2;
        public DtoDynamicalDataTypesAndOptions Category2
        {
            get { return _Category2; }
            set
            {
                if (_Category2 != value)
                {
                    _Category2 = value;
                    NotifyPropertyChanged("Category2");
                }
            }
        }
	

        /// <summary>
        /// Third category id, same pattern as the first two.
        /// </summary>
        long? _Category3Id;
        public long? Category3Id
        {
            get { return _Category3Id; }
            set
            {
                if (_Category3Id != value)
                {
                    _Category3Id = value;
                    NotifyPropertyChanged("Category3Id");
                }
            }
        }

        /// <summary>
        /// Third category object, stored by reference.
        /// </summary>
        DtoDynamicalDataTypesAndOptions _Category3;
        public DtoDynamicalDataTypesAndOptions Category3
        {
            get { return _Category3; }
            set
            {
                if (_Category3 != value)
                {
                    _Category3 = value;
                    NotifyPropertyChanged("Category3");
                }
            }
        }
	

        /// <summary>
        /// Fourth category id, same pattern.
        /// </summary>
        long? _Category4Id;
        public long? Category4Id
        {
            get { return _Category4Id; }
            set
            {
                if (_Category4Id != value)
                {
                    _Category4Id = value;
                    NotifyPropertyChanged("Category4Id");
                }
            }
        }

        /// <summary>
        /// Fourth category object, stored by reference.
        /// </summary>
        DtoDynamicalDataTypesAndOptions _Category4;
        public DtoDynamicalDataTypesAndOptions Category4
        {
            get { return _Category4; }
            set
            {
                if (_Category4 != value)
                {
                    _Category4 = value;
                    NotifyPropertyChanged("Category4");
                }
            }
        }
	

        /// <summary>
        /// Fifth category id, same pattern.
        /// </summary>
        long? _Category5Id;
        public long? Category5Id
        {
            get { return _Category5Id; }
            set
            {
                if (_Category5Id != value)
                {
                    _Category5Id = value;
                    NotifyPropertyChanged("Category5Id");
                }
            }
        }

        /// <summary>
        /// Fifth category object, stored by reference.
        /// </summary>
        DtoDynamicalDataTypesAndOptions _Category5;
        public DtoDynamicalDataTypesAndOptions Category5
        {
            get { return _Category5; }
            set
            {
                if (_Category5 != value)
                {
                    _Category5 = value;
                    NotifyPropertyChanged("Category5");
                }
            }
        }
	

        /// <summary>
        /// Comment list; it may be null, and it is neither copied nor compared by the two methods
        /// at the end of the class.
        /// </summary>
        List<DtoIncidentComment> _IncidentCommentsList;
        public List<DtoIncidentComment> IncidentCommentsList
        {
            get { return _IncidentCommentsList; }
            set
            {
                // List<T> does not overload !=, so this compares references: adding or removing
                // items in place raises no notification, while assigning a new list with identical
                // contents does.
                if (_IncidentCommentsList != value)
                {
                    _IncidentCommentsList = value;
                    NotifyPropertyChanged("IncidentCommentsList");
                }
            }
        }
	

        /// <summary>
        /// Call list, under the same reference rules and likewise left out of the copy and
        /// comparison.
        /// </summary>
        List<DtoIncidentCall> _IncidentCallsList;
        public List<DtoIncidentCall> IncidentCallsList
        {
            get { return _IncidentCallsList; }
            set
            {
                if (_IncidentCallsList != value)
                {
                    _IncidentCallsList = value;
                    NotifyPropertyChanged("IncidentCallsList");
                }
            }
        }
	

        /// <summary>
        /// Sequence list that DynamicLockerStatusStr counts on each read; its count is not written
        /// into SequencesCount.
        /// </summary>
        List<DtoIncidentSequence> _SequencesList;
        public List<DtoIncidentSequence> SequencesList
        {
            get { return _SequencesList; }
            set
            {
                // A notification here is raised only when a different list instance is assigned,
                // so adding a sequence to the current list changes DynamicLockerStatusStr without
                // any notification.
                if (_SequencesList != value)
                {
                    _SequencesList = value;
                    NotifyPropertyChanged("SequencesList");
                }
            }
        }
	

        /// <summary>
        /// Activity log list, under the same reference rules and also outside the copy and
        /// comparison.
        /// </summary>
        List<DtoIncidentActivityLog> _ActivityLogsList;
        public List<DtoIncidentActivityLog> ActivityLogsList
        {
            get { return _ActivityLogsList; }
            set
            {
                if (_ActivityLogsList != value)
                {
                    _ActivityLogsList = value;
                    NotifyPropertyChanged("ActivityLogsList");
                }
            }
        }

        #endregion Referenced entities.



        #region Equality - Two objects contains same data or not.

        //This function copy from the caller object it's inner properties to a given output object.
        public void CopyMyBasicPropsToObject(DtoIncident currentObject_InitialValues)
        {
            // A null target makes the whole method a no-op with no exception.
            if (currentObject_InitialValues != null)
            {
                // Values go through the target's property setters, so the target notifies for each
                // guarded property whose value differs; object values such as Category2 are
                // assigned by reference and shared, not cloned, and the four lists are not copied
                // at all.
                currentObject_InitialValues.Category2 = this.Category2;
                currentObject_InitialValues.Category2Id = this.Category2Id;
                currentObject_InitialValues.Category4 = this.Category4;
                currentObject_InitialValues.Category4Id = this.Category4Id;
                currentObject_InitialValues.CreatedUserId = this.CreatedUserId;
                currentObject_InitialValues.CreatedUserName = this.CreatedUserName;
                currentObject_InitialValues.Date = this.Date;
                currentObject_InitialValues.Description = this.Description;
                currentObject_InitialValues.End = this.End;
                currentObject_InitialValues.ExtendedPropsGroup1_JSonConfiguration = this.ExtendedPropsGroup1_JSonConfiguration;
                currentObject_InitialValues.ExtendedPropsGroup2_JSonConfiguration = this.ExtendedPropsGroup2_JSonConfiguration;
                currentObject_InitialValues.ExtPropBool1 = this.ExtPropBool1;
                currentObject_InitialValues.ExtPropBool1_Desc = this.ExtPropBool1_Desc;
                currentObject_InitialValues.ExtPropBool1_Title = this.ExtPropBool1_Title;
                currentObject_InitialValues.ExtPropBool2 = this.ExtPropBool2;
                currentObject_InitialValues.ExtPropBool2_Desc = this.ExtPropBool2_Desc;
                currentObject_InitialValues.ExtPropBool2_Title = this.ExtPropBool2_Title;
                currentObject_InitialValues.ExtPropBool3 = this.ExtPropBool3;
                currentObject_InitialValues.ExtPropBool3_Desc = this.ExtPropBool3_Desc;
                currentObject_InitialValues.ExtPropBool3_Title = this.ExtPropBool3_Title;
                currentObject_InitialValues.ExtPropDateTime1 = this.ExtPropDateTime1;
                currentObject_InitialValues.ExtPropDateTime1_Configuration = this.ExtPropDateTime1_Configuration;
                currentObject_InitialValues.ExtPropDateTime1_Desc = this.ExtPropDateTime1_Desc;
                currentObject_InitialValues.ExtPropDateTime1_Title = this.ExtPropDateTime1_Title;
                currentObject_InitialValues.ExtPropDateTime2 = this.ExtPropDateTime2;
                currentObject_InitialValues.ExtPropDateTime2_Configuration = this.ExtPropDateTime2_Configuration;
                currentObject_InitialValues.ExtPropDateTime2_Desc = this.ExtPropDateTime2_Desc;
                currentObject_InitialValues.ExtPropDateTime2_Title = this.ExtPropDateTime2_Title;
                currentObject_InitialValues.ExtPropDateTime3 = this.ExtPropDateTime3;
                currentObject_InitialValues.ExtPropDateTime3_Configuration = this.ExtPropDateTime3_Configuration;
                currentObject_InitialValues.ExtPropDateTime3_Desc = this.ExtPropDateTime3_Desc;
                currentObject_InitialValues.ExtPropDateTime3_Title = this.ExtPropDateTime3_Title;
                currentObject_InitialValues.ExtPropDecimal1 = this.ExtPropDecimal1;
                currentObject_InitialValues.ExtPropDecimal1_Desc = this.ExtPropDecimal1_Desc;
                currentObject_InitialValues.ExtPropDecimal1_Title = this.ExtPropDecimal1_Title;
                currentObject_InitialValues.ExtPropDecimal2 = this.ExtPropDecimal2;
                currentObject_InitialValues.ExtPropDecimal2_Desc = this.ExtPropDecimal2_Desc;
                currentObject_InitialValues.ExtPropDecimal2_Title = this.ExtPropDecimal2_Title;
                currentObject_InitialValues.ExtPropDecimal3 = this.ExtPropDecimal3;
                currentObject_InitialValues.ExtPropDecimal3_Desc = this.ExtPropDecimal3_Desc;
                currentObject_InitialValues.ExtPropDecimal3_Title = this.ExtPropDecimal3_Title;
                currentObject_InitialValues.ExtPropJSon1 = this.ExtPropJSon1;
                currentObject_InitialValues.ExtPropJSon1_Configuration = this.ExtPropJSon1_Configuration;
                currentObject_InitialValues.ExtPropJSon1_Desc = this.ExtPropJSon1_Desc;
                currentObject_InitialValues.ExtPropJSon1_Title = this.ExtPropJSon1_Title;
                currentObject_InitialValues.ExtPropJSon2 = this.ExtPropJSon2;
                currentObject_InitialValues.ExtPropJSon2_Configuration = this.ExtPropJSon2_Configuration;
                currentObject_InitialValues.ExtPropJSon2_Desc = this.ExtPropJSon2_Desc;
                currentObject_InitialValues.ExtPropJSon2_Title = this.ExtPropJSon2_Title;
                currentObject_InitialValues.ExtPropJSon3 = this.ExtPropJSon3;
                currentObject_InitialValues.ExtPropJSon3_Configuration = this.ExtPropJSon3_Configuration;
                currentObject_InitialValues.ExtPropJSon3_Desc = this.ExtPropJSon3_Desc;
                currentObject_InitialValues.ExtPropJSon3_Title = this.ExtPropJSon3_Title;
                currentObject_InitialValues.ExtPropLong1 = this.ExtPropLong1;
                currentObject_InitialValues.ExtPropLong1_Desc = this.ExtPropLong1_Desc;
                currentObject_InitialValues.ExtPropLong1_Title = this.ExtPropLong1_Title;
                currentObject_InitialValues.ExtPropLong2 = this.ExtPropLong2;
                currentObject_InitialValues.ExtPropLong2_Desc = this.ExtPropLong2_Desc;
                currentObject_InitialValues.ExtPropLong2_Title = this.ExtPropLong2_Title;
                currentObject_InitialValues.ExtPropLong3 = this.ExtPropLong3;
                currentObject_InitialValues.ExtPropLong3_Desc = this.ExtPropLong3_Desc;
                currentObject_InitialValues.ExtPropLong3_Title = this.ExtPropLong3_Title;
                currentObject_InitialValues.ExtPropString1 = this.ExtPropString1;
                currentObject_InitialValues.ExtPropString1_Desc = this.ExtPropString1_Desc;
                currentObject_InitialValues.ExtPropString1_Title = this.ExtPropString1_Title;
                currentObject_InitialValues.ExtPropString2 = this.ExtPropString2;
                currentObject_InitialValues.ExtPropString2_Desc = this.ExtPropString2_Desc;
                currentObject_InitialValues.ExtPropString2_Title = this.ExtPropString2_Title;
                currentObject_InitialValues.ExtPropString3 = this.ExtPropString3;
                currentObject_InitialValues.ExtPropString3_Desc = this.ExtPropString3_Desc;
                currentObject_InitialValues.ExtPropString3_Title = this.ExtPropString3_Title;
                // These flag members and SystemString, UIIsSelected and the user id and name
                // fields come from the base class; they are copied here along with this class's
                // own fields.
                currentObject_InitialValues.FlagNoDb_ResavingUpdateingInSingleActivityLogNoNewOperatorActivityLog = this.FlagNoDb_ResavingUpdateingInSingleActivityLogNoNewOperatorActivityLog;
                currentObject_InitialValues.FlagNoDb_UserOpenedIncident = this.FlagNoDb_UserOpenedIncident;
                currentObject_InitialValues.FlagNoDb_UserOpenedIncidentStrInfo = this.FlagNoDb_UserOpenedIncidentStrInfo;
                currentObject_InitialValues.Category3 = this.Category3;
                currentObject_InitialValues.Category3Id = this.Category3Id;
                currentObject_InitialValues.Category5 = this.Category5;
                currentObject_InitialValues.Category5Id = this.Category5Id;
                currentObject_InitialValues.ModifiedUserId = this.ModifiedUserId;
                currentObject_InitialValues.ModifiedUserName = this.ModifiedUserName;
                currentObject_InitialValues.Reference = this.Reference;
                currentObject_InitialValues.ReferenceStr = this.ReferenceStr;
                currentObject_InitialValues.Category1 = this.Category1;
                currentObject_InitialValues.Category1Id = this.Category1Id;
                currentObject_InitialValues.Start = this.Start;
                currentObject_InitialValues.StartStr = this.StartStr;
                currentObject_InitialValues.Status = this.Status;
                currentObject_InitialValues.StatusId = this.StatusId;
                currentObject_InitialValues.StatusStr = this.StatusStr;
                currentObject_InitialValues.SequencesCount = this.SequencesCount;
                currentObject_InitialValues.SystemString = this.SystemString;
                currentObject_InitialValues.Time = this.Time;
                // TimeCreated and TimeModified are copied but are not among the values
                // IsChangesExistOnBasicProps compares, so a difference in them alone never reports
                // a change.
                currentObject_InitialValues.TimeCreated = this.TimeCreated;
                currentObject_InitialValues.TimeModified = this.TimeModified;
                currentObject_InitialValues.Type = this.Type;
                currentObject_InitialValues.TypeId = this.TypeId;
                currentObject_InitialValues.TypeStr = this.TypeStr;
                currentObject_InitialValues.UIIsSelected = this.UIIsSelected;
                // Writes this object's derived User value, its creator name or else its modifier
                // name, into the target's _User field.
                currentObject_InitialValues.User = this.User;
            }
        }


        /// <summary>
        /// Reports whether any compared value differs between this object and the argument: the
        /// same values CopyMyBasicPropsToObject writes, minus the two timestamps, and none of the
        /// lists.
        /// </summary>
        public bool IsChangesExistOnBasicProps(DtoIncident currentObject_InitialValues)
        {
            // Starts false, so both a null argument and a full match return false.
            bool isChanged = false;
            // A null argument skips every comparison and returns the initial false.
            if (currentObject_InitialValues != null)
            {
                // Uses non-short-circuit |=, so every comparison runs even after a difference is
                // found; the order affects only work done, never the result.
                isChanged |= currentObject_InitialValues.Category2 != this.Category2;
                isChanged |= currentObject_InitialValues.Category2Id != this.Category2Id;
                isChanged |= currentObject_InitialValues.Category4 != this.Category4;
                isChanged |= currentObject_InitialValues.Category4Id != this.Category4Id;
                isChanged |= currentObject_InitialValues.CreatedUserId != this.CreatedUserId;
                isChanged |= currentObject_InitialValues.CreatedUserName != this.CreatedUserName;
                isChanged |= currentObject_InitialValues.Date != this.Date;
                isChanged |= currentObject_InitialValues.Description != this.Description;
                isChanged |= currentObject_InitialValues.End != this.End;
                isChanged |= currentObject_InitialValues.ExtendedPropsGroup1_JSonConfiguration != this.ExtendedPropsGroup1_JSonConfiguration;
                isChanged |= currentObject_InitialValues.ExtendedPropsGroup2_JSonConfiguration != this.ExtendedPropsGroup2_JSonConfiguration;
                isChanged |= currentObject_InitialValues.ExtPropBool1 != this.ExtPropBool1;
                isChanged |= currentObject_InitialValues.ExtPropBool1_Desc != this.ExtPropBool1_Desc;
                isChanged |= currentObject_InitialValues.ExtPropBool1_Title != this.ExtPropBool1_Title;
                isChanged |= currentObject_InitialValues.ExtPropBool2 != this.ExtPropBool2;
                isChanged |= currentObject_InitialValues.ExtPropBool2_Desc != this.ExtPropBool2_Desc;
                isChanged |= currentObject_InitialValues.ExtPropBool2_Title != this.ExtPropBool2_Title;
                isChanged |= currentObject_InitialValues.ExtPropBool3 != this.ExtPropBool3;
                isChanged |= currentObject_InitialValues.ExtPropBool3_Desc != this.ExtPropBool3_Desc;
                isChanged |= currentObject_InitialValues.ExtPropBool3_Title != this.ExtPropBool3_Title;
                isChanged |= currentObject_InitialValues.ExtPropDateTime1 != this.ExtPropDateTime1;
                isChanged |= currentObject_InitialValues.ExtPropDateTime1_Configuration != this.ExtPropDateTime1_Configuration;
                isChanged |= currentObject_InitialValues.ExtPropDateTime1_Desc != this.ExtPropDateTime1_Desc;
                isChanged |= currentObject_InitialValues.ExtPropDateTime1_Title != this.ExtPropDateTime1_Title;
                isChanged |= currentObject_InitialValues.ExtPropDateTime2 != this.ExtPropDateTime2;
                isChanged |= currentObject_InitialValues.ExtPropDateTime2_Configuration != this.ExtPropDateTime2_Configuration;
                isChanged |= currentObject_InitialValues.ExtPropDateTime2_Desc != this.ExtPropDateTime2_Desc;
                isChanged |= currentObject_InitialValues.ExtPropDateTime2_Title != this.ExtPropDateTime2_Title;
                isChanged |= currentObject_InitialValues.ExtPropDateTime3 != this.ExtPropDateTime3;
                isChanged |= currentObject_InitialValues.ExtPropDateTime3_Configuration != this.ExtPropDateTime3_Configuration;
                isChanged |= currentObject_InitialValues.ExtPropDateTime3_Desc != this.ExtPropDateTime3_Desc;
                isChanged |= currentObject_InitialValues.ExtPropDateTime3_Title != this.ExtPropDateTime3_Title;
                isChanged |= currentObject_InitialValues.ExtPropDecimal1 != this.ExtPropDecimal1;
                isChanged |= currentObject_InitialValues.ExtPropDecimal1_Desc != this.ExtPropDecimal1_Desc;
                isChanged |= currentObject_InitialValues.ExtPropDecimal1_Title != this.ExtPropDecimal1_Title;
                isChanged |= currentObject_InitialValues.ExtPropDecimal2 != this.ExtPropDecimal2;
                isChanged |= currentObject_InitialValues.ExtPropDecimal2_Desc != this.ExtPropDecimal2_Desc;
                isChanged |= currentObject_InitialValues.ExtPropDecimal2_Title != this.ExtPropDecimal2_Title;
                isChanged |= currentObject_InitialValues.ExtPropDecimal3 != this.ExtPropDecimal3;
                isChanged |= currentObject_InitialValues.ExtPropDecimal3_Desc != this.ExtPropDecimal3_Desc;
                isChanged |= currentObject_InitialValues.ExtPropDecimal3_Title != this.ExtPropDecimal3_Title;
                isChanged |= currentObject_InitialValues.ExtPropJSon1 != this.ExtPropJSon1;
                isChanged |= currentObject_InitialValues.ExtPropJSon1_Configuration != this.ExtPropJSon1_Configuration;
                isChanged |= currentObject_InitialValues.ExtPropJSon1_Desc != this.ExtPropJSon1_Desc;
                isChanged |= currentObject_InitialValues.ExtPropJSon1_Title != this.ExtPropJSon1_Title;
                isChanged |= currentObject_InitialValues.ExtPropJSon2 != this.ExtPropJSon2;
                isChanged |= currentObject_InitialValues.ExtPropJSon2_Configuration != this.ExtPropJSon2_Configuration;
                isChanged |= currentObject_InitialValues.ExtPropJSon2_Desc != this.ExtPropJSon2_Desc;
                isChanged |= currentObject_InitialValues.ExtPropJSon2_Title != this.ExtPropJSon2_Title;
                isChanged |= currentObject_InitialValues.ExtPropJSon3 != this.ExtPropJSon3;
                isChanged |= currentObject_InitialValues.ExtPropJSon3_Configuration != this.ExtPropJSon3_Configuration;
                isChanged |= currentObject_InitialValues.ExtPropJSon3_Desc != this.ExtPropJSon3_Desc;
                isChanged |= currentObject_InitialValues.ExtPropJSon3_Title != this.ExtPropJSon3_Title;
                isChanged |= currentObject_InitialValues.ExtPropLong1 != this.ExtPropLong1;
                isChanged |= currentObject_InitialValues.ExtPropLong1_Desc != this.ExtPropLong1_Desc;
                isChanged |= currentObject_InitialValues.ExtPropLong1_Title != this.ExtPropLong1_Title;
                isChanged |= currentObject_InitialValues.ExtPropLong2 != this.ExtPropLong2;
                isChanged |= currentObject_InitialValues.ExtPropLong2_Desc != this.ExtPropLong2_Desc;
                isChanged |= currentObject_InitialValues.ExtPropLong2_Title != this.ExtPropLong2_Title;
                isChanged |= currentObject_InitialValues.ExtPropLong3 != this.ExtPropLong3;
                isChanged |= currentObject_InitialValues.ExtPropLong3_Desc != this.ExtPropLong3_Desc;
                isChanged |= currentObject_InitialValues.ExtPropLong3_Title != this.ExtPropLong3_Title;
                isChanged |= currentObject_InitialValues.ExtPropString1 != this.ExtPropString1;
                isChanged |= currentObject_InitialValues.ExtPropString1_Desc != this.ExtPropString1_Desc;
                isChanged |= currentObject_InitialValues.ExtPropString1_Title != this.ExtPropString1_Title;
                isChanged |= currentObject_InitialValues.ExtPropString2 != this.ExtPropString2;
                isChanged |= currentObject_InitialValues.ExtPropString2_Desc != this.ExtPropString2_Desc;
                isChanged |= currentObject_InitialValues.ExtPropString2_Title != this.ExtPropString2_Title;
                isChanged |= currentObject_InitialValues.ExtPropString3 != this.ExtPropString3;
                isChanged |= currentObject_InitialValues.ExtPropString3_Desc != this.ExtPropString3_Desc;
                isChanged |= currentObject_InitialValues.ExtPropString3_Title != this.ExtPropString3_Title;
                // Base-class flags are compared as well, so changing only one of them still
                // reports a change.
                isChanged |= currentObject_InitialValues.FlagNoDb_ResavingUpdateingInSingleActivityLogNoNewOperatorActivityLog != this.FlagNoDb_ResavingUpdateingInSingleActivityLogNoNewOperatorActivityLog;
                isChanged |= currentObject_InitialValues.FlagNoDb_UserOpenedIncident != this.FlagNoDb_UserOpenedIncident;
                isChanged |= currentObject_InitialValues.FlagNoDb_UserOpenedIncidentStrInfo != this.FlagNoDb_UserOpenedIncidentStrInfo;
                isChanged |= currentObject_InitialValues.Category3 != this.Category3;
                isChanged |= currentObject_InitialValues.Category3Id != this.Category3Id;
                isChanged |= currentObject_InitialValues.Category5 != this.Category5;
                isChanged |= currentObject_InitialValues.Category5Id != this.Category5Id;
                isChanged |= currentObject_InitialValues.ModifiedUserId != this.ModifiedUserId;
                isChanged |= currentObject_InitialValues.ModifiedUserName != this.ModifiedUserName;
                isChanged |= currentObject_InitialValues.Reference != this.Reference;
                isChanged |= currentObject_InitialValues.ReferenceStr != this.ReferenceStr;
                isChanged |= currentObject_InitialValues.Category1 != this.Category1;
                isChanged |= currentObject_InitialValues.Category1Id != this.Category1Id;
                isChanged |= currentObject_InitialValues.Start != this.Start;
                isChanged |= currentObject_InitialValues.StartStr != this.StartStr;
                isChanged |= currentObject_InitialValues.Status != this.Status;
                isChanged |= currentObject_InitialValues.StatusId != this.StatusId;
                isChanged |= currentObject_InitialValues.StatusStr != this.StatusStr;
                isChanged |= currentObject_InitialValues.SequencesCount != this.SequencesCount;
                isChanged |= currentObject_InitialValues.SystemString != this.SystemString;
                isChanged |= currentObject_InitialValues.Time != this.Time;
                // Object-valued members compare by reference unless their type overloads !=, so an
                // equal-content replacement instance counts as changed.
                isChanged |= currentObject_InitialValues.Type != this.Type;
                isChanged |= currentObject_InitialValues.TypeId != this.TypeId;
                isChanged |= currentObject_InitialValues.TypeStr != this.TypeStr;
                isChanged |= currentObject_InitialValues.UIIsSelected != this.UIIsSelected;
                // Compares the derived User getters, so in effect this checks the creator name,
                // falling back to the modifier name when the creator name is blank. Example: both
                // sides with CreatedUserName "a" are equal regardless of what was last assigned to
                // User.
                isChanged |= currentObject_InitialValues.User != this.User;
            }
            // Returns true when at least one compared value differs; example: copy into a
            // snapshot, change only Description, and this returns true.
            return isChanged;
        }


        #endregion Equality - Two objects contains same data or not.


    }
}
