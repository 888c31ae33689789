/*
 * Declares and runs the Model-Uninstall subcommand. Execute takes a file name and a repository
 * root from the parser and passes them to ModelHelpers.UninstallModel. It reports any exception on
 * the console and returns a failure exit code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    /// <summary>
    /// Command for uninstalling a model from the metamodel
    /// </summary>
    static class ModelUninstallCommand
    {
        /// <summary>
        /// Declares the arguments required to use the command
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // Execute is private, but the parser still reaches it through the ExecuteCommand
                // delegate set here.
                return new CommandLineSubCommand
                {
                    HelpMessage = "Uninstalls a model from the metamodel",
                    IndexName = "Model-Uninstall",
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.FileName("Filename as it is writen in the metamodel.  This is not a full path to a file.",true,true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose(),
                    }
                };
            }
        }

        /// <summary>
        /// Executes the command.
        /// This function will remove a model from the metamodel.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static int Execute(CommandLineParser parser)
        {
            try
            {
                // The value is passed to UninstallModel as given, with no path resolution or check
                // here, in line with the help text that it is not a full path.
                var fileName = parser.GetArgument(Arguments.FileNameIndex);
                var repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                ModelHelpers.UninstallModel(fileName, repositoryRootUri);
            }
            catch (Exception ex)
            {
                // With Verbose set, the full exception with stack trace is printed; otherwise only
                // its message.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(ex);
                }
                else
                {
                    Console.WriteLine(ex.Message);
                }
                // Any exception ends here with failure, so success is returned only when
                // UninstallModel completed.
                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
    }
}
