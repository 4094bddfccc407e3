using System;
using System.Text;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Collections;

namespace VideoOS.Shared.Patrolling
{
	/// <summary>
	/// This class represents an actual patrolling preset
	/// </summary>
	public class PatrollingPreset
	{
		private string _name;

		/// <summary>
		/// The name of the preset.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
	}

	/// <summary>
	/// This class contains stuff relating to a specific point on the Edge and End Position.
	/// </summary>
	public class PatrollingPosition
	{
		private PatrollingPreset _preset = new PatrollingPreset();
		private TimeSpan _waitTime;

		/// <summary>
		/// The patrolling position as a patrolling preset.
		/// </summary>
		public PatrollingPreset Preset
		{
			get { return _preset; }
		}

		/// <summary>
		/// Gets or sets the amount of time to wait at this position.
		/// </summary>
		public TimeSpan WaitTime
		{
			get { return _waitTime; }
			set { _waitTime = value; }
		}

		internal void LoadXml(XmlNode positionNode)
		{
			_preset.Name = positionNode.SelectSingleNode("PresetName").InnerText;
			// WaitTime is stored in whole milliseconds; a fractional value such as "1500.5" makes
			// Convert.ToInt32 throw, and values beyond Int32 range overflow.
			_waitTime = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(positionNode.SelectSingleNode("WaitTime").InnerText, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes a standalone fragment that the caller inserts with WriteRaw, so the fragment has
		/// no XML declaration and shares no writer state with the parent document.
		/// </summary>
		internal string ToXml()
		{
			StringBuilder xmlString = new StringBuilder();
			XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(xmlString, CultureInfo.InvariantCulture));

			// The element is always named StartPosition, which is the name PatrollingEdge.LoadXml
			// looks up when it reads an edge or end position back.
			xmlWriter.WriteStartElement("StartPosition");
			xmlWriter.WriteElementString("PresetName", _preset.Name);
			// Written in whole milliseconds, so a wait of 1.5 seconds is written as "1500" and
			// sub-millisecond ticks are dropped, as LoadXml reads an integer back.
			xmlWriter.WriteElementString("WaitTime", ((long)_waitTime.TotalMilliseconds).ToString(CultureInfo.InvariantCulture));
			xmlWriter.WriteEndElement();

			xmlWriter.Close();

			return xmlString.ToString();
		}

	}

	/// <summary>
	/// This class contains stuff relating to a patrolling transitions between edges.
	/// </summary>
	public class PatrollingTransition
	{
		private ArrayList _pluginsToDisable = new ArrayList();
		private TimeSpan _expectedTransitionTime;
		private bool _isPanSpeedAvailable;
		private double _panSpeed;
		private bool _isTiltSpeedAvailable;
		private double _tiltSpeed;
		private bool _isZoomSpeedAvailable;
		private	double _zoomSpeed;

		/// <summary>
        /// Gets or sets the amount of time the transition should take.
		/// </summary>
		public TimeSpan ExpectedTransitionTime
		{
			get { return _expectedTransitionTime; }
			set { _expectedTransitionTime = value; }
		}

        /// <summary>
        /// Get or the value that specifies whether pan speed is available.
        /// </summary>
		public bool IsPanSpeedAvailable
		{
			get { return _isPanSpeedAvailable; }
            set { _isPanSpeedAvailable = value; }
		}

        /// <summary>
        /// Get or the value that specifies whether tilt speed is available.
        /// </summary>
		public bool IsTiltSpeedAvailable
		{
			get { return _isTiltSpeedAvailable; }
			set { _isTiltSpeedAvailable = value; }
		}

        /// <summary>
        /// Get or the value that specifies whether zoom speed is available.
        /// </summary>
		public bool IsZoomSpeedAvailable
		{
			get { return _isZoomSpeedAvailable; }
			set { _isZoomSpeedAvailable = value; }
		}

