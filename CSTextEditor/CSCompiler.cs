/*
 * Compiles C# source text with CodeDom into an executable file and runs it as a separate process.
 * Compiler messages go to a caller-supplied delegate, one line each. The loaded assembly is
 * cached: Run compiles only when nothing is cached yet, while Compile always rebuilds. Both text
 * and references must be set, through the two-argument constructor or the public fields, before
 * compiling.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;


namespace CSTextEditor{
    /// <summary>
    /// Receives each line of compiler output
    /// </summary>
    public delegate void CompilerOutputDelegate(string output);

    /// <summary>
    /// Basic info on the Microsoft C# Compiler
    /// </summary>
    public class CSCompiler
    {
        public string text;
        public string[] references;
        public Microsoft.CSharp.CSharpCodeProvider codeProvider = new Microsoft.CSharp.CSharpCodeProvider();

        /// <summary>
        /// Null until a build succeeds; Compile(cod) replaces it and Run reuses it.
        /// </summary>
        private System.Reflection.Assembly cachedScriptAssembly = null;

        public CSCompiler() { }
        public CSCompiler(string code, string[] referenceLibraries)
        {
            text = code;
            references = referenceLibraries;
        }

        /// <summary>
        /// Compiles the script using the default evidence
        /// </summary>
        public void Compile(CompilerOutputDelegate cod)
        {
            try
            {
                // CompiledAssembly loads the built file; a failed build leaves no file, and that
                // is where the FileNotFoundException comes from.
                cachedScriptAssembly = Compile(this, cod).CompiledAssembly;
            }
            catch (System.IO.FileNotFoundException e)
            {
                throw new Exception("Unable to load script assembly (probably a complier error, check debug output)", e);
            }
        }

        /// <summary>
        /// Compiles the script if needed and starts the compiled executable as a process
        /// </summary>
        /// <param name="permissionSet">
        /// A <see cref="PermissionSet"/>
        /// </param>
        public void Run(CompilerOutputDelegate cod, object subject, object[] parameters, PermissionSet permissionSet)
        {
            //try to compile the script
            if (this.cachedScriptAssembly == null)
            {
                // Unlike Compile(cod), a failed build here lets the FileNotFoundException from
                // CompiledAssembly reach the caller.
                this.cachedScriptAssembly = Compile(this, cod).CompiledAssembly;
            }

            if (this.cachedScriptAssembly != null)
            {
                Process process = new Process();
                // The assembly is an executable written to disk, so its Location is a runnable
                // file path; the started process is not awaited.
                process.StartInfo.FileName = this.cachedScriptAssembly.Location;
                process.Start();
            }
        }

        private System.CodeDom.Compiler.CompilerResults Compile(CSCompiler code, CompilerOutputDelegate cod)
        {
            System.CodeDom.Compiler.CompilerParameters parameters = new System.CodeDom.Compiler.CompilerParameters();

            // Run starts the result by its path, which is why the output is an on-disk executable.
            // With warnings treated as errors, any warning also fails the build.
            parameters.GenerateExecutable = true;
            parameters.GenerateInMemory = false;
            parameters.IncludeDebugInformation = false;
            parameters.TreatWarningsAsErrors = true;
            // AddRange throws on null, so references must be set even when it is empty.
            parameters.ReferencedAssemblies.AddRange(code.references);

            System.CodeDom.Compiler.CompilerResults results = this.codeProvider.CompileAssemblyFromSource(parameters, code.text);
            if (results.Errors.HasErrors)
            {
                // The header line comes first, then one line for each entry in Errors.
                cod.Invoke("-- Compilation of script failed");
                foreach (System.CodeDom.Compiler.CompilerError err in results.Errors)
                {
                  cod.Invoke(err.ToString());
                }
            }
            else
                cod.Invoke("-- Compilation of script succesfull");

            // The results are returned whether or not the build succeeded; callers read
            // CompiledAssembly from them.
            return results;
        }

        /// <summary>
        /// Gets the default permission set used to execute scripts
        /// </summary>
        public static PermissionSet GetDefaultScriptPermissionSet()
        {
            // Starts from no permissions and grants only execution and member access through
            // reflection.
            PermissionSet ps = new PermissionSet(PermissionState.None);
            ps.AddPermission(new SecurityPermission(SecurityPermissionFlag.Execution));
            ps.AddPermission(new ReflectionPermission(ReflectionPermissionFlag.MemberAccess));
            return ps;
        }

    }
}
