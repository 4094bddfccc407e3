using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System;
using System.Globalization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defines a patrolling profile.
    /// </summary>
    internal class PatrollingSchema
    {
        class EdgeOrderComparer : IComparer
        {
            #region IComparer Members

            int IComparer.Compare(object x, object y)
            {
                // Order values are compared as integers, because the comparer falls back to
                // default comparison for non-strings. Edges with equal Order keep no guaranteed
                // relative position.
                return new CaseInsensitiveComparer(CultureInfo.InvariantCulture).Compare(((PatrollingEdge)x).Order, ((PatrollingEdge)y).Order);
            }

            #endregion

        }

        #region Private fields

        Guid _id;
        Guid _deviceId;
        PatrollingTransition _initialTransition = new PatrollingTransition();
        PatrollingEdge _endPosition = new PatrollingEdge();
        bool _hasEndPosition = false;
        bool _showCustomizeTransitions = false;

        ArrayList _patrollingEdges = new ArrayList();

        #endregion

        /// <summary>
        /// Gets or sets the <see cref="VideoOS.Management.Common.PatrollingTransition"/> for going from the initial position to the first preset position.
        /// </summary>
        public PatrollingTransition InitialTransition
        {
            get { return _initialTransition; }
            set { _initialTransition = value; }
        }

        /// <summary>
        /// An edge representing a path to the end position. The last edge in the <see cref="VideoOS.Management.Common.PatrollingSchema.Edges"/>
        /// collection is the one from which the path to the end position is defined. After that, the <c>EndPosition</c> has a start
        /// position and another transition out. If the <see cref="VideoOS.Management.Common.PatrollingEdge.Transition"/> from the last
        /// edge specifies a time to run and end in 0 milliseconds, the end position is reached immediately from the last preset position.
        /// </summary>
        public PatrollingEdge EndPosition
        {
            get { return _endPosition; }
            set
            {
                // Assigning null clears the end position but keeps a non-null placeholder edge, so
                // ToXml and Validate can still use it.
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
        /// The collection of <see cref="VideoOS.Management.Common.PatrollingEdge"/> that the patrolling operational path defines.
        /// </summary>
        public ArrayList Edges
        {
            get { return _patrollingEdges; }
            set { _patrollingEdges = value; }
        }

        /// <summary>
        /// The Id of the <c>PatrollingSchema</c>
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// The Id of the camera to which the <c>PatrollingSchema</c> applies.
        /// </summary>
        public Guid DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }

        /// <summary>
        /// Whether <see cref="EndPosition"/> is enabled.
        /// </summary>
        public bool HasEndPosition
        {
            get { return _hasEndPosition; }
        }
        
        /// <summary>
        /// Whether customization of transitions should be allowed by the client.
        /// </summary>
        public bool ShowCustomizeTransitions
        {
            get { return _showCustomizeTransitions; }
            set { _showCustomizeTransitions = value; }
        }

        /// <summary>
        /// Sorts the edges by order and renumbers them consecutively from zero.
        /// </summary>
        private void RecalculateOrder()
        {
            // Renumbering after sorting closes gaps while keeping relative order; orders 2, 5, 9
            // become 0, 1, 2.
            _patrollingEdges.Sort(new EdgeOrderComparer());
            for (int index = 0; index < _patrollingEdges.Count; index++)
            {
                ((PatrollingEdge)_patrollingEdges[index]).Order = index;
            }
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="id">The unique identifier for this instance of the <c>PatrollingSchema</c>.</param>
        public PatrollingSchema(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// Populates the <see cref="VideoOS.Management.Common.PatrollingSchema"/> with values from the specified <c>Xml string</c>.
        /// </summary>
        /// <param name="profileXml">The string representation of an Xml file that specifies a <c>PatrollingSchema</c>. </param>
        public void LoadXml(string profileXml)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(profileXml);
            XmlNode customizeTransitions = xmldoc.SelectSingleNode("/PatrollingSchema/ShowCustomizeTransitions");
            if (customizeTransitions != null)
            {
                _showCustomizeTransitions = Convert.ToBoolean(customizeTransitions.InnerText, CultureInfo.InvariantCulture);
            }

            _initialTransition.LoadXml(xmldoc.SelectSingleNode("/PatrollingSchema/InitialTransition"));
            // HasEndPosition comes from the Enabled attribute. The EndPosition element must still
            // exist, because its start position and transition are always parsed.
            _hasEndPosition = _endPosition.LoadXml(xmldoc.SelectSingleNode("/PatrollingSchema/EndPosition"));
            XmlNodeList edgeList = xmldoc.SelectNodes("/PatrollingSchema/Path/Edge");
            // Edges are appended to the existing list, so calling LoadXml twice on the same
            // instance accumulates edges from both documents.
            foreach (XmlNode edgeNode in edgeList)
            {
                PatrollingEdge tmpEdge = new PatrollingEdge();
                tmpEdge.LoadXml(edgeNode);
                _patrollingEdges.Add(tmpEdge);
            }

            // The edges are sorted but not renumbered, so Order values from the file, including
            // gaps, are kept.
            _patrollingEdges.Sort(new EdgeOrderComparer());
        }

        /// <summary>
        /// Converts the current <c>PatrollingSchema</c> to an xml string.
        /// </summary>
        /// <returns>The string representation of the xml for this <c>PatrollingSchema</c>.</returns>
        public string ToXml()
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            xmlTextWriter.WriteStartElement("PatrollingSchema");
            // Id is written here but never read by LoadXml; the value always comes from the
            // constructor.
            xmlTextWriter.WriteElementString("ID", _id.ToString().ToUpperInvariant());
            xmlTextWriter.WriteElementString("ShowCustomizeTransitions", _showCustomizeTransitions.ToString());
            xmlTextWriter.WriteRaw(_initialTransition.ToXml(true));
            // The end position is always written, even when disabled, and the Enabled attribute
            // carries the flag. This keeps LoadXml able to parse it.
            xmlTextWriter.WriteRaw(_endPosition.ToXml(true, _hasEndPosition));
            // Sorting before writing puts the Path elements in Order sequence, whatever order the
            // list was changed in.
            _patrollingEdges.Sort(new EdgeOrderComparer());
            xmlTextWriter.WriteStartElement("Path");
            foreach (PatrollingEdge pos in _patrollingEdges)
            {
                xmlTextWriter.WriteRaw(pos.ToXml());
            }
            xmlTextWriter.WriteEndElement();  // Path
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.Close();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Removes a preset position with the key from the <c>PatrollingScheme</c>. This method will remove 
        /// all occurrences the preset position, including adjoint edges with removed preset as StartPosition or used
        /// for EndPosition.
        /// </summary>
        /// <param name="presetKey">The key of the preset position to remove.</param>
        public void RemovePreset(string presetKey)
        {
            // remove end position
            if (HasEndPosition
                && EndPosition.StartPosition.Preset.Key == presetKey)
            {
                EndPosition = null;
            }

            // The loop walks backwards so RemoveAt does not shift entries that are not yet
            // checked.
            for (int index = Edges.Count - 1; index >= 0; index--)
            {
                if (((PatrollingEdge)Edges[index]).StartPosition.Preset.Key == presetKey)
                {
                    Edges.RemoveAt(index);
                }
            }
            // Renumbering after removal leaves Order values as 0 to n-1 with no gaps.
            RecalculateOrder();
        }

        /// <summary>
        /// Checks if patrole uses a preset position with the key.
        /// </summary>
        /// <param name="presetKey">The key of the preset position to search.</param>
        /// <returns>True if preset position with the key is used in PatrollingScheme.</returns>
        public bool ContainsPreset(string presetKey)
        {
            if (HasEndPosition &&
                EndPosition.StartPosition.Preset.Key == presetKey)
            {
                return true;
            }
            foreach (PatrollingEdge edge in Edges)
            {
                if (edge.StartPosition.Preset.Key == presetKey)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Changes the preset position with the key. Preset position will also be changed 
        /// where ever used within a patrolling scheme. That is start position of the patrolling scheme and all 
        /// edges of the scheme.
        /// </summary>
        /// <param name="oldPresetKey">The key of the preset position to change.</param>
        /// <param name="newPresetKey">The key of the new preset position.</param>
        public void ChangePresetKey(string oldPresetKey, string newPresetKey)
        {
            if (HasEndPosition &&
                EndPosition.StartPosition.Preset.Key == oldPresetKey)
            {
                // The end position key is renamed only when it is enabled, which matches the check
                // done by ContainsPreset and RemovePreset.
                EndPosition.StartPosition.Preset.Key = newPresetKey;
            }
            foreach (PatrollingEdge edge in Edges)
            {
                if (edge.StartPosition.Preset.Key == oldPresetKey)
                {
                    edge.StartPosition.Preset.Key = newPresetKey;
                }
            }
        }

        /// <summary>
        /// Validates the internal consistency of this <c>PatrollingSchema</c> object.
        /// </summary>
        public void Validate()
        {
            if (_initialTransition != null)
                _initialTransition.Validate();

            if (_endPosition != null)
                _endPosition.Validate();

            if (_patrollingEdges != null)
            {
                for (int index = 0; index < _patrollingEdges.Count; index++)
                {
                    ((PatrollingEdge)_patrollingEdges[index]).Validate();
                }
            }
        }
    }
}
