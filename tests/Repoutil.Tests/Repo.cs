[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Repoutil.Tests
{
    using System;
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using Microsoft.CSharp;
    using WellaNor.Repository;
    using WellaNor.Repository.RepositoryModel;
    using RepositoryServer = WellaNor.Stubs.RepositoryServer.RepositoryServer;
    using WellaNor.Tools.Repoutil;
    using Xunit;

    /// <summary>
    /// Runs repoutil as a user does, against the stand-in repository that the settings point at.
    /// </summary>
    internal static class Repo
    {
        public static readonly string Root = ConfigurationManager.AppSettings["repositoryRootUri"];

        /// <summary>
        /// Started once, on the first use of Repo, and kept for the whole test run.
        /// </summary>
        private static readonly RepositoryServer Server = RepositoryServer.Start(Root);

        /// <summary>
        /// Runs a command through Program.Main and returns its exit code and what it printed.
        /// </summary>
        public static (int Code, string Output) Run(params string[] args)
        {
            // Reading the field makes sure the static initializer has started the server before
            // Main talks to it.
            GC.KeepAlive(Server);
            TextWriter console = Console.Out;
            var output = new StringWriter();
            // Console.Out is process-wide, which is why the assembly turns off parallel tests. The
            // finally block restores it even if Main throws.
            Console.SetOut(output);
            try
            {
                return (Program.Main(args), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>
        /// Runs a command that must succeed.
        /// </summary>
        public static string Ok(params string[] args)
        {
            var result = Run(args);
            // On failure, the printed output becomes the assertion message.
            Assert.True(result.Code == 0, result.Output);
            return result.Output;
        }

        /// <summary>
        /// Runs a command that must fail with a message holding the given text.
        /// </summary>
        public static void Fails(string expected, params string[] args)
        {
            var result = Run(args);
            // Failure must mean exit code exactly 1 plus the general trailer, not only the
            // specific reason.
            Assert.Equal(1, result.Code);
            Assert.Contains(expected, result.Output);
            Assert.Contains("Command failed.", result.Output);
        }

        /// <summary>
        /// A fresh context on the MetaModel of the default root, to check what the commands stored.
        /// </summary>
        public static RepositoryModelEntities Meta()
        {
            GC.KeepAlive(Server);
            return ModelContextFactory.CreateModelContext<RepositoryModelEntities>(ModelContextFactory.MetaModelUri);
        }

        /// <summary>
        /// Writes a file into a fresh temporary folder and returns its path.
        /// </summary>
        public static string File(string name, string content)
        {
            // A fresh folder per call lets tests reuse names such as s.xml without overwriting
            // each other's files.
            string folder = Path.Combine(Path.GetTempPath(), "repoutil-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            System.IO.File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Compiles C# source into an assembly file in a fresh folder and returns its path.
        /// </summary>
        public static string Compile(string fileName, string source, params string[] references)
        {
            // Creates the folder; the compiler then overwrites the empty file at this path.
            string path = File(fileName, string.Empty);
            // System.Core is needed for the IQueryable properties in model sources.
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll" }.Concat(references).ToArray(), path);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Output.Cast<string>()));
            return path;
        }

        /// <summary>
        /// A name no other test uses.
        /// </summary>
        public static string Unique(string prefix)
        {
            // Appends the first 8 hex digits of a new GUID, e.g. "Shop" becomes a 12-character
            // name.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
