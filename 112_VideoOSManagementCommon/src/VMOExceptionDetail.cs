using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// MessageParameter
    /// </summary>
    [Serializable]
    public class MessageParameter
    {
        /// <summary>
        /// Index (used to handle message format strings)
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Localizable
        /// </summary>
        public bool Localizable { get; set; }
               
        /// <summary>
        /// ResourceName
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public MessageParameter(int index, string name, string value)
        {
            Index = index;
            Name = name;
            Value = value;
            Localizable = false;
            ResourceName = String.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="localizable"></param>
        /// <param name="resourceName"></param>
        public MessageParameter(int index, string name, string value, bool localizable, string resourceName)
        {
            Index = index;
            Name = name;
            Value = value;
            Localizable = localizable;
            ResourceName = resourceName;
        }
    }

    /// <summary>
    /// VMO SDK has this information in the VMOExceptionDetail.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VMOExceptionDetail : ExceptionDetail
    {
        ///<summary>
        /// VMO Exception ID from the exception
        /// </summary>
        [DataMember]
        public string VMOErrorId;

        /// <summary>
        /// Key-Value pairs that are exception specific.  
        /// For instance, a config exception may have in the 'Message' parameter 'Check 
        /// recorder is online'.
        /// </summary>
        [DataMember]
        public Dictionary<int, MessageParameter> MsgParams;

        /// <summary>
        /// Constructor that sets the message parameters
        /// </summary>
        public VMOExceptionDetail(Exception ex, IEnumerable<MessageParameter> msgParams)
            : base(ex)
        {
            if (msgParams == null)
            {
                // This is checked only after base(ex) has run, so a null ex would fail first
                // inside ExceptionDetail.
                throw new ArgumentNullException("msgParams");
            }
            MsgParams = new Dictionary<int, MessageParameter>();
            foreach (MessageParameter param in msgParams)
            {
                // Add throws ArgumentException on a duplicate Index, so each parameter must have a
                // distinct index.
                MsgParams.Add(param.Index, param);
            }
        }
    }
}
