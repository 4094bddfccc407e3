/*
 * Holds the parameters of a sequence request and records in a bit mask which of them have been
 * given. Each property setter writes its field and ORs its ParamMask flag into _paramMask.
 * InitFromCommand fills the fields from a Command's input parameters, and ConvertToCommand writes
 * them back, with ParamsHelper doing the per-field work against that mask. CheckParams,
 * CheckForMask and the mask-filtered CompareTo read the same mask, so they only consider fields
 * that were actually set.
 */
using System;
using System.Linq;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using TimeSpan = System.TimeSpan;
using Math = VideoOS.Mobile.Portable.Utilities.Math;
using ICloneable = System.ICloneable;


namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
	/// <summary>
	/// Ordering compares item ids first and then the sequence fields, so instances can be sorted or
	/// matched. Clone gives an independent copy of the id list.
	/// </summary>
	public class SequenceParams : IComparable<SequenceParams>, IComparable, ICloneable, IDefineKind
	{
		#region Fields

		/// <summary>
		/// Bits of SequenceParamsHelper.ParamMask, one per assigned field. It is reset to Nothing
		/// in InternalInit and at the start of InitFromCommand.
		/// </summary>
		private uint _paramMask;
		private SequenceParamsHelper.SequenceType _type;

		/// <summary>
		/// Defaults to the current UTC time, so a value is present even when the Time bit is clear;
		/// check the mask before trusting it.
		/// </summary>
		private DateTime _time;

		private TimeSpan _minTimeBetweenSequences;

		private TimeSpan _beforeTime;
		private int _beforeCount;

		private TimeSpan _afterTime;
		private int _afterCount;

		private string _itemKind;
		private bool _forceSequencesFromExport;

		private Guid _investigationId;

		#endregion Fields
		#region Public accessors

		/// <summary>
		/// Assigning any value sets the bit, even the default one. The mask therefore records that
		/// a field was assigned, not that it differs from its default.
		/// </summary>
		public SequenceParamsHelper.SequenceType Type
		{
			get { return _type; }
			set 
			{
				_type = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.SeqType;
			}
		}

		public DateTime Time
		{
			get { return _time; }
			set 
			{ 
				_time = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.Time;
			}
		}

		public TimeSpan MinTimeBetweenSequences
		{
			get { return _minTimeBetweenSequences; }
			set 
			{ 
				_minTimeBetweenSequences = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.MinTimeBetweenSequences;
			}
		}

		public TimeSpan BeforeTime
		{
			get { return _beforeTime; }
			set 
			{ 
				_beforeTime = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.BeforeTime;
			}
		}

		public int BeforeCount
		{
			get { return _beforeCount; }
			set 
			{ 
				_beforeCount = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.BeforeCount;
			}
		}

		public TimeSpan AfterTime
		{
			get { return _afterTime; }
			set 
			{ 
				_afterTime = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.AfterTime;
			}
		}

		public int AfterCount
		{
			get { return _afterCount; }
			set 
			{ 
				_afterCount = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.AfterCount;
			}
		}
		/// <summary>
		/// ItemIds returns this live list typed as IEnumerable, not a copy. Callers see later
		/// changes made through SetItemIds or InitFromCommand.
		/// </summary>
		private System.Collections.Generic.List<Guid> _itemIds = new System.Collections.Generic.List<System.Guid>();
		public System.Collections.Generic.IEnumerable<Guid> ItemIds
		{
			get { return _itemIds; }
		}

		/// <summary>
		/// With null or empty input the list ends up empty, but an ItemId bit set earlier stays
		/// set, because AddItemIds never clears it.
		/// </summary>
		public void SetItemIds(System.Collections.Generic.IEnumerable<Guid> itemIds)
		{
			_itemIds.Clear();
			AddItemIds(itemIds);
		}
		private void AddItemIds(System.Collections.Generic.IEnumerable<Guid> itemIds)
		{
			if (itemIds == null)
			{
				return;
			}

			// Duplicates are not removed here. The ItemId bit is set only if the list holds at
			// least one id after adding.
			_itemIds.AddRange(itemIds);
			if (_itemIds.Any())
			{
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.ItemId;
			}
		}
		public uint ParamMask
		{
			get { return _paramMask; }
		}

		public bool ForceSequencesFromExport
		{
			get { return _forceSequencesFromExport; }
			set
			{
				_forceSequencesFromExport = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.ForceSequencesFromExport;
			}
		}
		public Guid InvestigationId
		{
			get { return _investigationId; }
			set
			{
				_investigationId = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.InvestigationId;
			}
		}
		public string ItemKind
		{
			get { return _itemKind; }
			set
			{
				_itemKind = value;
				_paramMask |= (uint)SequenceParamsHelper.ParamMask.ItemKind;
			}
		}
		#endregion
		#region Constructor

		public SequenceParams ()
		{
			InternalInit ();
		}

		/// <summary>
		/// Starts from the InternalInit defaults and then reads the command. Only fields allowed by
		/// unMaskToCheck are meant to be taken from it.
		/// </summary>
		public SequenceParams (Command tCommand, SequenceParamsHelper.ParamMask unMaskToCheck = SequenceParamsHelper.ParamMask.All)
		{
			InternalInit ();

			InitFromCommand (tCommand, unMaskToCheck);
		}

		private void InternalInit()
		{
			_paramMask = (uint) SequenceParamsHelper.ParamMask.Nothing;

			_type = SequenceParamsHelper.SequenceType.Unknown;

			_time = DateTime.UtcNow;

			_minTimeBetweenSequences = new TimeSpan (0);

			_beforeTime = new TimeSpan (0);
			_beforeCount = 0;
			_afterTime = new TimeSpan (0);
			_afterCount = 0;

			// Defaults to "Camera" without setting the ItemKind bit, unlike assigning through the
			// property.
			_itemKind = "Camera";
		}

		#endregion Constructor

		#region Public methods

		/// <summary>
		/// Casts the field's flag to uint and passes _paramMask by reference, so ParamsHelper can
		/// record the converted field in this instance's mask.
		/// </summary>
		private void ConvertParameter<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey,
										 ref T tOutput, SequenceParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
		{
			ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint) tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
		}

		/// <summary>
		/// Any exception is logged and swallowed, and the method still returns this. A failure
		/// partway leaves the earlier fields converted and the later ones at their previous values.
		/// _itemIds is not cleared here, so calling this twice appends the new ids to the old ones.
		/// </summary>
		public SequenceParams InitFromCommand (Command tCommand, SequenceParamsHelper.ParamMask unMaskToCheck = SequenceParamsHelper.ParamMask.All)
		{
			try
			{
				// Reads seconds as an invariant-culture double. For example, "1.5" becomes a
				// TimeSpan of 1.5 seconds, and "1,5" is not read as 1.5.
				ParamsHelper.Convertion<TimeSpan> convToTimeSpan = delegate (string x)
								  {
									  return TimeSpan.FromSeconds(Convert.ToDouble(x, System.Globalization.CultureInfo.InvariantCulture));
								  };

				// Clears the mask so it reflects only what this command supplies. Field values
				// themselves are not reset.
				_paramMask = (uint) SequenceParamsHelper.ParamMask.Nothing;

				// Fill params PE by PE, so we can filter those that we don't need, and don't fill them in this structure
				// Get all params in the dictionary

				System.Collections.Generic.Dictionary<string, string> dictInputParams = tCommand.GetDictionary (Command.ParamsType.Input);



				ConvertParameter(dictInputParams, "Time", ref _time, SequenceParamsHelper.ParamMask.Time, TimeConverter.FromString, (uint) unMaskToCheck);
				ConvertParameter(dictInputParams, "SeqType", ref _type, SequenceParamsHelper.ParamMask.SeqType, delegate (string x)
				                                                                             {
				                                                                                 return EnumsHelper.EnumConverter
				                                                                                     <SequenceParamsHelper.SequenceType>
				                                                                                     (x);
				                                                                             }, (uint) unMaskToCheck);
				ConvertParameter(dictInputParams, "MinTimeBetweenSequences", ref _minTimeBetweenSequences, SequenceParamsHelper.ParamMask.MinTimeBetweenSequences, convToTimeSpan, (uint) unMaskToCheck);
				ConvertParameter(dictInputParams, "BeforeTime", ref _beforeTime, SequenceParamsHelper.ParamMask.BeforeTime, convToTimeSpan , (uint) unMaskToCheck);
				ConvertParameter(dictInputParams, "BeforeCount", ref _beforeCount, SequenceParamsHelper.ParamMask.BeforeCount, Convert.ToInt32, (uint) unMaskToCheck);
				ConvertParameter(dictInputParams, "AfterTime", ref _afterTime, SequenceParamsHelper.ParamMask.AfterTime, convToTimeSpan, (uint) unMaskToCheck);
				ConvertParameter(dictInputParams, "AfterCount", ref _afterCount, SequenceParamsHelper.ParamMask.AfterCount, Convert.ToInt32, (uint) unMaskToCheck);

				ConvertParameter(dictInputParams, "ForceSequencesFromExport", ref _forceSequencesFromExport, SequenceParamsHelper.ParamMask.ForceSequencesFromExport, ParamsHelper.BoolConvertion, (uint) unMaskToCheck);
				ConvertParameter(dictInputParams, "InvestigationId", ref _investigationId, SequenceParamsHelper.ParamMask.InvestigationId, ParamsHelper.GuidConvertion, (uint) unMaskToCheck);
				ConvertParameter(dictInputParams, "ItemKind", ref _itemKind, SequenceParamsHelper.ParamMask.ItemKind, ParamsHelper.StringConvertion, (uint) unMaskToCheck);


				// Takes both "CameraId" and "ItemId" parameters, matched ordinally. Values that
				// fail Guid.TryParse are dropped silently, and Distinct merges repeats. For
				// example, CameraId=X and ItemId=X together add X once. The query is lazy and runs
				// when AddItemIds calls AddRange.
				var itemIds = tCommand.InputParams.Where(param => string.CompareOrdinal(param.ParamName, "CameraId") == 0 ||
															string.CompareOrdinal(param.ParamName, "ItemId") == 0).
																	Select(param =>
																		   {
																			   Guid itemId;
																			   var result = Guid.TryParse(param.ParamValue, out itemId);
																			   return new { IsParsed = result, ItemId = itemId};
																		   }).Where(el => el.IsParsed).Select(el => el.ItemId).Distinct();
				AddItemIds(itemIds);


			}
			catch (Exception exc)
			{
				Logger.Instance.Log(LogContent.Error, "SequenceParams.InitFromCommand", exc.Message);
			}

			return this;
		}

		/// <summary>
		/// Unlike ConvertParameter, this passes _paramMask by value, because writing to the command
		/// only reads the mask.
		/// </summary>
		private void ConvertParameterTo<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey,
										   T input, SequenceParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
		{
			ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint) eCheckMask, _paramMask, converter);
		}

		/// <summary>
		/// Returns the description text of a seek type through EnumsHelper.GetDescription.
		/// </summary>
		public static string SeekConvertorTo (PlaybackParamsHelper.SeekType seek)
		{
			return EnumsHelper.GetDescription (seek);
		}
		/// <summary>
		/// The steps must run in this order: build the input dictionary, write the masked fields
		/// into it, convert it back to parameters, and only then append the id parameters.
		/// Appending earlier would be overwritten or lost by the dictionary round trip. Errors are
		/// logged and swallowed, and this is returned.
		/// </summary>
		public SequenceParams ConvertToCommand (ref Command tCommand)
		{
			try
			{

				ParamsHelper.ConvToString<SequenceParamsHelper.SequenceType> convSequenceType = x =>
																									EnumsHelper.GetDescription
																										(x);
				// Writes whole seconds as an invariant-culture number, the inverse of
				// convToTimeSpan. For example, 90 seconds becomes "90" and 1.5 seconds becomes
				// "1.5".
				ParamsHelper.ConvToString<TimeSpan> convTimeSpan = x => x.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture);

				// Get all params in the dictionary
				tCommand.ConvertToDictionary(Command.ParamsType.Input);
				System.Collections.Generic.Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

				ConvertParameterTo(dictInputParams, "Time", _time, SequenceParamsHelper.ParamMask.Time, TimeConverter.ToMilisecString);
				ConvertParameterTo(dictInputParams, "SeqType", _type, SequenceParamsHelper.ParamMask.SeqType, convSequenceType);
				ConvertParameterTo(dictInputParams, "MinTimeBetweenSequences", _minTimeBetweenSequences, SequenceParamsHelper.ParamMask.MinTimeBetweenSequences, convTimeSpan);
				ConvertParameterTo(dictInputParams, "BeforeTime", _beforeTime, SequenceParamsHelper.ParamMask.BeforeTime, convTimeSpan);
				ConvertParameterTo(dictInputParams, "BeforeCount", _beforeCount, SequenceParamsHelper.ParamMask.BeforeCount);
				ConvertParameterTo(dictInputParams, "AfterTime", _afterTime, SequenceParamsHelper.ParamMask.AfterTime, convTimeSpan);
				ConvertParameterTo(dictInputParams, "AfterCount", _afterCount, SequenceParamsHelper.ParamMask.AfterCount);
				ConvertParameterTo(dictInputParams, "ForceSequencesFromExport", _forceSequencesFromExport, SequenceParamsHelper.ParamMask.ForceSequencesFromExport, ParamsHelper.BoolConvertionTo);
				ConvertParameterTo(dictInputParams, "InvestigationId", _investigationId, SequenceParamsHelper.ParamMask.InvestigationId);
				ConvertParameterTo(dictInputParams, "ItemKind", _itemKind, SequenceParamsHelper.ParamMask.ItemKind);

				// Remove input params for Camera and Item Id and restore them from _itemIds 
				tCommand.ConvertFromDictionary(Command.ParamsType.Input);
				// Each id is emitted under both names. InitFromCommand reads both names and
				// applies Distinct, so a round trip restores the same id list without doubling it.
				foreach(var itemId in _itemIds.Select(guid => guid.ToString()))
				{
					tCommand.InputParams.Add(new Parameter("CameraId", itemId));
					tCommand.InputParams.Add(new Parameter("ItemId", itemId));
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.Log(LogContent.Error, "SequenceParams.ConvertToCommand", exc.Message);
			}

			return this;
		}

		/// <summary>
		/// Passes the requested flags and the current mask to ParamsHelper.CheckParams, which
		/// produces the error code.
		/// </summary>
		public ErrorCodes CheckParams (SequenceParamsHelper.ParamMask tMaskToCheck)
		{
			return ParamsHelper.CheckParams ((uint) tMaskToCheck, ParamMask);
		}

		/// <summary>
		/// Runs on the source instance, so ParamMask here is the source's mask. tSetMask is the
		/// destination's mask, passed by reference.
		/// </summary>
		private void SetField<T> (ref T tToSet, ref T tField, SequenceParamsHelper.ParamMask tCheckMask, ref uint tSetMask, ParamsHelper.CopyMethod<T> copyFunc = null)
		{
			ParamsHelper.SetField(ref tToSet, ref tField, ParamMask, (uint) tCheckMask, ref tSetMask, copyFunc);
		}

		/// <summary>
		/// Always replaces the item ids. It then copies only type, time, and the before/after time
		/// and count fields. MinTimeBetweenSequences, ForceSequencesFromExport, InvestigationId and
		/// ItemKind keep this instance's values. The ItemId bit is set only if the source has ids.
		/// </summary>
		public SequenceParams InitFromAnother (SequenceParams tAnother)
		{
			SetItemIds(tAnother.ItemIds);
			// Called on tAnother so the source's mask decides which fields are taken. Each copied
			// field's bit lands in this instance's _paramMask.
			tAnother.SetField(ref _type, ref tAnother._type, SequenceParamsHelper.ParamMask.SeqType, ref _paramMask);
			tAnother.SetField(ref _time, ref tAnother._time, SequenceParamsHelper.ParamMask.Time , ref _paramMask);
			tAnother.SetField(ref _beforeTime, ref tAnother._beforeTime, SequenceParamsHelper.ParamMask.BeforeTime, ref _paramMask);
			tAnother.SetField(ref _beforeCount, ref tAnother._beforeCount, SequenceParamsHelper.ParamMask.BeforeCount, ref _paramMask);
			tAnother.SetField(ref _afterTime, ref tAnother._afterTime, SequenceParamsHelper.ParamMask.AfterTime, ref _paramMask);
			tAnother.SetField(ref _afterCount, ref tAnother._afterCount, SequenceParamsHelper.ParamMask.AfterCount, ref _paramMask);
			return this;
		}

		private void CompareCheck<T> (ref int nResult, T first, T second, VideoOS.Mobile.Portable.Utilities.ParamsHelper.CompareFunc<T> func, uint unMaskToCheck, SequenceParamsHelper.ParamMask tMask)
		{
			VideoOS.Mobile.Portable.Utilities.ParamsHelper.CompareCheck (ref nResult, first, second, func, unMaskToCheck, (uint)tMask);
		}

		/// <summary>
		/// Compares the two sequence types by their underlying int values.
		/// </summary>
		private static void CompareTypeE(ref int nResult, SequenceParamsHelper.SequenceType first, SequenceParamsHelper.SequenceType second)
		{
			Math.CompareE(ref nResult, (int)first, (int)second);
		}

		/// <summary>
		/// A null other ranks this instance higher (returns 1). Comparison runs through sorted ids,
		/// type, time, before time, before count, after time and after count, each only if its bit
		/// is in unMaskToCheck. The first non-zero result is returned. MinTimeBetweenSequences,
		/// ForceSequencesFromExport, InvestigationId and ItemKind never take part.
		/// </summary>
		public int CompareTo (SequenceParams other, uint unMaskToCheck)
		{
			if (other == null)
			{
				return 1;
			}

			int nCompareResult = 0;

		    // Both id sequences are sorted first, so {B, A} and {A, B} compare equal.
		    CompareCheck(ref nCompareResult, ItemIds.OrderBy(el=>el), other.ItemIds.OrderBy(el=>el), Math
                .CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.ItemId);
            if(nCompareResult != 0)
		        return nCompareResult;
			CompareCheck(ref nCompareResult, Type, other.Type, CompareTypeE, unMaskToCheck, SequenceParamsHelper.ParamMask.SeqType);
            if(nCompareResult != 0)
                return nCompareResult;
			CompareCheck(ref nCompareResult, Time, other.Time, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.Time);
            if(nCompareResult != 0)
                return nCompareResult;
			CompareCheck(ref nCompareResult, BeforeTime, other.BeforeTime, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.BeforeTime);
            if(nCompareResult != 0)
                return nCompareResult;
			CompareCheck(ref nCompareResult, BeforeCount, other.BeforeCount, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.BeforeCount);
            if(nCompareResult != 0)
                return nCompareResult;
			CompareCheck(ref nCompareResult, AfterTime, other.AfterTime, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.AfterTime);
            if(nCompareResult != 0)
                return nCompareResult;
			CompareCheck(ref nCompareResult, AfterCount, other.AfterCount, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.AfterCount);

			return nCompareResult;
		}
		
		/// <summary>
		/// Compares every field the masked overload knows about.
		/// </summary>
		public int CompareTo (SequenceParams other)
		{
			return CompareTo (other, (uint)SequenceParamsHelper.ParamMask.All);
		}

		/// <summary>
		/// Anything that is not a SequenceParams becomes null through the as cast, so it compares
		/// as 1.
		/// </summary>
		public int CompareTo (object obj)
		{
			return CompareTo (obj as SequenceParams);
		}

		/// <summary>
		/// The clone gets its own copy of the _itemIds list, so SetItemIds on either copy does not
		/// change the other.
		/// </summary>
		public object Clone ()
		{
			var clone = (SequenceParams) MemberwiseClone ();
			clone._itemIds = new System.Collections.Generic.List<Guid>(_itemIds);
			return clone;
		}

		#endregion Public methods

		/// <summary>
		/// True only when every bit of tMask is set. For example, asking for Time|SeqType when only
		/// Time is set gives false. Passing Nothing (0) always gives true.
		/// </summary>
		public bool CheckForMask (SequenceParamsHelper.ParamMask tMask)
		{
			return (ParamMask & (uint) tMask) == (uint) tMask;
		}
	}
}
