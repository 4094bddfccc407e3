/*
 * Holds the start screen settings, which are the selected main tab index and the
 * DisplayedForVersion text, and saves them as two XML attributes. Deserialize reads them back and
 * falls back to tab 1 and an empty string when an attribute is missing or unreadable. MainTabIndex
 * keeps the tab number within 1 to NumberOfMainTabImages.
 */
using System;
using System.Xml;
using VideoOS.Shared;
using VideoOS.UI.Common;

namespace VideoOS.RemoteClient.Application.Data.States
{
	/// <summary>
	/// Store the CustomStartScreen Settings of the client
	/// </summary>
	public class CustomStartScreenState : StateBase
	{
		public static readonly int NumberOfMainTabImages = 6;
		private int _mainTabIndex;
		private string _displayedForVersion;

		public CustomStartScreenState() : base(StateTypes.CustomStartScreenState)
		{
			_mainTabIndex = 1;
			_displayedForVersion = "";
		}

		/// <summary>
		/// The setter wraps large values: 7 becomes (6 % 6) + 1 = 1 and 8 becomes 2. Zero and
		/// negative values can leave the field below 1, because the C# remainder keeps the sign of
		/// the dividend: 0 gives -1 % 6 + 1 = 0, which the getter then clamps to 1. The getter also
		/// rewrites the field, so a deserialized 13 reads back as 1.
		/// </summary>
		public int MainTabIndex
		{
			get
			{
				if (_mainTabIndex < 1)
				{
					_mainTabIndex = 1;
				}

				// Loop over the index values if set out of range
				_mainTabIndex = (_mainTabIndex-1) % NumberOfMainTabImages + 1;
				return _mainTabIndex;
			}
			set
			{
				// Loop over the index values if set out of range
				_mainTabIndex = (value-1) % NumberOfMainTabImages + 1;
			}
		}
		
		
		public string DisplayedForVersion
		{
			get { return _displayedForVersion; }
			set { _displayedForVersion = value; }
		}

        /// <summary>
        /// MemberwiseClone yields an independent copy of this class's own state, because its
        /// instance fields are an int and an immutable string.
        /// </summary>
        public override object Clone()
	    {
	        return MemberwiseClone();
	    }
	    internal override SerializedType SerializedType
	    {
	        get { return SerializedType.LocalMachineUser; }
	    }

	    public override void Deserialize(XmlNode xmlNode)
	    {
            // A missing attribute makes the indexer return null, so reading InnerText throws;
            // non-numeric text throws in Convert.ToInt32. Both cases reset the index to tab 1.
            try { _mainTabIndex = Convert.ToInt32(xmlNode.Attributes["MainTabIndex"].InnerText); }
            catch (Exception)
		    {
                _mainTabIndex = 1;
		    }
            try { _displayedForVersion = xmlNode.Attributes["DisplayedForVersion"].InnerText; }
            catch (Exception)
            {
                _displayedForVersion = "";
            }
	    }

	    public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
	    {
            // Writes the field as stored. The value is wrapped only if the getter or setter ran
            // after Deserialize, so an out-of-range value read from XML is written back unchanged.
            writer.WriteAttributeString("MainTabIndex", Convert.ToString(_mainTabIndex));
            writer.WriteAttributeString("DisplayedForVersion", _displayedForVersion);
	    }
	    
	    internal override void LoadOfflineDefaults()
		{
		}
    }
}
