/*
 * Holds a PTZ patrolling schema as objects that read and write XML: a schema has an initial
 * transition, an end position that may be disabled, and a list of edges, each pairing a start
 * position with a transition. LoadXml parses the document from the top down and hands each element
 * to the matching object's LoadXml. ToXml has each child build its own XML string, which the
 * parent writer inserts raw. Edges are sorted by Order after loading and before saving, and they
 * are renumbered from 0 after a preset is removed. The preset methods check the end position only
 * when it is flagged present, then check every edge by preset key.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Summary description for PatrollingTransition.
	/// </summary>
	public class PatrollingTransition
	{
		/// <summary>
		/// Saved and loaded as whole milliseconds, so any finer part is lost on a round trip.
		/// </summary>
		TimeSpan _expectedTransitionTime;
		/// <summary>
		/// Each speed has a flag. When the flag is false, the getter returns NaN and ToXml leaves
		/// out that speed element.
		/// </summary>
		bool _isPanSpeedAvailable;
		double _panSpeed;
		bool _isTiltSpeedAvailable;
		double _tiltSpeed;
		bool _isZoomSpeedAvailable;
		double _zoomSpeed;
		
		/// <summary>
		/// ToXml enumerates this list as Guid, so entries must be Guid values.
		/// </summary>
		ArrayList _pluginsToDisable;
		
		public PatrollingTransition()
		{
			_pluginsToDisable = new ArrayList();
		}

		public TimeSpan ExpectedTransitionTime
		{
			get { return _expectedTransitionTime; }
			set { _expectedTransitionTime = value; }
		}

		public bool IsPanSpeedAvailable
		{
			get { return _isPanSpeedAvailable; }
			set { _isPanSpeedAvailable = value; }
		}

		public bool IsTiltSpeedAvailable
		{
			get { return _isTiltSpeedAvailable; }
			set { _isTiltSpeedAvailable = value; }
		}

		public bool IsZoomSpeedAvailable
		{
			get { return _isZoomSpeedAvailable; }
			set { _isZoomSpeedAvailable = value; }
		}

		public double PanSpeed
		{
			get { 
				// Because the flag is checked first, setting IsPanSpeedAvailable to false hides
				// any earlier stored value without clearing it.
				if (!_isPanSpeedAvailable)
					return double.NaN;
				return _panSpeed; 
			}
			set
			{
				_panSpeed = value;
				// Assigning a speed, even NaN, also marks it available.
				_isPanSpeedAvailable = true;
			}
		}

		public double TiltSpeed
		{
			get
			{
				if (!_isTiltSpeedAvailable)
					return double.NaN;
				return _tiltSpeed;
			}
			set
			{
				_tiltSpeed = value;
				_isTiltSpeedAvailable = true;
			}
		}

		public double ZoomSpeed
		{
			get
			{
				if (!_isZoomSpeedAvailable)
					return double.NaN;
				return _zoomSpeed;
			}
			set
			{
				_zoomSpeed = value;
				_isZoomSpeedAvailable = true;
			}
		}

		public ArrayList PluginsToDisable
		{
			get { return _pluginsToDisable; }
			set { _pluginsToDisable = value; }
		}

		internal void LoadXml(XmlNode transitionNode)
		{
			// ExpectedTransitionTime is required, since a missing element makes SelectSingleNode
			// return null. The text is read as invariant-culture milliseconds, so "2500" gives 2.5
			// seconds.
			this._expectedTransitionTime = new TimeSpan(0, 0, 0, 0, 
				Convert.ToInt32(transitionNode.SelectSingleNode("ExpectedTransitionTime").InnerText, CultureInfo.InvariantCulture));
			XmlNode panSpeed = transitionNode.SelectSingleNode("PanSpeed");
			// A missing speed element clears the flag, so a speed from an earlier load or setter
			// stops being reported.
			if (panSpeed == null)
			{
				this._isPanSpeedAvailable = false;
			}
			else
			{
				this._isPanSpeedAvailable = true;
				this._panSpeed = Convert.ToDouble(panSpeed.InnerText, CultureInfo.InvariantCulture);
			}
			XmlNode tiltSpeed = transitionNode.SelectSingleNode("TiltSpeed");
			if (tiltSpeed == null)
			{
				this._isTiltSpeedAvailable = false;
			}
			else
			{
				this._isTiltSpeedAvailable = true;
				this._tiltSpeed = Convert.ToDouble(tiltSpeed.InnerText, CultureInfo.InvariantCulture);
			}
			XmlNode zoomSpeed = transitionNode.SelectSingleNode("ZoomSpeed");
			if (zoomSpeed == null)
			{
				this._isZoomSpeedAvailable = false;
			}
			else
			{
				this._isZoomSpeedAvailable = true;
				this._zoomSpeed = Convert.ToDouble(zoomSpeed.InnerText, CultureInfo.InvariantCulture);
			}
			// IDs are appended to the current list rather than replacing it.
			XmlNodeList pluginsNodeList = transitionNode.SelectNodes("PluginsToDisable/PluginID");
			foreach (XmlNode pluginNode in pluginsNodeList)
			{
			    // Empty PluginID elements are skipped. Any other text must parse as a Guid, or the
			    // constructor throws.
			    if (string.IsNullOrEmpty(pluginNode.InnerText)) continue;
			    Guid pluginId = new Guid(pluginNode.InnerText);
			    this._pluginsToDisable.Add(pluginId);
			}
		}

		internal string ToXml(bool initialTransition)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
			// Only the element name differs, so both forms share one layout that LoadXml can read.
			if (initialTransition)
				writer.WriteStartElement("InitialTransition");
			else
				writer.WriteStartElement("Transition");

			// TotalMilliseconds is a double, so it is truncated to whole milliseconds to match
			// Convert.ToInt32 on load.
			writer.WriteElementString("ExpectedTransitionTime", 
				((long)this._expectedTransitionTime.TotalMilliseconds).ToString(CultureInfo.InvariantCulture));
			if (this._isPanSpeedAvailable)
				writer.WriteElementString("PanSpeed", 
					this._panSpeed.ToString(CultureInfo.InvariantCulture));
			if (this._isTiltSpeedAvailable)
				writer.WriteElementString("TiltSpeed", 
					this._tiltSpeed.ToString(CultureInfo.InvariantCulture));
			if (this._isZoomSpeedAvailable)
				writer.WriteElementString("ZoomSpeed", 
					this._zoomSpeed.ToString(CultureInfo.InvariantCulture));
			// The container element is written even when the list is empty, and GUIDs are written
			// in uppercase.
			writer.WriteStartElement("PluginsToDisable");
			foreach (Guid pluginId in this._pluginsToDisable)
			{
				writer.WriteElementString("PluginID", 
					pluginId.ToString().ToUpperInvariant());	
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			// Close flushes the writer so that sb holds the whole fragment before it is returned.
			writer.Close();

			return sb.ToString();
		}



	}

	/// <summary>
	/// Summary description for PatrollingEdge.
	/// </summary>
	public class PatrollingEdge
	{
		/// <summary>
		/// These are created up front and exposed without setters, so callers edit them in place
		/// and LoadXml fills these same instances.
		/// </summary>
		PatrollingPosition _startPosition = new PatrollingPosition();
		PatrollingTransition _transition = new PatrollingTransition();
		int _order = 0;

		
		public PatrollingEdge()
		{
		}

		public int Order
		{
			set { _order = value; }
			get	{ return _order; }
		}

		public PatrollingPosition StartPosition
		{
			get { return _startPosition; }
		}

		public PatrollingTransition Transition
		{
			get { return _transition; }
		}

		internal void LoadXml(XmlNode edgeNode)
		{
			LoadXml(edgeNode, false);
		}
		/// <returns>bool endPosition Enabled value</returns>
		internal bool LoadXml(XmlNode edgeNode, bool endPosition)
		{
			// Only the first attribute is checked: Order for Edge elements and Enabled for
			// EndPosition elements. The endPosition argument does not affect parsing. With no
			// attributes, Order keeps its value and the method returns false.
			bool enabled = false;
			if (edgeNode.Attributes.Count > 0)
			{
				if (edgeNode.Attributes[0].Name == "Order")
					this._order = System.Convert.ToInt32(edgeNode.Attributes["Order"].InnerText, CultureInfo.InvariantCulture);
				else if (edgeNode.Attributes[0].Name == "Enabled")
					enabled = System.Convert.ToBoolean(edgeNode.Attributes["Enabled"].InnerText, CultureInfo.InvariantCulture);
			}
			this._startPosition.LoadXml(edgeNode.SelectSingleNode("StartPosition"));
			// The end position's transition is also read from a Transition element, which matches
			// what ToXml always writes.
			this._transition.LoadXml(edgeNode.SelectSingleNode("Transition"));
			return enabled;
		}


		internal string ToXml()
		{
			return ToXml(false, false);
		}
		internal string ToXml(bool endPosition, bool enabled)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
			// The end position stores Enabled instead of Order, so its Order value is not saved.
			if (endPosition)
			{
				writer.WriteStartElement("EndPosition");
				writer.WriteAttributeString("Enabled", enabled.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				writer.WriteStartElement("Edge");
				writer.WriteAttributeString("Order", this._order.ToString(CultureInfo.InvariantCulture));
			}
			writer.WriteRaw(this._startPosition.ToXml());
			writer.WriteRaw(this._transition.ToXml(false));
			writer.WriteEndElement();
			writer.Close();

			return sb.ToString();
		}


	}

	/// <summary>
	/// Summary description for PatrollingSchema.
	/// </summary>
	public class PatrollingSchema
	{
		Guid _id;
		Guid _deviceId;
		
		PatrollingTransition _initialTransition = new PatrollingTransition();
		/// <summary>
		/// This field is never null. _hasEndPosition says whether the end position counts; setting
		/// EndPosition to null swaps in a blank edge and clears the flag.
		/// </summary>
		PatrollingEdge _endPosition = new PatrollingEdge();
		ArrayList _patrollingEdges = new ArrayList();
		bool _hasEndPosition;
		bool _showCustomizeTransitions;

		public PatrollingTransition InitialTransition
		{
			get { return _initialTransition; }
			set { _initialTransition = value; }
		}

		public PatrollingEdge EndPosition
		{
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

		public ArrayList Edges
		{
			get { return _patrollingEdges; }
			set { _patrollingEdges = value; }
		}

		public Guid Id
		{
			// Set only by the constructor. LoadXml does not read back the ID element that ToXml
			// writes.
			get { return _id; }
		}


		public Guid DeviceId
		{
			get { return _deviceId; }
			set { _deviceId = value; }
		}

		public bool HasEndPosition
		{
			get { return _hasEndPosition; }
		}

		public bool ShowCustomizeTransitions
		{
			get { return _showCustomizeTransitions; }
			set { _showCustomizeTransitions = value; }
		}


		public PatrollingSchema(Guid id)
		{
			_id = id;
		}

		public void LoadXml(string profileXml)
		{
			XmlDocument xmlDocument = new XmlDocument();
			// InitialTransition and EndPosition must both be present, because their LoadXml
			// methods read from the node without a null check.
			xmlDocument.LoadXml(profileXml);
		    XmlNode customizeTransitionsNode = xmlDocument.SelectSingleNode("/PatrollingSchema/ShowCustomizeTransitions");
		    // If the element is absent, the current flag value is kept.
		    if (customizeTransitionsNode != null)
		    {
				_showCustomizeTransitions = Convert.ToBoolean(customizeTransitionsNode.InnerText, CultureInfo.InvariantCulture);
			}

			_initialTransition.LoadXml(xmlDocument.SelectSingleNode("/PatrollingSchema/InitialTransition"));

			// HasEndPosition comes from the Enabled attribute, so a disabled end position still
			// loads its data.
			_hasEndPosition = _endPosition.LoadXml(xmlDocument.SelectSingleNode("/PatrollingSchema/EndPosition"), true);

			XmlNodeList edgesNodeList = xmlDocument.SelectNodes("/PatrollingSchema/Path/Edge");
			// Edges are appended to the existing list, so loading into a schema that already has
			// edges keeps the old ones too.
			foreach (XmlNode edgeNode in edgesNodeList)
			{
				PatrollingEdge edge = new PatrollingEdge();
				edge.LoadXml(edgeNode);
				this._patrollingEdges.Add(edge);
			}
			// Sorting makes Edges follow Order whatever the document order. ArrayList.Sort is not
			// stable, so edges with equal Order may swap.
			this._patrollingEdges.Sort(new EdgeOrderComparer());
		}

		public string ToXml()
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
			writer.WriteStartElement("PatrollingSchema");
			writer.WriteElementString("ID", this._id.ToString().ToUpperInvariant());
			// bool.ToString writes "True" or "False", which Convert.ToBoolean reads back.
			writer.WriteElementString("ShowCustomizeTransitions", this._showCustomizeTransitions.ToString());
			writer.WriteRaw(this._initialTransition.ToXml(true));

			// The end position is always written, with Enabled set from HasEndPosition, so a
			// disabled one keeps its position and transition.
			writer.WriteRaw(this._endPosition.ToXml(true, _hasEndPosition));

			// make sure that the edges are sorted in the right order
			this._patrollingEdges.Sort(new EdgeOrderComparer());

            writer.WriteStartElement("Path");
			foreach (PatrollingEdge edge in this._patrollingEdges)
			{
				writer.WriteRaw(edge.ToXml());
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Close();

			return sb.ToString();
		}

		public void RemovePreset(string presetKey)
		{
			if (HasEndPosition)
			{
				if (EndPosition.StartPosition.Preset.Key == presetKey)
					EndPosition = null;
			}
			// Going backwards means RemoveAt only shifts entries that have already been checked.
			for (int i = Edges.Count - 1; i >= 0; i--)
			{
				PatrollingEdge edge = (PatrollingEdge)Edges[i];
			    if (edge.StartPosition.Preset.Key == presetKey)
			    {
			        Edges.RemoveAt(i);
			    }
			}
			// Renumbering closes the gaps left by removed edges.
			RecalculateOrder();
		}

		private void RecalculateOrder()
		{
			// Sorting first keeps the relative order. For example, remaining orders 0, 2, 5 become
			// 0, 1, 2.
			this._patrollingEdges.Sort(new EdgeOrderComparer());
			for (int i = 0; i < this._patrollingEdges.Count; i++)
			{
				((PatrollingEdge)this._patrollingEdges[i]).Order = i;
			}
		}

		/// <summary>
		/// Determines if Patrolling Schema contains any patrolling edges or an end position with a preset
		/// </summary>
		public bool ContainsPreset(string presetKey)
		{
			// A disabled end position is ignored even if its preset key matches.
			if (HasEndPosition)
			{
				if (EndPosition.StartPosition.Preset.Key == presetKey)
					return true;
			}
			foreach (PatrollingEdge edge in Edges)
			{
				if (edge.StartPosition.Preset.Key == presetKey)
					return true;
			}
			return false;
		}

		public void ChangePresetKey(string oldPresetKey, string newPresetKey)
		{
			if (HasEndPosition)
			{
				if (EndPosition.StartPosition.Preset.Key == oldPresetKey)
					EndPosition.StartPosition.Preset.Key = newPresetKey;
			}
			// Keys are renamed in place, and edge Order is not changed.
			foreach (PatrollingEdge edge in Edges)
			{
				if (edge.StartPosition.Preset.Key == oldPresetKey)
					edge.StartPosition.Preset.Key = newPresetKey;
			}
		}

		private class EdgeOrderComparer : IComparer
		{
			#region IComparer Members

			int IComparer.Compare(Object x, Object y)
			{
				// For boxed ints, CaseInsensitiveComparer falls back to the default comparer, so
				// this is a plain ascending numeric comparison of Order.
				return new CaseInsensitiveComparer(CultureInfo.InvariantCulture).Compare(((PatrollingEdge)x).Order, ((PatrollingEdge)y).Order);
			}
			
			#endregion
		}

	}
}