		/// <summary>
		/// Gets or sets the value for the pan speed.
		/// </summary>
		public double PanSpeed
		{
			// The getter reports NaN when no speed was set, so callers must test
			// IsPanSpeedAvailable or use double.IsNaN rather than compare with a number.
			get
            {
                if (!_isPanSpeedAvailable)
                    return Double.NaN;
                return _panSpeed;
            }
			// Setting any value, including NaN, marks the speed as available, so it will then be
			// written to XML.
			set
            {
                _panSpeed = value;
                _isPanSpeedAvailable = true;
            }
		}
		/// <summary>
        /// Gets or sets the value for the tilt speed.
		/// </summary>
		public double TiltSpeed
		{
			get
			{
                if (!_isTiltSpeedAvailable)
                    return Double.NaN;
                return _tiltSpeed;
            }
			set
			{
                _tiltSpeed = value;
                _isTiltSpeedAvailable = true;
            }
		}
		/// <summary>
        /// Gets or sets the value for the zoom speed.
		/// </summary>
		public double ZoomSpeed
		{
			get 
            {
                if (!_isZoomSpeedAvailable)
                    return Double.NaN;
                return _zoomSpeed;
            }
			set 
            { 
                _zoomSpeed = value;
                _isZoomSpeedAvailable = true;
            }
		}

		/// <summary>
		/// Gets or sets the collection of plug-ins that should be disabled while traveling along this edge.
		/// </summary>
		public ArrayList PluginsToDisable
		{
			get { return _pluginsToDisable; }
            set { _pluginsToDisable = value; }
		}

		/// <summary>
		/// Speeds are optional elements: a missing element clears the availability flag, so a
		/// reload never keeps a speed from a previous load.
		/// </summary>
		internal void LoadXml(XmlNode transitionNode)
		{
			_expectedTransitionTime = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(transitionNode.SelectSingleNode("ExpectedTransitionTime").InnerText, CultureInfo.InvariantCulture));
			XmlNode panSpeedNode = transitionNode.SelectSingleNode("PanSpeed");
			if (panSpeedNode == null)
				_isPanSpeedAvailable = false;
			else
			{
				_isPanSpeedAvailable = true;
				_panSpeed = Convert.ToDouble(panSpeedNode.InnerText, CultureInfo.InvariantCulture);
			}
			XmlNode tiltSpeedNode = transitionNode.SelectSingleNode("TiltSpeed");
			if (tiltSpeedNode == null)
				_isTiltSpeedAvailable = false;
			else
			{
				_isTiltSpeedAvailable = true;
				_tiltSpeed = Convert.ToDouble(tiltSpeedNode.InnerText, CultureInfo.InvariantCulture);
			}
			XmlNode zoomSpeedNode = transitionNode.SelectSingleNode("ZoomSpeed");
			if (zoomSpeedNode == null)
				_isZoomSpeedAvailable = false;
			else
			{
				_isZoomSpeedAvailable = true;
				_zoomSpeed = Convert.ToDouble(zoomSpeedNode.InnerText, CultureInfo.InvariantCulture);
			}
			// Plugin IDs are appended to the existing list, so loading twice into the same
			// instance duplicates entries; empty PluginID elements are skipped, while non-GUID
			// text throws.
			XmlNodeList pluginNodeList = transitionNode.SelectNodes("PluginsToDisable/PluginID");
			foreach (XmlNode node in pluginNodeList)
			{
				if (string.IsNullOrEmpty(node.InnerText) == false)
				{
					Guid pluginID = new Guid(node.InnerText);
					_pluginsToDisable.Add(pluginID);
				}
			}
		}

		/// <summary>
		/// The initialTransition flag only picks the element name, InitialTransition or Transition,
		/// so the same body serves both places in the schema.
		/// </summary>
		internal string ToXml(bool initialTransition)
		{
			StringBuilder xmlString = new StringBuilder();
			XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(xmlString, CultureInfo.InvariantCulture));
			if (initialTransition)
				xmlWriter.WriteStartElement("InitialTransition");
			else
				xmlWriter.WriteStartElement("Transition");
			xmlWriter.WriteElementString("ExpectedTransitionTime", ((long)_expectedTransitionTime.TotalMilliseconds).ToString(CultureInfo.InvariantCulture));
			// Each speed element is written only when its flag is set, matching LoadXml, which
			// treats a missing element as "not available".
			if (_isPanSpeedAvailable)
				xmlWriter.WriteElementString("PanSpeed", _panSpeed.ToString(CultureInfo.InvariantCulture));
			if (_isTiltSpeedAvailable)
				xmlWriter.WriteElementString("TiltSpeed", _tiltSpeed.ToString(CultureInfo.InvariantCulture));
			if (_isZoomSpeedAvailable)
				xmlWriter.WriteElementString("ZoomSpeed", _zoomSpeed.ToString(CultureInfo.InvariantCulture));

