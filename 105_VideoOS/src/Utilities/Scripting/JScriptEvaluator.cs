using System;
using System.CodeDom.Compiler;
using System.Reflection;

namespace VideoOS.Utilities.Scripting
{
	/// <summary>
	/// A utility class that encapsulates an evaluator,
	/// which is an instance of a JScript compiled type that has a method named Eval.
	/// This method accepts a string argument that represents a JScript expression.
	/// The method invokes the JScript eval function giving it the expression
	/// to evaluate, Evaluator method of the instance returns the value of
	/// the evaluated expression.
	/// The argument of the Eval method and the return value of the method are of course
	/// specific to a particular implementation of the evaluator.
	/// </summary>
	public class JScriptEvaluator
	{
		// The instance of the Evaluator
	    private object evaluator;

	    /// The metadata of Evaluator type.
        private static Type evaluatorType;

        /// The source code of JScript Evaluator.
        private static readonly string jscriptSource;

        /// <summary>
        /// Guards only the creation of the shared instance; Evaluate itself takes no lock, so
        /// concurrent calls on one instance are not serialized here.
        /// </summary>
        private static object instanceSync = new object();

        // The unique instance of the evaluator
        private static JScriptEvaluator instance;

        /// <summary>
        /// Runs once per AppDomain, so the JScript source is compiled a single time and every
        /// evaluator instance shares the resulting type.
        /// </summary>
        static JScriptEvaluator()
        {
            jscriptSource =
            @"package Evaluator
            {
               class Evaluator
               {
                  public function Eval(expr : String) : Object
                  { 
                     return eval(expr); 
                  }
               }
            }";
            // Notice that the jscript code is a very thin wrapper over eval.
            // The power of eval (that includes expression and script evaluation) is there.
            // You can really incorporate an expression evaluator or even a
            // full-fledged script interpreter to your program.

            // Create the provider and the parameters
            CodeDomProvider codeProvider = CodeDomProvider.CreateProvider("JScript");
            // The assembly is generated in memory, so no file is written; the compiled type lives
            // until the AppDomain unloads.
            var compilerParams = new CompilerParameters {GenerateInMemory = true};

            // Invoke compilation of the source file.
            CompilerResults results = codeProvider.CompileAssemblyFromSource(compilerParams,
                jscriptSource);

            // Get the type of Evaluator
            evaluatorType = results.CompiledAssembly.GetType("Evaluator.Evaluator");

        }
		/// <summary>
		/// Private constructor as it is a singleton class. Clients can access the
		/// unique instance using the Instance static property.
		/// </summary>
		private JScriptEvaluator()
		{
            // Create an instance
            evaluator = Activator.CreateInstance(evaluatorType);
        }

		/// <summary>
		/// A singleton property (see singleton design pattern).
        /// You should not add Thread.MemoryBarrier..?!
        /// You will get the 'exhausted readers' problem..!
		/// </summary>
		/// <returns>The unique instance of the evaluator</returns>
		public static JScriptEvaluator Instance
		{
			// The first check skips the lock once the instance exists; only the first callers
			// contend on instanceSync.
			get 
			{
                // see http://en.wikipedia.org/wiki/Double-checked_locking#Usage_in_Java
                if (instance != null)
                    return instance;

                lock (instanceSync)
				{
                    // Re-checked inside the lock because another thread may have created the
                    // instance while this one waited.
                    if (instance != null)
                        return instance;
                    instance = new JScriptEvaluator();
                    return instance;
				}
			}
        }

        /// <summary>
        /// Create a new evaluator - used when you cannot execute more than one Eval at a
        /// time - because the Evaluator cannot handle multiple invoke's.
        /// </summary>
        /// <returns></returns>
        public static JScriptEvaluator CreateEvaluator()
        {
            // Each call builds a fresh evaluator over the same compiled type, so callers that must
            // not share state with the singleton get their own.
            return new JScriptEvaluator();
        }

		/// <summary>
		/// Evaluates an expression.
		/// The return value of the method is compatible with the return type of
		/// the Eval method of JScript Evaluator class discussed earlier.
		/// </summary>
		/// <param name="statement">String to evaluate as JScript</param>
		/// <returns>An object that represents the expression value</returns>
		public object Evaluate(string statement)
		{
			// Invoke the Eval method of evaluatorType with arguments expr
            return evaluatorType.InvokeMember("Eval", BindingFlags.InvokeMethod, null,
                evaluator, new object[] {statement});
		}

	} // JScriptEvaluator class

} // Scripting namespace
