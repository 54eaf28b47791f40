using Microsoft.CSharp;
using System;
using System.CodeDom.Compiler;
using System.Reflection;

namespace BravoRa.Engine.Compiler
{
    /// <summary>
    /// Compiles C# source at runtime into an in-memory assembly and runs one parameterless public
    /// method from it.
    /// </summary>
    public class CSharpCompiler
    {
        /// <summary>
        /// Execute
        /// Compiles the given source and executes it.
        /// Returns the plugin's object
        /// </summary>
        /// <param name="source"></param>
        /// <param name="className"></param>
        /// <param name="functionName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static object Execute(string source, string className, string functionName, object[]parameters)
        {
            // A failed compile does not throw; its problems come back in the results, so the count
            // is checked next.
            CompilerResults results = CompileCode(source);

            // Errors also holds warnings, flagged by IsWarning; only real errors reject the assembly.
            if (results.Errors.HasErrors)
            {
                throw new Exception("Not a valid assembly");
            }            

            return Execute(results.CompiledAssembly, className, functionName, parameters);
        }

        /// <summary>
        /// Execute
        /// This overload creates an instance of the first type in the assembly that declares a public method without parameters,
        /// invokes that method and returns the instance, or null when that method throws.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static object Execute(Assembly a, object[] parameters, 
            ref object callingObject)
        {
            // Stays null until one type has been created, and that limits the run to a single
            // method in total.
            object result = null;
            System.Type myType = a.GetType();

            Type[] types = a.GetTypes();
            foreach (Type type in types)
            {
                myType = type;
                try
                {
                    // Only the type's own public methods: inherited ones such as ToString and
                    // GetHashCode are never run in place of the plugin's method.
                    MethodInfo[] mi = myType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
                    foreach (MethodInfo methodInfo in mi)
                    {
                        ParameterInfo[] methodParams = methodInfo.GetParameters();
                        if (methodInfo.GetParameters().Length == 0)
                        {
                            //If no parameters, invoke
                            if (result == null)
                            {
                                // Needs a public parameterless constructor. Abstract types and
                                // constructor failures throw, are written to the console below,
                                // and the loop moves on to the next type.
                                result = Activator.CreateInstance(myType);
                                methodInfo.Invoke(result, null);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    // The instance exists, so its method threw: the run failed.
                    if (result != null)
                        return null;
                }
            }
            // Null when no type in the assembly could be created.
            return result;
        }

        /// <summary>
        /// Execute
        /// Creates an instance of the class named className and invokes its method functionName, then returns the
        /// object; null, with the error written to the console, when the class or method is missing or the method throws.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="className"></param>
        /// <param name="functionName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static object Execute(Assembly assembly, string className, string functionName, object[] parameters)
        {
            object callingObject = null;
            try
            {
                Type type = assembly.GetType(className);
                callingObject = Activator.CreateInstance(type);
                type.GetMethod(functionName).Invoke(callingObject, parameters);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
            return callingObject;
        }

        /// <summary>
        /// CompileCode
        /// Compiles a given source in a string based on the referenced assemblies in the entry assembly.
        /// </summary>
        /// <param name="source"></param>
        /// <returns>CompilerResults</returns>
        public static CompilerResults CompileCode(string source)
        {
            // GenerateInMemory means no assembly file is written; the result exists only in this
            // process.
            CodeDomProvider p = new CSharpCodeProvider();
            CompilerParameters cp = new CompilerParameters();

            cp.GenerateExecutable = false;
            cp.GenerateInMemory = true;
            cp.IncludeDebugInformation = false;            
            
            //Get all dependencies and add
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // Only DWEngine and DWStream are added, and only when the entry assembly itself
            // references them. Source that uses other libraries fails to compile.
            foreach (AssemblyName assemblyName in 
                Assembly.GetEntryAssembly().GetReferencedAssemblies())
            {
                if (assemblyName.Name == "DWEngine" ||
                    assemblyName.Name == "DWStream")
                {
                    cp.ReferencedAssemblies.Add(assemblyName.Name + ".dll");
                }
            }

            //Set warning level (0-4)
            cp.WarningLevel = 3;

            //Set warnings as errors
            cp.TreatWarningsAsErrors = false;
            
            //Set optimizations
            cp.CompilerOptions = "/optimize";
            
            return p.CompileAssemblyFromSource(cp, source);
        }
    }
}//end namespace BravoRa.Engine.Compiler
