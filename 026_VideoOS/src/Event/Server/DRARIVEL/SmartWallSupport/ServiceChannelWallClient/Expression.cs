using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    public class ExpressionVideoWallID : ExpressionGuid
    {
        internal ExpressionVideoWallID(OperatorNameGuid operatorName, MessageDataItemVideoWallID dataItem) : base(operatorName, dataItem)
        {
        }

        public new MessageDataItemVideoWallID DataItem { get { return (MessageDataItemVideoWallID)base.DataItem; } }

        /// <summary>
        /// Succeeds only if the operator is a defined OperatorNameGuid, the value parses as a Guid,
        /// and the key matches the data item key, ignoring case. Otherwise expr is null.
        /// </summary>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionVideoWallID expr)
        {
            if (TryCreateOperatorName(operatorName, out var opName))
            {
                if (MessageDataItemGuid.TryCreateValue(value, out var val))
                {
                    expr = new ExpressionVideoWallID(opName, new MessageDataItemVideoWallID(val));
                    // The key is checked after the expression is built, because the expected key
                    // is known only from the data item.
                    if (expr.DataItem.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                        return true;
                }

            }
            expr = null;
            return false;
        }
    }

    /// <summary>
    /// A list of <see cref="ExpressionVideoWallID"/>. Contains method for creating new such expressions, based
    /// on their type - typically used when a <see cref="WatchDataVideoWallPartChanged"/> is constructed
    /// to only accept certain messages.
    /// </summary>
    public class ExpressionVideoWallIDList : ExpressionList, IEnumerable<ExpressionVideoWallID>
    {
        /// <summary>
        /// Add the expression ( ValueOfMessageProperty == value ) to spesify the video wall id of the video wall part that the
        /// event of notification should be about. Any number of these kind of expressions can be added, but the general rule is that a 
        /// message must have at least one message property value of a given type matching any of the expression of that type to be passed
        /// to this call back.
        /// </summary>
        public void AddEqualsTo(Guid value)
        {
            // Goes through Add, so the base list can raise its update notification.
            var expr = new ExpressionVideoWallID(OperatorNameGuid.equals, new MessageDataItemVideoWallID(value));
            Add(expr);
        }

        public void Add(ExpressionVideoWallID expr)
        {
            base.Add(expr);
        }

        /// <summary>
        /// Returns false without adding anything when the key, operator or value does not fit a
        /// video wall ID expression. This lets WatchData try the next list.
        /// </summary>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            if (ExpressionVideoWallID.TryCreateExpression(key, operatorName, value, out var expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove an expressions from the list of expression value of type id.
        /// </summary>
        public bool Remove(ExpressionVideoWallID expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Return the expression valye at a given index.
        /// </summary>
        public new ExpressionVideoWallID this[int index]
        {
            get { return (ExpressionVideoWallID)ExprList[index]; }
        }

        /// <summary>
        /// True if the supplied expression can be completely be described by the values supplied and is
        /// part of the expressions of type value.
        /// Checking is based on a full description of the expression compared to maching the right key
        /// with the right expression value, as compared to a check if the internal memory respresentation
        /// of the objects are the same. In other words, for the purpose of the comparision, only the publicly
        /// interesting properties of an expression are relevant.
        /// </summary>
        /// <param name="key">The key part of an expression (e.q. Name)</param>
        /// <param name="operatorName">The operator of an expression (If (name < "n1" ) describe the operator "<")</param>
        /// <param name="value">The value part of an expression (if (name == "Camera") describes "Camera"</param>
        /// <param name="expr">If the expression exist, the corresponding expression object.</param>
        /// <returns>True if the exprssion is defines (in which case the out paramter expr is assigned)</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionVideoWallID expr)
        {
            // Matching is by key, operator and value, not by reference. The cast is valid because
            // this list holds only ExpressionVideoWallID entries.
            if (base.TryGetExpression(key, operatorName, value, out var expression))
            {
                expr = (ExpressionVideoWallID)expression;
                return true;
            }

            expr = null;
            return false;
        }

        public bool Contains(ExpressionVideoWallID expression)
        {
            return base.Contains(expression);
        }

        public new IEnumerator<ExpressionVideoWallID> GetEnumerator()
        {
            // Casts each entry on the way out. This relies on entries being added only through the
            // typed Add methods.
            foreach (Expression expr in ExprList)
                yield return (ExpressionVideoWallID)expr;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Represent the expression ( MessageProperty OperatorName Value ). It is typically used when a message is tested for evaluation
    /// by the ViewerClientWallClient to determine if a callback should be signalled. The message property is of the Guid type.
    /// </summary>
    public abstract class ExpressionGuid : Expression
    {
        /// <summary>
        /// The base stores the operator as its enum name string. The typed OperatorName property
        /// parses it back.
        /// </summary>
        internal ExpressionGuid(OperatorNameGuid operatorName, MessageDataItemGuid dataItem) : base(DeHydrateOperatorName(operatorName), dataItem)
        {
        }

        private static OperatorNameGuid HydrateOperatorName(string value)
        {
            // Parsing ignores case, so "Equals" and "equals" both map to the same operator.
            return (OperatorNameGuid)Enum.Parse(typeof(OperatorNameGuid), value, true);
        }
        private static string DeHydrateOperatorName(OperatorNameGuid value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Returns an array of strings enumerating the valid string representation of the  operator
        /// </summary>
        public static string[] GetValidOperatorNames()
        {
            return Enum.GetNames(typeof(OperatorNameGuid));
        }

        /// <summary>
        /// The operator in the expression (in IfX > 7), the ">" part
        /// </summary>
        public new OperatorNameGuid OperatorName
        {
            get
            {
                return HydrateOperatorName(base.OperatorName);
            }
            set
            {
                base.OperatorName = DeHydrateOperatorName(value);
            }
        }

        public new MessageDataItemGuid DataItem { get { return (MessageDataItemGuid)base.DataItem; } }


        protected static bool TryCreateOperatorName(string value, out OperatorNameGuid operatorName)
        {
            // Checked before parsing so that an unknown name returns false instead of Enum.Parse
            // throwing.
            if (EnumUtil.IsDefined(typeof(OperatorNameGuid), value))
            {
                operatorName = HydrateOperatorName(value);
                return true;
            }
            // The out value is only a placeholder on failure. Callers must rely on the return
            // value.
            operatorName = OperatorNameGuid.equals;
            return false;
        }
    }

    public class ExpressionConfigID : ExpressionGuid
    {
        internal ExpressionConfigID(OperatorNameGuid operatorName, MessageDataItemConfigID dataItem) : base(operatorName, dataItem)
        {
        }

        public new MessageDataItemConfigID DataItem { get { return (MessageDataItemConfigID)base.DataItem; } }

        /// <summary>
        /// Same rules as the video wall ID version: the operator must be defined, the value must be
        /// a Guid, and the key must match the config ID data item key, ignoring case.
        /// </summary>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionConfigID expr)
        {
            if (TryCreateOperatorName(operatorName, out var opName))
            {
                if (MessageDataItemGuid.TryCreateValue(value, out var val))
                {
                    expr = new ExpressionConfigID(opName, new MessageDataItemConfigID(val));
                    if (expr.DataItem.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                        return true;
                }

            }
            expr = null;
            return false;
        }
    }

    /// <summary>
    /// A list of <see cref="ExpressionConfigID"/>. Contains method for creating new such expressions, based
    /// on their type - typically used when a <see cref="WatchDataVideoWallPartChanged"/> is constructed
    /// to only accept certain messages.
    /// </summary>
    public class ExpressionConfigIDList : ExpressionList, IEnumerable<ExpressionConfigID>
    {
        /// <summary>
        /// Add the expression ( ValueOfMessageProperty == value ) to spesify the configuration item id of the video wall part that the
        /// event of notification should be about. Any number of these kind of expressions can be added, but the general rule is that a 
        /// message must have at least one message property value of a given type matching any of the expression of that type to be passed
        /// to this call back.
        /// </summary>
        public void AddEqualsTo(Guid value)
        {
            var expr = new ExpressionConfigID(OperatorNameGuid.equals, new MessageDataItemConfigID(value));
            Add(expr);
        }

        public void Add(ExpressionConfigID expr)
        {
            base.Add(expr);
        }

        /// <summary>
        /// Returns false for triples that belong to another list, so the caller can move on.
        /// </summary>
        public override bool TryAddExpression(string key, string operatorName, string value)
        {
            if (ExpressionConfigID.TryCreateExpression(key, operatorName, value, out var expr))
            {
                Add(expr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove an expressions from the list of expression value of type id.
        /// </summary>
        public bool Remove(ExpressionConfigID expr)
        {
            return base.Remove(expr);
        }

        /// <summary>
        /// Return the expression valye at a given index.
        /// </summary>
        public new ExpressionConfigID this[int index]
        {
            get { return (ExpressionConfigID)ExprList[index]; }
        }

        /// <summary>
        /// True if the supplied expression can be completely be described by the values supplied and is
        /// part of the expressions of type value.
        /// Checking is based on a full description of the expression compared to maching the right key
        /// with the right expression value, as compared to a check if the internal memory respresentation
        /// of the objects are the same. In other words, for the purpose of the comparision, only the publicly
        /// interesting properties of an expression are relevant.
        /// </summary>
        /// <param name="key">The key part of an expression (e.q. Name)</param>
        /// <param name="operatorName">The operator of an expression (If (name < "n1" ) describe the operator "<")</param>
        /// <param name="value">The value part of an expression (if (name == "Camera") describes "Camera"</param>
        /// <param name="expr">If the expression exist, the corresponding expression object.</param>
        /// <returns>True if the exprssion is defines (in which case the out paramter expr is assigned)</returns>
        public bool TryGetExpression(string key, string operatorName, string value, out ExpressionConfigID expr)
        {
            // The cast is valid because only ExpressionConfigID entries are ever added to this
            // list.
            if (base.TryGetExpression(key, operatorName, value, out var expression))
            {
                expr = (ExpressionConfigID)expression;
                return true;
            }

            expr = null;
            return false;
        }
        /// <summary>
        /// Accepts an ExpressionDeviceType, so it can only match entries that are reference-equal
        /// or equal by the base comparison.
        /// </summary>
        public bool Contains(ExpressionDeviceType expression)
        {
            return base.Contains(expression);
        }

        public new IEnumerator<ExpressionConfigID> GetEnumerator()
        {
            foreach (Expression expr in ExprList)
                yield return (ExpressionConfigID)expr;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Represent the expression ( MessageProperty OperatorName Value ). It is typically used when a message is tested for evaluation
    /// by the ViewerClientWallClient to determine if a callback should be signalled. The message property is of the DeviceType
    /// </summary>
    public class ExpressionDeviceType : Expression
    {
        /// <summary>
        /// The device-type operator is stored as its name string, just as for Guid expressions.
        /// </summary>
        internal ExpressionDeviceType(OperatorNameDeviceType operatorName, MessageDataItemDeviceType dataItem) : base(DeHydrateOperatorName(operatorName), dataItem)
        {
        }

        private static OperatorNameDeviceType HydrateOperatorName(string value)
        {
            return (OperatorNameDeviceType)Enum.Parse(typeof(OperatorNameDeviceType), value, true);
        }
        private static string DeHydrateOperatorName(OperatorNameDeviceType value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Returns an array of strings enumerating the valid string representation of the  operator
        /// </summary>
        public static string[] GetValidOperatorNames()
        {
            return Enum.GetNames(typeof(OperatorNameDeviceType));
        }

        /// <summary>
        /// The operator in the expression (in IfX > 7), the ">" part
        /// </summary>
        public new OperatorNameDeviceType OperatorName
        {
            get
            {
                return HydrateOperatorName(base.OperatorName);
            }
            set
            {
                base.OperatorName = DeHydrateOperatorName(value);
            }
        }

        public new MessageDataItemDeviceType DataItem { get { return (MessageDataItemDeviceType)base.DataItem; } }

        protected static bool TryCreateOperatorName(string value, out OperatorNameDeviceType operatorName)
        {
            if (EnumUtil.IsDefined(typeof(OperatorNameDeviceType), value))
            {
                operatorName = HydrateOperatorName(value);
                return true;
            }
            operatorName = OperatorNameDeviceType.equals;
            return false;
        }

        /// <summary>
        /// Succeeds only with a defined operator, a value that parses as a DeviceTypeEnum, and a
        /// key matching the device type data item key, ignoring case.
        /// </summary>
        public static bool TryCreateExpression(string key, string operatorName, string value, out ExpressionDeviceType expr)
        {
            if (TryCreateOperatorName(operatorName, out var opName))
            {
                if (MessageDataItemDeviceType.TryCreateValue(value, out DeviceTypeEnum val))
                {
                    expr = new ExpressionDeviceType(opName, new MessageDataItemDeviceType(val));
                    if (expr.DataItem.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                        return true;
                }

            }
            expr = null;
            return false;
        }
    }
}
