/*
 * Defines the Assembly-Uninstall subcommand, which removes an assembly, named by its file, from
 * the repository. CommandDefinition wires the file name, repository URI and verbose arguments to
 * Execute, which passes them to AssemblyHelpers.UninstallAssemblyFile. Any exception is printed,
 * fully with the verbose flag or as its message otherwise, and yields the failed exit code.
 */
using System;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class AssemblyUninstallCommand
    {
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // Each read of the property builds a new command with Execute as its callback.
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "Assembly-Uninstall",
                    HelpMessage = RepoutilStrings.HelpAssemblyUninstall,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };

                command.CommandLineArguments.Add(Arguments.FileName(RepoutilStrings.HelpAssemblyFileArgument, true, true));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the assembly delete command.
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
                string assemblyFile = parser.GetArgument(Arguments.FileNameIndex);
                string uri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // Success is reported whenever this call returns without throwing.
                AssemblyHelpers.UninstallAssemblyFile(assemblyFile, uri);
            }
            catch (Exception e)
            {
                // Verbose prints the whole exception with its stack trace; otherwise only the
                // message is printed.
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
