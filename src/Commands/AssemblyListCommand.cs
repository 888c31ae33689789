/*
 * Defines the Assembly-List subcommand, which prints the file names of the assemblies stored in
 * the repository as a one-column table. Execute fetches them through
 * AssemblyHelpers.GetAssemblies, then writes a bar, a header, a bar, one row per assembly and a
 * closing bar. An exception anywhere prints the error and returns the failed exit code, possibly
 * after part of the table has been written.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;
using WellaNor.Repository.RepositoryModel;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class AssemblyListCommand
    {
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // Each read builds a new command bound to Execute.
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "Assembly-List",
                    HelpMessage = RepoutilStrings.HelpAssemblyList,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the assembly list command.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <returns>
        /// Zero if the command succeeded, non-zero otherwise.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string uri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // Errors raised while fetching and errors raised while enumerating the rows below
                // are both caught by the same handler.
                IEnumerable<RepositoryAssembly> assemblies = AssemblyHelpers.GetAssemblies(uri);

                // Write the assemblies to the console window.
                Console.WriteLine(RepoutilStrings.TableBar);
                // Header and rows are both padded to 66 characters so the column edge lines up.
                // PadRight never truncates, so a longer file name pushes the edge right.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableOneColumn, RepoutilStrings.FilenameHeader.PadRight(66)));
                Console.WriteLine(RepoutilStrings.TableBar);
                foreach (RepositoryAssembly assembly in assemblies)
                {
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableOneColumn, assembly.FileName.PadRight(66)));
                }
                Console.WriteLine(RepoutilStrings.TableBar);
            }
            catch (Exception e)
            {
                // Verbose prints the full exception; otherwise only its message is printed.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(e);
                }
                else
                {
                    Console.WriteLine(e.Message);
                }

                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
    }
}
