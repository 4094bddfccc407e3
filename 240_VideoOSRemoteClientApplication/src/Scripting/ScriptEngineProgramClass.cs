using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Scripting
{
    /// <summary>
    /// Namespace class of the startup script API. It collects the actions by their dotted full names
    /// and generates the code DOM members that invoke them, including the second options of
    /// DoubleActionBase actions.
    /// </summary>
    internal class ScriptEngineProgramClass
    {
        private ScriptEngineProgramClass _parent;
        private readonly Hashtable _programClasses = new Hashtable();
        private readonly ArrayList _actions = new ArrayList();

        /// <summary>
        /// Second options of DoubleActionBase actions, added after the first options of all actions
        /// have been collected, and only if the method signature is free at that point.
        /// </summary>
        private readonly List<DoubleActionBase> _secondOptionActions = new List<DoubleActionBase>();

        public ScriptEngineProgramClass()
        {
            // Actions implementing IDynamicAction are not added to the script API tree here; every
            // other action goes through Add, which also filters out unsupported ones.
            foreach (IAction action in ActionsManager.Actions)
            {
                if (!(action is IDynamicAction))
                {
                    Add(action);
                }
            }
        }

        /// <summary>
        /// Child node for one namespace segment; it starts empty and is filled through the root,
        /// because Add on a non-root node always forwards to Root.
        /// </summary>
        public ScriptEngineProgramClass(ScriptEngineProgramClass parent)
        {
            _parent = parent;
        }

        public ScriptEngineProgramClass Parent
        {
            get { return _parent; }
        }

        public bool IsRoot
        {
            get { return _parent == null; }
        }

        /// <summary>
        /// Walks up the parent chain; the root is the node built without a parent, normally by the
        /// parameterless constructor.
        /// </summary>
        public ScriptEngineProgramClass Root
        {
            get
            {
                if (IsRoot)
                {
                    return this;
                }
                return Parent.Root;
            }
        }

        internal void Add(IAction action)
        {
            if (action is INotStartupScriptSupportedAction)
            {
                return;
            }

            // Full names are resolved from the top of the tree, so an action added at any level
            // ends up in the same place as if it were added at the root.
            if (IsRoot == false)
            {
                Root.Add(action);
                return;
            }

            string full = action.FullName;
            // Everything before the last dot is the namespace path and the part after it is the
            // method name. A FullName without a dot makes LastIndexOf return -1 and Substring
            // throw, so every supported action needs at least one dot.
            string classNames = full.Substring(0, full.LastIndexOf('.'));
            string[] cs = classNames.Split('.');

            ScriptEngineProgramClass pc = FindProgramClass(cs, 0);
            pc._actions.Add(action);

            // The first option is stored before the second one, so a DoubleActionBase action
            // always appears among the first options even when its second option is dropped.
            if (action is DoubleActionBase doubleAction)
            {
                AddSecondOption(doubleAction);
            }
        }

        /// <summary>
        /// Stores the second option of a DoubleActionBase action for later addition.
        /// It is placed in the namespace given by FullName2.
        /// </summary>
        private void AddSecondOption(DoubleActionBase action)
        {
            // FullName2 should be "$Namespace.Class.Method", but must not be trusted blindly
            string full2 = action.MethodInfo2 != null ? action.FullName2 : null;
            // A dot at index 0 or no dot at all leaves no namespace path to place the second
            // option in, so it is skipped and a warning is logged rather than throwing as Add
            // would.
            int dotIndex = full2 != null ? full2.LastIndexOf('.') : -1;
            if (dotIndex <= 0)
            {
                Logger.LogWarning(
                    "Startup script API: the second option of action {ActionFullName} is left out, because its method could not be resolved.",
                    action.FullName);
                return;
            }

            // For example, "A.B.M" gives the path {"A","B"}. The second option may land in a
            // different namespace node than the first option of the same action.
            string[] classNames = full2.Substring(0, dotIndex).Split('.');
            ScriptEngineProgramClass pc = FindProgramClass(classNames, 0);
            pc._secondOptionActions.Add(action);
        }

        /// <summary>
        /// Client logger, created from the process logger factory on each access.
        /// </summary>
        private static Microsoft.Extensions.Logging.ILogger Logger
        {
            // A new logger is requested on every access, so keep its use off hot paths.
            get { return VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"); }
        }

        private ScriptEngineProgramClass FindProgramClass(string[] namesspaceItems, int level)
        {
            // Once every segment is consumed, this node is the target. An empty array returns the
            // current node.
            if (namesspaceItems.Length - level <= 0)
            {
                return this;
            }

            if (_programClasses[namesspaceItems[level]] is ScriptEngineProgramClass pc)
            {
                return pc.FindProgramClass(namesspaceItems, level + 1);
            }

            // Missing segments are created on demand, so repeated full names share nodes and new
            // ones extend the tree.
            pc = new ScriptEngineProgramClass(this);
            _programClasses[namesspaceItems[level]] = pc;
            return pc.FindProgramClass(namesspaceItems, level + 1);
        }

        #region code generation

        /// <summary>
        /// Builds nested types for child namespaces first, then methods in a fixed priority: the
        /// full-signature first overload of each action, then shorter overloads, then second
        /// options. An earlier entry wins any signature clash. Hashtable enumeration order is
        /// unspecified, so the order of nested types can vary.
        /// </summary>
        public CodeTypeMemberCollection CodeTypeMembers
        {
            get
            {
                CodeTypeMemberCollection memberCollection = new CodeTypeMemberCollection();

                // nested namespace classes
                foreach (DictionaryEntry de in _programClasses)
                {
                    CodeTypeDeclaration codeTypeDeclaration = new CodeTypeDeclaration(de.Key as string);
                    memberCollection.Add(codeTypeDeclaration);

                    ScriptEngineProgramClass sepc = de.Value as ScriptEngineProgramClass;
                    codeTypeDeclaration.Members.AddRange(sepc.CodeTypeMembers);
                }

                // actions: signatures used so far in this namespace
                HashSet<string> actionSignatures = new HashSet<string>();

                // for first round, the first in the list of actions is in the legacy format,
                // the rest are overload methods

                // for the second round, all of the overload methods are added
                List<CodeMemberMethod> overloadMethods = new List<CodeMemberMethod>();
                foreach (IAction action in _actions)
                {
                    bool doFirst = true;
                    // The first method yielded is the one with all parameters; it is always added,
                    // even if its signature duplicates that of another action.
                    foreach (CodeMemberMethod cmm in GetActionCodeMethods(action))
                    {
                        if (doFirst)
                        {
                            memberCollection.Add(cmm);
                            actionSignatures.Add(GetSignature(cmm));
                            doFirst = false;
                        }
                        else
                        {
                            overloadMethods.Add(cmm);
                        }
                    }
                }

                // after this, add the overload methods just like the other methods
                foreach (CodeMemberMethod cmm in overloadMethods)
                {
                    // HashSet.Add returns false for a signature that is already taken, so a
                    // shorter overload never hides a full-signature method of another action.
                    if (actionSignatures.Add(GetSignature(cmm)))
                    {
                        memberCollection.Add(cmm);
                    }
                }

                // second options: added together with (not instead of) the first options.
                // A second option is left out only if its signature is already taken by another method.
                foreach (DoubleActionBase doubleAction in _secondOptionActions)
                {
                    foreach (CodeMemberMethod cmm in GetSecondActionCodeMethods(doubleAction))
                    {
                        string signature = GetSignature(cmm);
                        // Second options run last, so they can only take signatures that no first
                        // option or overload has claimed.
                        if (actionSignatures.Add(signature))
                        {
                            memberCollection.Add(cmm);
                        }
                        else
                        {
                            Logger.LogDebug(
                                "Startup script API: {Signature}, the second option of action {ActionFullName}, is left out, because another action already provides it.",
                                signature, doubleAction.FullName);
                        }
                    }
                }

                return memberCollection;
            }
        }

        internal static IEnumerable<CodeMemberMethod> GetActionCodeMethods(IAction action)
        {
            // action.MethodInfo is the method of the first option
            return GetActionCodeMethods(action.Name, action.FullName, action.MethodInfo, "Invoke");
        }

        /// <summary>
        /// Overload methods for the second option of a DoubleActionBase action.
        /// They invoke the action by its FullName through ActionsManager.Invoke2.
        /// </summary>
        internal static IEnumerable<CodeMemberMethod> GetSecondActionCodeMethods(DoubleActionBase action)
        {
            // the overload method name comes from FullName2: "$Namespace.Class.Method"
            string full2 = action.FullName2;
            // FullName2 is not checked for a dot here; callers reach this only through
            // _secondOptionActions, which AddSecondOption filled only after confirming a dot at
            // index > 0.
            string methodName = full2.Substring(full2.LastIndexOf('.') + 1);
            return GetActionCodeMethods(methodName, action.FullName, action.MethodInfo2, "Invoke2");
        }

        static IEnumerable<CodeMemberMethod> GetActionCodeMethods(string name, string fullName, MethodInfo methodInfo, string invokeMethodName)
        {
            ParameterInfo[] parameterInfoArray = methodInfo.GetParameters();

            // generate all overload methods, leaving out the arguments at the end by defaultValue
            int argumentCount = parameterInfoArray.Length;
            yield return GetActionCodeMethod(name, fullName, methodInfo, invokeMethodName, argumentCount);
            // Trailing optional parameters with defaults are dropped one at a time. For example,
            // (a, b = 1, c = 2) gives overloads with 3, 2 and 1 parameters. The loop stops at the
            // first parameter that cannot be omitted, even if earlier ones could.
            while (argumentCount > 0 && CanBeOmitted(parameterInfoArray[argumentCount - 1]))
            {
                yield return GetActionCodeMethod(name, fullName, methodInfo, invokeMethodName, --argumentCount);
            }
        }

        private static bool CanBeOmitted(ParameterInfo parameter)
        {
            // Both flags are required, so an optional parameter without a default value stops the
            // chain of shorter overloads.
            return parameter.IsOptional && parameter.HasDefaultValue;
        }

        /// <summary>
        /// Canonical signature of a code DOM method: name, parameter count and parameter types.
        /// Primitive parameter types are generated by CodeDom as their full names (e.g.
        /// System.Int32), so CLR names and aliases (e.g. int) are equivalent here.
        /// </summary>
        private static string GetSignature(CodeMemberMethod method)
        {
            string[] parameterDescriptions = new string[method.Parameters.Count];
            for (int i = 0; i < method.Parameters.Count; i++)
            {
                parameterDescriptions[i] = Describe(method.Parameters[i].Type);
            }
            // The return type is not part of the signature, so two methods that differ only in
            // return type count as a clash, which matches C# overloading rules. For example,
            // "Foo(System.Int32,System.String)".
            return method.Name + "(" + string.Join(",", parameterDescriptions) + ")";
        }

        private static string Describe(CodeTypeReference type)
        {
            // For example, an int[,] parameter is described as "System.Int32[2]", so arrays of
            // different rank stay distinct.
            if (type.ArrayRank > 0 && type.ArrayElementType != null)
            {
                return Describe(type.ArrayElementType) + "[" + type.ArrayRank.ToString(CultureInfo.InvariantCulture) + "]";
            }

            if (type.TypeArguments.Count == 0)
            {
                return type.BaseType;
            }

            string[] typeArgumentDescriptions = new string[type.TypeArguments.Count];
            for (int i = 0; i < type.TypeArguments.Count; i++)
            {
                typeArgumentDescriptions[i] = Describe(type.TypeArguments[i]);
            }
            return type.BaseType + "<" + string.Join(",", typeArgumentDescriptions) + ">";
        }

        private static CodeMemberMethod GetActionCodeMethod(string name, string fullName, MethodInfo methodInfo, string invokeMethodName, int argumentCount)
        {
            ParameterInfo[] parameters = methodInfo.GetParameters();
            CodeMemberMethod method = new CodeMemberMethod();
            method.Name = name;
            method.ReturnType = new CodeTypeReference(methodInfo.ReturnType);
            method.Attributes = MemberAttributes.Public | MemberAttributes.Final;

            // Slot 0 carries the action's full name; the invoked parameters follow in order. For
            // example, 2 arguments give 3 expressions.
            CodeExpression[] expressions = new CodeExpression[argumentCount + 1];
            expressions[0] = new CodePrimitiveExpression(fullName);

            for (int i = 0; i < argumentCount; i++)
            {
                var parameter = parameters[i];
                expressions[i + 1] = new CodeArgumentReferenceExpression(parameter.Name);
                method.Parameters.Add(new CodeParameterDeclarationExpression(parameter.ParameterType, parameter.Name));
            }

            // The second option uses the same fullName but "Invoke2", so ActionsManager tells the
            // two options apart by method name, not by name string.
            CodeExpression invokeExpression = new CodeMethodInvokeExpression(
				new CodeTypeReferenceExpression("VideoOS.RemoteClient.Application.Actions.ActionsManager"),
                invokeMethodName, expressions);

            CodeStatement returnStatement;
            if (methodInfo.ReturnType != typeof(void))
            {
                // The cast restores the static return type of the action method on the value that
                // ActionsManager's invoke method returns.
                CodeCastExpression cce = new CodeCastExpression(methodInfo.ReturnType, invokeExpression);
                returnStatement = new CodeMethodReturnStatement(cce);
            }
            else
            {
                returnStatement = new CodeExpressionStatement(invokeExpression);
            }

            method.Statements.Add(returnStatement);
            return method;
        }

        #endregion

        public CodeStatement GetActionCodeStatement(IAction action, bool createReturnValue)
        {
            List<CodeExpression> expressions = new List<CodeExpression>();
            foreach (ParameterInfo parameter in action.MethodInfo.GetParameters())
            {
                // Only required parameters are passed, so this call matches the shortest generated
                // overload. Required parameters placed after optional ones are still passed, which
                // shifts positions.
                if (parameter.IsOptional == false) // if optional, leave out so the default value is used
                {
                    expressions.Add(new CodeArgumentReferenceExpression(parameter.Name));
                }
            }

            // as parameters are not incorporated into the function name in the startup script engine,
            // there will be one reference to the action even if there are overload methods.
            // (so no need to find the right method here)
            string safeName = ReservedJavascriptKeywords.ToSafeName(action.FullName, '.');
            CodeExpression invokeExpression = new CodeMethodInvokeExpression(
                new CodeTypeReferenceExpression("SCS"),
                safeName, expressions.ToArray());

            CodeStatement returnStatement;
            if (createReturnValue && action.MethodInfo.ReturnType != typeof(void))
            {
                returnStatement = new CodeAssignStatement(new CodeVariableReferenceExpression("returnValue"), invokeExpression);
            }
            else
            {
                returnStatement = new CodeExpressionStatement(invokeExpression);
            }

            return returnStatement;
        }

        /// <summary>
        /// Code statement for invoking the second option of a DoubleActionBase action
        /// by its FullName2.
        /// </summary>
        public CodeStatement GetActionCodeStatement2(DoubleActionBase action, bool createReturnValue)
        {
            List<CodeExpression> expressions = new List<CodeExpression>();
            foreach (ParameterInfo parameter in action.MethodInfo2.GetParameters())
            {
                if (parameter.IsOptional == false) // if optional, leave out so the default value is used
                {
                    expressions.Add(new CodeArgumentReferenceExpression(parameter.Name));
                }
            }

            // Targets the name registered under FullName2, unlike GetActionCodeStatement, which
            // uses FullName.
            string safeName = ReservedJavascriptKeywords.ToSafeName(action.FullName2, '.');
            CodeExpression invokeExpression = new CodeMethodInvokeExpression(
                new CodeTypeReferenceExpression("SCS"),
                safeName, expressions.ToArray());

            CodeStatement returnStatement;
            if (createReturnValue && action.MethodInfo2.ReturnType != typeof(void))
            {
                returnStatement = new CodeAssignStatement(new CodeVariableReferenceExpression("returnValue"), invokeExpression);
            }
            else
            {
                returnStatement = new CodeExpressionStatement(invokeExpression);
            }

            return returnStatement;
        }
    }
}
