/*
 * Carries a visualization string with a DateTime stamp as a data contract. Both are DataMember
 * properties, and ExtensionData keeps incoming members this class does not define. Besides the
 * parameterless constructor there is a value constructor and a copy constructor. The copy takes
 * both members, and because string is immutable and DateTime is a value type, the copy shares no
 * mutable state with its source.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="VisualizationState", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public partial class VisualizationState : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private string _visualization;

        /// <summary>
        /// Stored as given, including its DateTimeKind; nothing here converts it to UTC.
        /// </summary>
        private System.DateTime _timestamp;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string Visualization {
            get {
                return this._visualization;
            }
            set {
                this._visualization = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.DateTime Timestamp {
            get {
                return this._timestamp;
            }
            set {
                this._timestamp = value;
            }
        }
        
        public virtual global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }

        public VisualizationState() {
        }
        
        public VisualizationState(string visualization, System.DateTime timestamp)
        {
            this.Visualization = visualization;
            this.Timestamp = timestamp;
        }

        /// <summary>
        /// ExtensionData is not copied, and a null argument throws NullReferenceException.
        /// </summary>
        public VisualizationState(VisualizationState visualizationState)
        {
            this.Visualization = visualizationState.Visualization;
            this.Timestamp = visualizationState.Timestamp;
        }
    }
}
