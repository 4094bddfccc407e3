/*
 * Compiles user script text into an in-memory assembly with a CodeDOM provider and runs it by
 * reflection. GenerateCode wraps the script in a class with two generated methods. The public
 * static entry limits code-access permissions to a named set and then calls an instance method
 * holding the script body and a fallback return. Compile references every .dll assembly loaded in
 * the AppDomain, compiles, and drops hidden or ignored warnings. Execute then finds the wrapper
 * type, invokes the entry, and stores the return value or the exception. Setting Script,
 * ScriptLanguage or ScriptExtension calls Reset, so Compile must run again before Execute. Action
 * code comes from a lazily built static program class that ReloadActions discards.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.IO;
using System.Security.Policy;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using Microsoft.JScript;
using System.Reflection;
using System.Xml;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.Common.Login;
using VideoOS.UI.Common.ext;
using VideoOS.RemoteClient.Application.Common.Plugin;
using AuthenticationType = VideoOS.Common.AuthenticationType;

namespace VideoOS.RemoteClient.Application.Scripting
{
    /// <summary>
    /// This is as a Script Engine.
    /// </summary>
    public class ScriptEngine
    {
        /// <summary>
        /// Null until a successful Compile, and set back to null by Reset and by a failed compile.
        /// Execute and IsCompiled depend only on this field.
        /// </summary>
        Assembly _assembly;

        /// <summary>
        /// The script engine program class. Is only created one time.
        /// </summary>
        static ScriptEngineProgramClass _programClass;

        ScriptLaungauges _scriptLanguage;
        /// <summary>
        /// Replaced on each Compile with the provider's own collection, minus filtered warnings.
        /// Reset swaps in an empty one, so Errors never returns null.
        /// </summary>
        CompilerErrorCollection _errors = new CompilerErrorCollection();
        string _script;
        Exception _lastException;
        /// <summary>
        /// Matches the default language value, so an engine built with the parameterless
        /// constructor compiles C# without ScriptLanguage being set.
        /// </summary>
        CodeDomProvider _provider = new CSharpCodeProvider();
        StringCollection _namespaceImports = new StringCollection();
        string _scriptExtension;
        /// <summary>
        /// Holds whatever the generated entry method returned. It is not cleared by Reset or by a
        /// failed Execute, so it keeps the last successful result.
        /// </summary>
        object _returnValue;
        /// <summary>
        /// Its enum name is written into the generated code as the name of the permission set to
        /// look up. An unset engine uses the member with value 0.
        /// </summary>
        SecurityPremissions _securityPremission;
        /// <summary>
        /// Created eagerly. The Login getter recreates it if a setter or deserialization left it
        /// null.
        /// </summary>
        ScriptLoginData _scriptLogin = new ScriptLoginData();

        // The line that the "hidden" code is placed on. That means that code can be placed in the Script at this
        // line number, but on a line number before this one.
        const int _hiddenLine = 99999999;

        // Name of the class containing the Execute method.
        const string _wrapperClassName = "Wrapper_12123232_";
        // Name of the method that is called to start execution. It contains a few code lines for security, and
        // then calls the execute method.
        const string _staticExecuteMethodName = "ExecuteStatic_12123232_";
        // Name of the method that calls the script (top level script, and the custom code in the script).
        const string _executeMethodName = "Execute_12123232_";

        /// <summary>
        /// Creates a new ScriptEngine
        /// </summary>
        public ScriptEngine()
        {
            // Leaves language and provider at their C# defaults. Compile returns false until
            // Script is assigned.
            _script = null;
        }

        /// <summary>
        /// Creates a new Script engine.
        /// </summary>
        /// <param name="script">Script</param>
        /// <param name="scriptExtension">A script extension. Can be null. A script extension is code 
        /// that is included in the outer class. This means that it can include class, struct or enum
        /// declarations. This extension is only included for C# and JScript.</param>
        /// <param name="scriptLanguage">Script Language to use.</param>
        public ScriptEngine(string script, string scriptExtension, ScriptLaungauges scriptLanguage)
        {
            // Assigned through the property so the setter creates the matching CodeDomProvider.
            // Setting only the field would leave the C# provider in place.
            ScriptLanguage = scriptLanguage;
            _script = script;
            _scriptExtension = scriptExtension;
        }

        /// <summary>
        /// Creates a new Script engine. The script language used is C#.
        /// </summary>
        /// <param name="script">Script</param>
        /// <param name="scriptExtension">A script extension. Can be null. A script extension is code 
        /// that is included in the outer class. This means that it can include class, struct or enum
        /// declarations. This extension is only included for C# and JScript.</param>
        public ScriptEngine(string script, string scriptExtension) :
                            this(script, scriptExtension, ScriptLaungauges.CSharp)
        {
        }

        /// <summary>
        /// Creates a new Script engine.
        /// </summary>
        /// <param name="script">Script</param>
        /// <param name="scriptLanguage">Script Language to use.</param>
        public ScriptEngine(string script, ScriptLaungauges scriptLanguage) :
                            this(script, null, scriptLanguage)
        {
        }

        /// <summary>
        /// Creates a new Script engine. The script language used is C#. 
        /// </summary>
        /// <param name="script">Script</param>
        public ScriptEngine(string script) : this(script, null, ScriptLaungauges.CSharp)
        {
        }

        /// <summary>
        /// Creates the script engine, compiles and executes the script.
        /// Throws an exception if the script could not be compiled or if an error occurred during 
        /// execution.
        /// </summary>
        /// <param name="script">The script to execute.</param>
        /// <param name="scriptLaungauges">The Laungauge of the script.</param>
        /// <returns>The value return from the script code. If no return value has been placed in the script
        /// then null will be returned.</returns>
        /// <exception cref="ArgumentException">Creates an exception if an error occurred compiling or executing the script.</exception>
        public static object Execute(string script, ScriptLaungauges scriptLaungauges)
        {
            // Each call builds a throwaway engine. Only the shared program class persists between
            // calls.
            ScriptEngine engine = new ScriptEngine(script, scriptLaungauges);
            if (!engine.Compile())
                throw new System.ArgumentException("Error compiling script: " + engine.Errors[0].ToString());
            if (!engine.Execute())
                throw new System.ArgumentException("Error exectue script: " + engine.LastException.ToString());
            return engine.ReturnValue;
        }

        /// <summary>
        /// Creates the script engine, compiles and executes the C# script.
        /// Throws an exception if the script could not be compiled or if an error occurred during 
        /// execution.
        /// </summary>
        /// <param name="script">The script to execute.</param>
        /// <returns>The value return from the script code. If no return value has been placed in the script
        /// then null will be returned.</returns>
        /// <exception cref="ArgumentException">Creates an exception if an error occurred compiling or executing the script.</exception>
        public static object ExecuteCSharpScript(string script)
        {
            return Execute(script, ScriptLaungauges.CSharp);
        }

        /// <summary>
        /// Creates the script engine, compiles and executes the JScript.
        /// Throws an exception if the script could not be compiled or if an error occurred during 
        /// execution.
        /// </summary>
        /// <param name="script">The script to execute.</param>
        /// <returns>The value return from the script code. If no return value has been placed in the script
        /// then null will be returned.</returns>
        /// <exception cref="ArgumentException">Creates an exception if an error occurred compiling or executing the script.</exception>
        public static object ExecuteJScript(string script)
        {
            return Execute(script, ScriptLaungauges.JScript);
        }

        /// <summary>
        /// Creates the script engine, compiles and executes the VB script.
        /// Throws an exception if the script could not be compiled or if an error occurred during 
        /// execution.
        /// </summary>
        /// <param name="script">The script to execute.</param>
        /// <returns>The value return from the script code. If no return value has been placed in the script
        /// then null will be returned.</returns>
        /// <exception cref="ArgumentException">Creates an exception if an error occurred compiling or executing the script.</exception>
        public static object ExecuteVBScript(string script)
        {
            return Execute(script, ScriptLaungauges.VB);
        }

        /// <summary>
        /// Compiles the script to an internal assembly.
        /// </summary>
        /// <returns>True if the code had no errors. False if failed.</returns>
        public bool Compile()
        {
            // With no script there is nothing to compile; Errors and the assembly are left as they
            // were.
            if (_script == null) return false;

            // GenerateCode reads ProgramClass, so the shared program class is rebuilt here on
            // first compile after ReloadActions.
            var ccu = GenerateCode();

            // Add references for compilation..
            var cp = new CompilerParameters();
            cp.GenerateExecutable = false;
            cp.GenerateInMemory = true;
            // Get all assemblies
            var all = AppDomain.CurrentDomain.GetAssemblies().DistinctBy(x => x.ToString()).ToList();
            foreach (Assembly a in all)
            {
                // Any assembly whose Location or path lookup throws is skipped by the empty catch
                // instead of stopping the compile.
                try
                {
                    // Only include files ending with .dll, to avoid problems with assemblies loaded from 
                    // memory.
                    if (string.Compare(Path.GetExtension(a.Location), ".dll", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        string file = Path.GetFullPath(a.Location);
                        // Add references
                        cp.ReferencedAssemblies.Add(file);
                    }
                }
                catch { }
            }

            // Compile them
            var res = _provider.CompileAssemblyFromDom(cp, ccu);

            // Get the errors and remove all hidden and ignored warnings.
            _errors = res.Errors;
            // Copied to a list first because removing items from _errors while enumerating it
            // directly would invalidate the enumerator.
            var errors = _errors.OfType<CompilerError>().ToList();
            foreach (CompilerError err in errors)
            {
                if (err.IsWarning)
                {
                    // Only warnings are filtered, so real errors always remain. Warnings on
                    // _hiddenLine come from the generated wrapper rather than the user's lines.
                    // The ignored CS0618 warning comes from the CreateAppDomainLevel call that
                    // GenerateCode writes into the entry method.
                    if (err.Line == _hiddenLine || _ignoredWarnings.Any(w => w.IsMatch(err))) //filter out unwanted warnings
                        _errors.Remove(err);
                }
            }

            // res.Errors is the same collection as _errors, so this reads the filtered list. Only
            // errors fail the compile, never warnings.
            if (res.Errors.HasErrors)
            {
                _assembly = null;
                return false;
            }
            // A successful compile can still leave warnings from the user's script in Errors.
            _assembly = res.CompiledAssembly;
            return true;
        }

        /// <summary>
        /// Each entry must match both the error number and a piece of the text, so other CS0618
        /// warnings from user code still appear.
        /// </summary>
        readonly IReadOnlyCollection<IgnoredWarning> _ignoredWarnings = new List<IgnoredWarning> {
            new IgnoredWarning("CS0618", "System.Security.Policy.PolicyLevel.CreateAppDomainLevel()")
        };

        internal struct IgnoredWarning
        {
            public string ErrorNumber { get; }
            public string ContainedErrorText { get; }

            public IgnoredWarning(string errorNumber, string containedErrorText)
            {
                ErrorNumber = errorNumber;
                ContainedErrorText = containedErrorText;
            }

            public bool IsMatch(CompilerError error)
            {
                // Example: a "CS0618" warning whose text mentions
                // PolicyLevel.CreateAppDomainLevel() matches, while a "CS0618" warning about
                // another member does not. Both comparisons are case-sensitive.
                return error.ErrorNumber == ErrorNumber && error.ErrorText.Contains(ContainedErrorText);
            }
        }


        /// <summary>
        /// Executes the code in the compiled assembly.
        /// </summary>
        /// <returns>True if a script has been compiled and was executed without exceptions. False if no
        /// script was compiled or an exception was thrown during execution.</returns>
        public bool Execute()
        {
            // Was the sript compiled.
            if (_assembly != null)
            {
                try
                {
                    // Get the Wrapper class, and create an instance. Subsequently call the method containing the
                    // execute code.
                    Type programType = _assembly.GetType(_wrapperClassName);
                    // If the type or method is missing, the resulting null dereference is caught
                    // by the general handler below and reported through LastException.
                    MethodInfo method = programType.GetMethod(_staticExecuteMethodName);
                    // The entry is static, so it is invoked with no target and no arguments. It
                    // creates its own wrapper instance for the script body.
                    _returnValue = method.Invoke(null, null);
                }
                catch (System.Reflection.TargetInvocationException tie)
                {
                    // Reflection wraps exceptions thrown by the script in
                    // TargetInvocationException. Storing the inner exception exposes the script's
                    // own error.
                    _lastException = tie.InnerException;
                    return false;
                }
                catch (Exception e)
                {
                    _lastException = e;
                    return false;
                }
            }
            else
            {
                // Also reached after a failed compile, since Compile sets the assembly to null
                // when there are errors.
                _lastException = new Exception("The script is not compiled.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// True if the Script has been compiled.
        /// </summary>
        [XmlIgnore]
        public bool IsCompiled => _assembly != null;

        /// <summary>
        /// Gets or sets the level of permission given to the script.
        /// </summary>
        [XmlIgnore]
        public SecurityPremissions SecurityPremission { get => _securityPremission; set => _securityPremission = value; }

        /// <summary>
        /// The return value from the execution of the script.
        /// </summary>
        [XmlIgnore]
        public object ReturnValue => _returnValue;

        /// <summary>
        /// The compiler errors gathered when the "Compile" was called. 
        /// A compile can be successfull and contain some errors.
        /// /// </summary>
        [XmlIgnore]
        public CompilerErrorCollection Errors => _errors;

        /// <summary>
        /// Gets the compiled assembly.
        /// </summary>
        [XmlIgnore]
        public Assembly Assembly => _assembly;

        /// <summary>
        /// Gets or sets the script to execute.
        /// </summary>
        public string Script
        {
            get => _script;
            set
            {
                // A new script drops the compiled assembly and old errors, so IsCompiled is false
                // until Compile runs again.
                Reset();
                _script = value;
            }
        }

        /// <summary>
        /// Gets or sets the script laungauge to use.
        /// </summary>
        [DefaultValue(ScriptLaungauges.CSharp)]
        public ScriptLaungauges ScriptLanguage
        {
            get => _scriptLanguage;
            set
            {
                // A value outside the three known members leaves the previous provider in place
                // but still records the new language.
                switch (value)
                {
                    case ScriptLaungauges.CSharp:
                        _provider = new CSharpCodeProvider();
                        break;
                    case ScriptLaungauges.VB:
                        _provider = new VBCodeProvider();
                        break;
                    case ScriptLaungauges.JScript:
                        _provider = new JScriptCodeProvider();
                        break;
                }

                // Reset discards an assembly built with the old provider so it cannot be executed
                // under the new language setting.
                Reset();
                _scriptLanguage = value;
            }
        }

        /// <summary>
        /// Gets or sets the script extension. This is code that is inserted in the initial code for the script. 
        /// You may include classes, interfaces or structs in this script. It will only be used if the script is in CSharp
        /// or in JScript. If you reference a class in the script, then the namespace may be included in the Namespace list.
        /// </summary>
        public string ScriptExtension
        {
            get => _scriptExtension;
            set
            {
                _scriptExtension = value;
                Reset();
            }
        }

        /// <summary>
        /// Gets a list of namespaces that will be included in the script. You may add namespaces using 
        /// NamespaceImports.Add("System");
        /// </summary>
        [XmlElement(typeof(string), ElementName = "Namespace")]
        public StringCollection NamespaceImports => _namespaceImports;

        /// <summary>
        /// Gets the last exception that was registered during execution. This can also be a compiler error.
        /// </summary>
        [XmlIgnore]
        public Exception LastException => _lastException;

        /// <summary>
        /// Gets or sets Login information for the current media component. If no media component is active
        /// then this is ignored.
        /// </summary>
        [XmlElement(Type = typeof(ScriptLoginData), ElementName = "Login")]
        public ScriptLoginData Login
        {
            // Lazy creation means serialization and callers never see null, even after Login was
            // set to null.
            get => _scriptLogin ?? (_scriptLogin = new ScriptLoginData());
            set => _scriptLogin = value;
        }

        /// <summary>
        /// Saves the current script to an xml file.
        /// </summary>
        /// <param name="filename">The xml file to save.</param>
        /// <returns>True if saving succeeded. False if saving failed.</returns>
        public bool Save(string filename)
        {
            try
            {
                // Serializes only public read-write members not marked XmlIgnore: Script,
                // ScriptLanguage, ScriptExtension, the Namespace elements and Login.
                // SecurityPremission is XmlIgnore, so the permission level is not saved.
                XmlSerializer serializer = new XmlSerializer(typeof(ScriptEngine));
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    NewLineChars = "\r\n",
                    IndentChars = "  ",
                    Indent = true
                };
                StreamWriter fs = new StreamWriter(filename);
                XmlWriter writer = XmlWriter.Create(fs, settings);
                // Any failure, such as an unwritable path or a serialization error, is caught
                // below and reported as false.
                serializer.Serialize(writer, this);
                writer.Close();
                fs.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads a saved XML file that contains a script with settings.
        /// </summary>
        /// <param name="filename">The XML file to load.</param>
        /// <returns>True if the file was loaded. False if no file was loaded.</returns>
        public bool Load(string filename)
        {
            // Reset runs before reading, so even a failed load leaves the engine uncompiled with
            // empty Errors.
            Reset();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ScriptEngine));
                ScriptEngine t;
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    t = (ScriptEngine)serializer.Deserialize(fs);
                }
                // Values are copied through the property setters so the provider follows the
                // loaded language. Each setter calls Reset again, which is harmless here.
                ScriptLanguage = t.ScriptLanguage;
                Script = t.Script;
                ScriptExtension = t.ScriptExtension;
                // Assigned to the field directly; the Login getter recreates the object if the
                // file held no login.
                _scriptLogin = t.Login;
                // Imports are merged rather than replaced: existing entries stay, and duplicates
                // are skipped so GenerateCode's dictionary never meets the same key twice.
                foreach (string s in t.NamespaceImports)
                {
                    if (!NamespaceImports.Contains(s))
                        NamespaceImports.Add(s);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the singleton instance of the script engine program class. 
        /// This makes sure that all methods will be reloaded.
        /// </summary>
        public static void ReloadActions()
        {
            // The next access to ProgramClass builds a fresh instance, so later compiles and
            // CreateMethodFromAction calls see the current actions. Assemblies that are already
            // compiled keep what they were built with.
            _programClass = null; // Just null it out, and it will be regenerated on startup.
        }

        /// <summary>
        /// Built on first access with a null-coalescing assignment. Every engine instance shares
        /// this one object.
        /// </summary>
        static ScriptEngineProgramClass ProgramClass => _programClass = _programClass ?? new ScriptEngineProgramClass();

        /// <summary>
        /// Resets the ScriptEngine to an unknown state.
        /// </summary>
        void Reset()
        {
            // Clears only compile and execution results. Script, language, extension, imports,
            // login and ReturnValue are kept.
            _assembly = null;
            _errors = new CompilerErrorCollection();
            _lastException = null;
        }

        /// <summary>
        /// Create a script method containing the code in the specified action. Also add support if the action
        /// is a ActionCollection. If an ActionCollection, then all actions rendering a code string is included
        /// in the method. If none of the actions render a string, then the method still returns a string.
        /// </summary>
        /// <param name="action">Action to execute</param>
        /// <param name="createReturnValue">If true, then the script method generated returns the result of 
        /// executing the method. If false, then the script method has return type void.</param>
        /// <returns>A script method.</returns>
        public string CreateMethodFromAction(IAction action, bool createReturnValue)
        {
            var w = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            var ttw = new IndentedTextWriter(w, "    ");
            // Renders the single statement built by ProgramClass in the syntax of the current
            // provider, so the output language follows ScriptLanguage.
            _provider.GenerateCodeFromStatement(ProgramClass.GetActionCodeStatement(action, createReturnValue), ttw, new CodeGeneratorOptions());
            // Closing the IndentedTextWriter flushes its buffered text into w before the string is
            // read.
            ttw.Close();

            return w.ToString();
        }

        /// <summary>
        /// Create a script method containing the code in the specified action.
        /// This method is for DoubleActions.
        /// </summary>
        /// <param name="action">DoubleAction type action to execute</param>
        /// <param name="createReturnValue">If true, then the script method generated returns the result of 
        /// executing the method. If false, then the script method has return type void.</param>
        /// <returns>A script method.</returns>
        public string CreateMethodFromAction2(IAction action, bool createReturnValue)
        {
            // The type is checked before any code is generated, so a wrong action gives an
            // ArgumentException rather than a partial result.
            if (!(action is DoubleActionBase))
                throw new ArgumentException("The action parameter has to be a DoubleAction");
            var w = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            var ttw = new IndentedTextWriter(w, "    ");
            _provider.GenerateCodeFromStatement(ProgramClass.GetActionCodeStatement2(action as DoubleActionBase, createReturnValue), ttw, new CodeGeneratorOptions());
            ttw.Close();

            return w.ToString();
        }

        /// <summary>
        /// Generate the code to be executed, based on the security premission of the script.
        /// Creates one method Execute_12123232_ containing all the script and script extension.
        /// Creates one method ExecuteStatic_12123232_  that is used to call the other method. It includes
        /// the necessary permissions for execution of the code in Execute..
        /// Methods starting with SCS are the basic framework methods.
        /// </summary>
        /// <returns>CodeCompileUnit to be executed</returns>
        CodeCompileUnit GenerateCode()
        {
            CodeCompileUnit compileUnit = new CodeCompileUnit();
            CodeNamespace nameSpace = new CodeNamespace();
            compileUnit.Namespaces.Add(nameSpace);
            // Records the imports already added so the three defaults below are not added twice. A
            // duplicate in NamespaceImports would make Add throw here, and the exception would
            // come out of Compile.
            Dictionary<string, string> importsAdded = new Dictionary<string, string>();
            foreach (string ns in NamespaceImports)
            {
                nameSpace.Imports.Add(new CodeNamespaceImport(ns));
                importsAdded.Add(ns, null);
            }

            // These three namespaces are always imported, so scripts can use their types without
            // qualifying them.
            if (!importsAdded.ContainsKey("System"))
                nameSpace.Imports.Add(new CodeNamespaceImport("System"));
            if (!importsAdded.ContainsKey("System.Windows.Forms"))
                nameSpace.Imports.Add(new CodeNamespaceImport("System.Windows.Forms"));
            if (!importsAdded.ContainsKey("System.Security.Permissions"))
                nameSpace.Imports.Add(new CodeNamespaceImport("System.Security.Permissions"));

            CodeTypeDeclaration function = new CodeTypeDeclaration(_wrapperClassName);
            nameSpace.Types.Add(function);
            // Placing the wrapper on _hiddenLine gives diagnostics from generated code that line
            // number. Compile relies on this to drop those warnings.
            function.LinePragma = new CodeLinePragma("hidden", _hiddenLine);


            // Create call method

            CodeMemberMethod methodCall = new CodeMemberMethod();
            function.Members.Add(methodCall);


            methodCall.Name = _staticExecuteMethodName;
            methodCall.ReturnType = new CodeTypeReference(typeof(object));
            methodCall.Attributes = MemberAttributes.Public | MemberAttributes.Static;

            // The generated code looks up a named permission set by the enum's name. Example:
            // SecurityPremissions.Internet becomes the literal "Internet".
            CodeStatement cs = new CodeVariableDeclarationStatement("System.Security.NamedPermissionSet", "_namedPermissionSet_12123232_",
                                                                    new CodeMethodInvokeExpression(new CodeMethodInvokeExpression(new CodeSnippetExpression("System.Security.Policy.PolicyLevel"), "CreateAppDomainLevel"), "GetNamedPermissionSet",
                                                                                                   new CodeSnippetExpression("\"" + SecurityPremission.ToString() + "\"")));
            methodCall.Statements.Add(cs);
            // PermitOnly limits the stack for the rest of the entry method, so the Execute call
            // below runs with only that set's permissions.
            cs = new CodeExpressionStatement(new CodeMethodInvokeExpression(new CodeVariableReferenceExpression("_namedPermissionSet_12123232_"), "PermitOnly"));
            methodCall.Statements.Add(cs);

            // Each run creates a new wrapper instance, so instance fields declared in the script
            // extension start fresh every time.
            CodeMethodReturnStatement mrs = new CodeMethodReturnStatement(new CodeMethodInvokeExpression(new CodeObjectCreateExpression(_wrapperClassName), _executeMethodName));
            methodCall.Statements.Add(mrs);

            // Create execute method
            CodeMemberMethod methodExec = new CodeMemberMethod();
            function.Members.Add(methodExec);

            methodExec.Name = _executeMethodName;
            methodExec.ReturnType = new CodeTypeReference(typeof(object));
            methodExec.Attributes = MemberAttributes.Public;

            // Append the script to the method
            CodeSnippetStatement cssScript = new CodeSnippetStatement(_script);
            // The script is inserted verbatim as statements, so it must be valid code in the
            // selected language. A return inside it ends the method before the fallback return.
            methodExec.Statements.Add(cssScript);
            cssScript.LinePragma = new CodeLinePragma("Script", 1);

            //Create and add return
            mrs = new CodeMethodReturnStatement(new CodeSnippetExpression("\"\""));
            // Fallback return so that a script with no return statement still compiles as a method
            // returning object.
            methodExec.Statements.Add(mrs);

            // Add the script extension
            if (_scriptExtension != null)
            {
                // The extension text becomes members of the wrapper class, so it can declare
                // fields, methods or nested types that the script body can use.
                CodeSnippetTypeMember cstm = new CodeSnippetTypeMember(_scriptExtension);
                cstm.LinePragma = new CodeLinePragma("Script Extension", 1);
                function.Members.Add(cstm);
            }

            // Add the member methods that comes from the action methods.
            CodeTypeDeclaration cls = new CodeTypeDeclaration("SCS");
            // Action methods live in a nested class named SCS inside the wrapper, so scripts call
            // them through that class name.
            function.Members.Add(cls);
            // The member objects come from the shared ProgramClass, so the same definitions go
            // into every compile unit until ReloadActions clears it.
            cls.Members.AddRange(ProgramClass.CodeTypeMembers);

            return compileUnit;
        }

        /// <summary>
        /// Security Premissions. These are the .Net security premissions that restricts the execution
        /// of code.
        /// </summary>
        public enum SecurityPremissions
        {
            /// <summary>
            /// No restrictions. Can make calls to anything, including do calls that requires highest
            /// premissions access.
            /// </summary>
            FullTrust = 0,
            /// <summary>
            /// GenerateCode emits member names verbatim as permission-set names, so renaming a
            /// member changes which set is looked up.
            /// </summary>
            LocalIntranet = 1,
            /// <summary>
            /// Least possible premissions. No access to most functions or resources allowed.
            /// </summary>
            Internet = 2,
            SkipVerification = 3,
            Execution = 4,
            Nothing = 5
        }

        /// <summary>
        /// Script Laungauges. Can be extended with classes implementing the CodeDomProvider.
        /// </summary>
        public enum ScriptLaungauges
        {
            /// <summary>
            /// C#
            /// </summary>
            CSharp = 0,
            /// <summary>
            /// Visual Basic.Net
            /// </summary>
            VB = 1,
            /// <summary>
            /// JScript
            /// </summary>
            JScript = 2
        }

        /// <summary>
        /// Login information in the ScriptEngine.
        /// </summary>
        public class ScriptLoginData
        {
            string _serverAddress;
            string _userName;
            string _password;
            /// <summary>
            /// Windows is the default both here and through DefaultValue, so XML serialization
            /// leaves the element out when the value is unchanged.
            /// </summary>
            AuthenticationType _authenticationType = AuthenticationType.Windows;

            /// <summary>
            /// Gets or sets the Server address
            /// </summary>
            public string ServerAddress { get => _serverAddress; set => _serverAddress = value; }

            /// <summary>
            /// Gets or sets the User Name
            /// </summary>
            public string UserName { get => _userName; set => _userName = value; }

            /// <summary>
            /// Gets or sets the Password
            /// </summary>
            public string Password { get => _password; set => _password = value; }

            /// <summary>
            /// Gets or sets the authentication type.
            /// </summary>
            [DefaultValue(AuthenticationType.Windows)]
            public AuthenticationType AuthenticationType { get => _authenticationType; set => _authenticationType = value; }
        }
    }
}
