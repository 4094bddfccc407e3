/*
 * Extends the WCF ExceptionDetail with an error id and a set of message parameters, stored by each
 * parameter's Index.
 */
namespace VideoOS.Platform.Util.Security {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract()]
    public class VMOExceptionDetail : System.ServiceModel.ExceptionDetail
    {
        [DataMember()]
        public string VMOErrorId;

        [DataMember()]
        public Dictionary<int, MessageParameter> MsgParams;

        public VMOExceptionDetail(Exception ex, IEnumerable<MessageParameter> msgParams)
            : base(ex)
        {
            MsgParams = new Dictionary<int, MessageParameter>();
            foreach (MessageParameter p in msgParams)
            {
                // Dictionary.Add throws ArgumentException when two parameters share an Index.
                MsgParams.Add(p.Index, p);
            }
        }
    }
}
