/*
 * Evaluates JScript expressions at run time by compiling a small JScript class once and calling
 * its Eval method through reflection. The static constructor compiles the source in memory and
 * keeps the compiled type. Each JScriptEvaluator owns one instance of that type. Instance hands
 * out a shared evaluator, and CreateEvaluator returns a separate one. Evaluate passes the text to
 * JScript's eval and returns whatever it yields as an object.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;

namespace VideoOS.Common.Utilities.Scripting
{
	/// <summary>
	/// Simple JScriptEvaluator.
	/// </summary>
	public class JScriptEvaluator
	{
        #region Private fields
        private object evaluator;
		private static Type evaluatorType = null;
		/// <summary>
		/// Declares package Evaluator containing class Evaluator, which gives the fully qualified
		/// name looked up after compilation.
		/// </summary>
		private static readonly string jscriptSource =
			"package Evaluator\r\n" +
            "            {\r\n" +
            "               class Evaluator\r\n" +
            "               {\r\n" +
            "                  public function Eval(expr : String) : Object\r\n" +
            "                  { \r\n" +
            "                     return eval(expr); \r\n" +
            "                  }\r\n" +
            "               }\r\n" +
			"            }";

        private static object instanceSync = new object();
        private static JScriptEvaluator instance = null;
        #endregion

        #region Constructor
		/// <summary>
		/// constructor.
		/// </summary>
		static JScriptEvaluator()
		{
            CodeDomProvider provider = CodeDomProvider.CreateProvider("JScript");
            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            CompilerResults results =
                provider.CompileAssemblyFromSource(parameters, jscriptSource);
            Assembly assembly = results.CompiledAssembly;
            // The name must match the package and class in jscriptSource; a mismatch leaves
            // evaluatorType null, and CreateInstance then fails.
            evaluatorType = assembly.GetType("Evaluator.Evaluator");
		}

		private JScriptEvaluator()
		{
            evaluator = Activator.CreateInstance(evaluatorType);
		}
        #endregion

        public static JScriptEvaluator Instance
        {
            get
            {
                // The unlocked check serves the common case after creation, and the second check
                // inside the lock stops two threads from each creating an instance.
                if (instance != null)
                    return instance;
                lock (instanceSync)
                {
                    if (instance != null)
                        return instance;
                    instance = new JScriptEvaluator();
                    return instance;
                }
            }
        }

        public static JScriptEvaluator CreateEvaluator()
        {
            // Each call creates its own compiled-class instance, separate from the shared one
            // behind Instance.
            return new JScriptEvaluator();
        }

        public object Evaluate(string statement)
		{
            // InvokeMember calls Eval by name; an error raised inside the script reaches the
            // caller wrapped in a TargetInvocationException.
            return evaluatorType.InvokeMember(
                "Eval",
                BindingFlags.InvokeMethod,
                null, 
                evaluator,
                new object[] { statement });
		}
	}
}
