using System;
using System.CodeDom.Compiler;
using System.Reflection;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Singleton. Generates CIL (bytecode) from JavaScript using JScriptProvider.
    /// </summary>
    public class JScriptEvaluator
    {
        private object evaluator;
        private static Type evaluatorType;

        private const string jscriptSource = @"package Evaluator
            {
               class Evaluator
               {
                  public function Eval(expr : String) : Object
                  { 
                     return eval(expr); 
                  }
               }
            }";

        private static object instanceSync;
        private static JScriptEvaluator instance;

        /// <summary>
        /// Executes when the class is accessed the first time.
        /// </summary>
        static JScriptEvaluator()
        {
            // The lock object has to exist before Instance can be used, so it is created here and
            // not lazily.
            instanceSync = new object();

            // jscript.net CodeDom provider
            using (var provider = CodeDomProvider.CreateProvider("JScript"))
            {
                // tell JScript to compile the assembly in memory
                var parameters = new CompilerParameters {GenerateInMemory = true};

                // The JScript source is compiled once per AppDomain; a compile failure surfaces as
                // a TypeInitializationException on every later use of the class.
                evaluatorType = provider.CompileAssemblyFromSource(parameters, jscriptSource)
                    .CompiledAssembly.GetType("Evaluator.Evaluator");
            }
        }

        /// <summary>
        /// Creates an instance of the compiled evaluator, which executes the jscript ('eval(expr)')
        /// </summary>
        private JScriptEvaluator()
        {
            evaluator = Activator.CreateInstance(evaluatorType);
        }

        /// <summary>
        /// Double-checked locking singleton with lazy loading for JScriptEvaluator.Instance.
        /// </summary>
        public static JScriptEvaluator Instance
        {
            get
            {
                if (instance is not null)
                    return instance;

                // The second check inside the lock stops two threads that both saw null from each
                // creating an instance.
                lock (instanceSync)
                {
                    if (instance is not null)
                        return instance;

                    instance = new JScriptEvaluator();
                    return instance;
                }
            }
        }

        /// <summary>
        /// Unlike Instance, this returns a new evaluator on every call, each sharing the one
        /// compiled type.
        /// </summary>
        public static JScriptEvaluator CreateEvaluator()
        {
            return new JScriptEvaluator();
        }

        public object Evaluate(string statement)
        {
            // The statement is run through JScript eval, so it can execute any code the JScript
            // engine allows, not only arithmetic.
            return evaluatorType.InvokeMember("Eval",
                BindingFlags.InvokeMethod, null, evaluator, new object[] {statement});
        }
    }
}
