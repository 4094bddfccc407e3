using System;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Text;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Specifies a path between any two preset positions and also an optional end position to the operational 
    /// path of an IPTZ device being controlled by the patrolling service. For each edge you need to specify 
    /// a start and an end position. This path specifies one transition for adjacent preset positions in
    /// the <c>PatrollingPath</c> collection. The last edge in the <c>PatrollingPath</c> collection must specify 
    /// an edge path to the <see cref="VideoOS.Management.Common.PatrollingSchema.EndPosition"/>. The time to reach the 
    /// end position is specified in the end position (<see cref="VideoOS.Management.Common.PatrollingEdge.StartPosition"/>) 
    /// and not in the edge path that led to it. Similarly, the dwell time & random order of the end
    /// position is also specified in <see cref="VideoOS.Management.Common.PatrollingSchema.EndPosition"/>.
    /// </summary>
    internal class PatrollingEdge
    {
        #region Private fields

        int _order = 0;
        PatrollingPosition _startPosition = new PatrollingPosition();
        PatrollingTransition _transition = new PatrollingTransition();

        #endregion

        /// <summary>
        /// Order of the edges in the patrolling path.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        /// <summary>
        /// Start position of patrol in the <see cref="VideoOS.Management.Common.PatrollingEdge"/>.
        /// </summary>
        public PatrollingPosition StartPosition
        {
            get { return _startPosition; }
        }

        /// <summary>
        /// Transition to be run in between preset positions in the patrol path.
        /// </summary>
        public PatrollingTransition Transition
        {
            get { return _transition; }
        }

        /// <summary>
        /// Populates the patrolling edge with values from the XmlNode.
        /// </summary>
        /// <param name="edgeNode">XmlNode being parsed.</param>
        /// <returns>If the node was an end position then the return value specifies whether the end position 
        /// was enabled.</returns>
        internal bool LoadXml(XmlNode edgeNode)
        {
            bool enabled = false;

            // Only the first attribute is examined. For Edge nodes it must be Order, and for
            // EndPosition nodes it must be Enabled. With no attributes the order stays unchanged
            // and the method returns false.
            if (edgeNode.Attributes.Count > 0)
            {
                if (edgeNode.Attributes[0].Name == "Order")
                    _order = Convert.ToInt32(edgeNode.Attributes["Order"].InnerText, CultureInfo.InvariantCulture);
                else if (edgeNode.Attributes[0].Name == "Enabled")
                    enabled = Convert.ToBoolean(edgeNode.Attributes["Enabled"].InnerText, CultureInfo.InvariantCulture);
            }

            // Both StartPosition and Transition children are passed on as found. Any missing one
            // is handled by the position or transition loader.
            _startPosition.LoadXml(edgeNode.SelectSingleNode("StartPosition"));
            _transition.LoadXml(edgeNode.SelectSingleNode("Transition"));

            return enabled;
        }

        /// <summary>
        /// Converts the collection to an xml node.
        /// </summary>
        /// <returns>A string containing the <c>XmlNode</c>.</returns>
        internal string ToXml()
        {
            return ToXml(false, false);
        }

        /// <summary>
        /// endPosition selects the EndPosition element form. enabled is written only in that form
        /// and is ignored for an ordinary edge.
        /// </summary>
        internal string ToXml(bool endPosition, bool enabled)
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            if (endPosition)
            {
                // The end position carries Enabled instead of Order, which is why LoadXml returns
                // the flag rather than storing an order.
                xmlTextWriter.WriteStartElement("EndPosition");
                xmlTextWriter.WriteAttributeString("Enabled", enabled.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                xmlTextWriter.WriteStartElement("Edge");
                xmlTextWriter.WriteAttributeString("Order", _order.ToString(CultureInfo.InvariantCulture));
            }
            xmlTextWriter.WriteRaw(_startPosition.ToXml());
            // The edge's transition is always written as Transition, including inside EndPosition,
            // because LoadXml looks for that name in both cases.
            xmlTextWriter.WriteRaw(_transition.ToXml(false));
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.Close();
            return stringBuilder.ToString();
        }

        internal void Validate()
        {
            // Both fields start non-null, and neither has a setter, so these checks only guard the
            // Validate calls.
            if (_startPosition != null)
                _startPosition.Validate();

            if (_transition != null)
                _transition.Validate();
        }
    }
}