			// PluginsToDisable is always written, even when empty, and each entry must be a Guid
			// or the foreach cast throws.
			xmlWriter.WriteStartElement("PluginsToDisable");
			foreach (Guid guid in _pluginsToDisable)
				xmlWriter.WriteElementString("PluginID", guid.ToString().ToUpper(CultureInfo.InvariantCulture));

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			xmlWriter.Close();

			return xmlString.ToString();
		}	
	}

	/// <summary>
	/// This class contains stuff relating to a specific edge between two positions.
	/// </summary>
	public class PatrollingEdge
	{
		private int _order;
		private PatrollingPosition _startPosition = new PatrollingPosition();
		private PatrollingTransition _transition = new PatrollingTransition();

        /// <summary>
        /// Completely internal data structure. Clients should not try to modify.
        /// </summary>
		public int Order
		{
			get { return _order; }
			set { _order = value; }
		}

        /// <summary>
        /// The position where this patrolling edge starts. It contains <see cref="VideoOS.Shared.Patrolling.PatrollingPreset"/>
        /// and <see cref="System.TimeSpan"/> for waiting after entering.
        /// </summary>
		public PatrollingPosition StartPosition
		{
			get { return _startPosition; }
		}

        /// <summary>
        /// Container for pan/tilt/zoom speeds to use going to the <see cref="PatrollingPosition"/> and 
        /// the <see cref="ArrayList"/> of plug-ins to disable on this patrol.
        /// </summary>
		public PatrollingTransition Transition
		{
			get { return _transition; }
		}

        /// <summary>
        /// This method will load the different patrolling parts from the 'edgeNode' XML node.
        /// </summary>
        /// <param name="edgeNode"></param>
		internal void LoadXml(XmlNode edgeNode)
		{
            LoadXml(edgeNode, false);
		}

        /// <summary>
        /// This method will load the different patrolling parts from the 'edgeNode' XML node.
        /// </summary>
        /// <param name="edgeNode"></param>
        /// <param name="endPosition">if true, loading an end position node, else an edge node.</param>
        /// <returns>false if not an endPosition node or enabled attribute missing</returns>
        internal bool LoadXml(XmlNode edgeNode, bool endPosition)
        {
            // Only the first attribute is examined: an Order or Enabled attribute in any later
            // position is ignored, and enabled stays false.
            bool enabled = false;
            // The endPosition argument does not change parsing; the result is just the Enabled
            // attribute value, which is false for ordinary edges.
            if (edgeNode.Attributes.Count > 0)
            {
                if (edgeNode.Attributes[0].Name == "Order")
                    _order = Convert.ToInt32(edgeNode.Attributes["Order"].InnerText, CultureInfo.InvariantCulture);
                else if (edgeNode.Attributes[0].Name == "Enabled")
                    enabled = Convert.ToBoolean(edgeNode.Attributes["Enabled"].InnerText, CultureInfo.InvariantCulture);
            }
			// A missing StartPosition or Transition child gives null here and the nested LoadXml
			// throws.
			_startPosition.LoadXml(edgeNode.SelectSingleNode("StartPosition"));
            _transition.LoadXml(edgeNode.SelectSingleNode("Transition"));
            return enabled;
        }

		internal string ToXml()
		{
			return ToXml(false, false);
		}

		/// <summary>
		/// End positions carry an Enabled attribute instead of Order, so LoadXml can tell from the
		/// first attribute which of the two it reads.
		/// </summary>
		internal string ToXml(bool endPosition, bool enabled)
		{
			StringBuilder xmlString = new StringBuilder();
			XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(xmlString, CultureInfo.InvariantCulture));

            if (endPosition)
            {
                xmlWriter.WriteStartElement("EndPosition");
                xmlWriter.WriteAttributeString("Enabled", enabled.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                xmlWriter.WriteStartElement("Edge");
                xmlWriter.WriteAttributeString("Order", _order.ToString(CultureInfo.InvariantCulture));
            }
            xmlWriter.WriteRaw(_startPosition.ToXml());
			// The edge transition is always written as Transition, which is the child name LoadXml
			// reads back.
			xmlWriter.WriteRaw(_transition.ToXml(false));
			xmlWriter.WriteEndElement();

			xmlWriter.Close();

			return xmlString.ToString();
		}	
	}

	/// <summary>
	/// This class represents a full patrolling configuration for one camera.
	/// </summary>
	public class PatrollingSchema
	{
		private Guid _id;
		private Guid _deviceId;
		private PatrollingTransition _initialTransition = new PatrollingTransition();
		private PatrollingEdge _endPosition = new PatrollingEdge();
		private ArrayList _patrollingEdges = new ArrayList();
        private bool _hasEndPosition;
        private bool _showCustomizeTransitions;

        /// <summary>
        /// The initial transition by which the patrol should travel on the first 'edge'. This edge is automatically added at startup.
        /// 
        /// The start position of the edge is determined when starting patrolling, when the current position becomes the start position and
        /// the initial transition becomes this end position.
        /// </summary>
        public PatrollingTransition InitialTransition
        {
			get { return _initialTransition; }
            set { _initialTransition = value; }
        }

        /// <summary>
        /// Optional <see cref="PatrollingEdge"/> where the new position should be where the camera ends after stopping patrolling.
        /// </summary>
		public PatrollingEdge EndPosition 
		{
			// The setter never stores null: null swaps in an empty edge and clears HasEndPosition,
			// so this getter can always be dereferenced.
			get { return _endPosition; }
            set 
            {
                if (value == null)
                {
                    _endPosition = new PatrollingEdge();
                    _hasEndPosition = false;
                }
                else
                {
                    _endPosition = value;
                    _hasEndPosition = true;
                }
            }
		}
		/// <summary>
		/// An arraylist containing the edges between positions for patrolling. They should be sorted in the order they are to be visited,
		/// the first edge must have position zero and the edge end position must be the same as the next edges start position.
		/// </summary>
		public ArrayList Edges 
		{
			get { return _patrollingEdges; }
            set { _patrollingEdges = value; }
		}
		/// <summary>
		/// The ID for this Patrolling Schema. 
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// The device Id
		/// </summary>
		public Guid DeviceId
		{
			get { return _deviceId; }
			set { _deviceId = value; }
		}

		/// <summary>
		/// Gets an indication whether the patrolling schema contains an end position.
		/// </summary>
		public bool HasEndPosition
		{
			get { return _hasEndPosition; }
		}

		/// <summary>
		/// Gets or sets if the clients cameras should be setup to allow selection of the patrolling speed.
		/// </summary>
		public bool ShowCustomizeTransitions
		{
			get { return _showCustomizeTransitions; }
			set { _showCustomizeTransitions = value; }
		}

        /// <summary>
        /// Internal recalculates order for patrolling schema.
        /// </summary>
        private void RecalculateOrder()
        {
            _patrollingEdges.Sort(new EdgeOrderComparer());
            for (int i = 0; i < _patrollingEdges.Count; i++)
            {
                ((PatrollingEdge)_patrollingEdges[i]).Order = i;
            }
        }

        private class EdgeOrderComparer : IComparer
        {
            /// <summary>
            /// Compares the integer Order values; the case-insensitive comparer falls back to
            /// ordinary comparison for non-string values.
            /// </summary>
            int IComparer.Compare(Object x, Object y )  
            {
                return (new CaseInsensitiveComparer(CultureInfo.InvariantCulture)).Compare(((PatrollingEdge)x).Order, ((PatrollingEdge)y).Order);
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="VideoOS.Shared.Patrolling.PatrollingSchema"/> class.
        /// </summary>
        /// <param name="id">The unique Id for the schema.</param>
		public PatrollingSchema(Guid id)
		{
			_id = id;
		}

		/// <summary>
		/// Initializes the patrolling schema from the XML representation found in the XML string.
		/// </summary>
		/// <param name="profileXml">An XML string containing the patrolling schema representation.</param>
		public void LoadXml(string profileXml)
		{
			XmlDocument document = new XmlDocument();
			// A null resolver stops the document from fetching external DTDs or entities while
			// parsing.
			document.XmlResolver = null;
			document.LoadXml(profileXml);
			XmlNode showBasicNode = document.SelectSingleNode("/PatrollingSchema/ShowCustomizeTransitions");
			if (showBasicNode != null)
				_showCustomizeTransitions = Convert.ToBoolean(showBasicNode.InnerText, CultureInfo.InvariantCulture);
			_initialTransition.LoadXml(document.SelectSingleNode("/PatrollingSchema/InitialTransition"));
            // The EndPosition element is required; its Enabled attribute becomes HasEndPosition,
            // and the end position is still loaded when Enabled is false.
            _hasEndPosition = _endPosition.LoadXml(document.SelectSingleNode("/PatrollingSchema/EndPosition"), true);
			XmlNodeList pathNodeList = document.SelectNodes("/PatrollingSchema/Path/Edge");
			foreach (XmlNode edgeNode in pathNodeList)
			{
				PatrollingEdge edge = new PatrollingEdge();
				edge.LoadXml(edgeNode);
				_patrollingEdges.Add(edge);

			}
			// ArrayList.Sort is not stable, so edges with equal Order can end up in any relative
			// order.
			_patrollingEdges.Sort(new EdgeOrderComparer());
		}

        /// <summary>
        /// Converts the patrolling schema to XML.
        /// </summary>
		public string ToXml()
		{
            StringBuilder xmlString = new StringBuilder();
            XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(xmlString, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("PatrollingSchema");
            xmlWriter.WriteElementString("ID", _id.ToString().ToUpper(CultureInfo.InvariantCulture));
            // Written with the current culture's bool format, which gives "True" or "False";
            // Convert.ToBoolean in LoadXml accepts these.
            xmlWriter.WriteElementString("ShowCustomizeTransitions", _showCustomizeTransitions.ToString());
            xmlWriter.WriteRaw(_initialTransition.ToXml(true));
            // EndPosition is written even without an end position, with Enabled="False", because
            // LoadXml requires the element.
            xmlWriter.WriteRaw(_endPosition.ToXml(true, _hasEndPosition));

			// Sorting here changes the caller's Edges list as a side effect of serialising.
			_patrollingEdges.Sort(new EdgeOrderComparer());
			xmlWriter.WriteStartElement("Path");
			foreach(PatrollingEdge edge in _patrollingEdges)
				xmlWriter.WriteRaw(edge.ToXml());
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();

            xmlWriter.Close();

            return xmlString.ToString();
		}
		
        /// <summary>
        /// Removes all references to a specific patrolling preset from the patrolling schema. This includes removing complete edges to the preset.
        /// </summary>
        /// <param name="presetName">Patrolling Preset Name</param>
		public void RemovePreset(string presetName)
		{
            // The end position is dropped by assigning null, which the setter turns into an empty
            // edge plus HasEndPosition = false.
            if (HasEndPosition && EndPosition.StartPosition.Preset.Name == presetName)
                EndPosition = null;
            bool removed = true;
            // Restarts the scan after each removal, because removing from an ArrayList during
            // foreach makes the enumerator throw.
            while (removed)
            {
                removed = false;
                foreach (PatrollingEdge patrollingEdge in Edges)
                {
                    if (patrollingEdge.StartPosition.Preset.Name == presetName)
                    {
                        Edges.Remove(patrollingEdge);
                        removed = true;
                        break;
                    }
                }
            }

			RecalculateOrder();
		}

		/// <summary>
		/// Check if the patrolling schema contain a specific preset
		/// </summary>
		/// <param name="presetName">Patrolling Preset Name</param>
		public bool ContainsPreset(string presetName)
		{
			if (HasEndPosition && EndPosition.StartPosition.Preset.Name == presetName)
				return true;
			foreach (PatrollingEdge patrollingEdge in Edges)
			{
				if (patrollingEdge.StartPosition.Preset.Name == presetName)
					return true;
			}

			return false;

		}

		/// <summary>
		/// Renames every match, including the end position; a name equal to newPresetName is
		/// unchanged, and null names compare by string equality.
		/// </summary>
		public void ChangePresetName(string oldPresetName, string newPresetName)
		{
			if (HasEndPosition && EndPosition.StartPosition.Preset.Name == oldPresetName)
				EndPosition.StartPosition.Preset.Name = newPresetName;
			
			foreach (PatrollingEdge patrollingEdge in Edges)
			{
				if (patrollingEdge.StartPosition.Preset.Name == oldPresetName)
					patrollingEdge.StartPosition.Preset.Name = newPresetName;
			}

		}

	}
}
