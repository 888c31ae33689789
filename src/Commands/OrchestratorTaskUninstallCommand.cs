/*
 * Removes an orchestrator task. Execute reads a task name and a repository root URI and passes
 * them to OrchestratorTaskHelpers.Uninstall. Any exception is reported on the console with the
 * Failed exit code.
 */
namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Command to delete an orchestrator task.
    /// </summary>
    internal static class OrchestratorTaskUninstallCommand
    {
        /// <summary>
        /// Gets the command definition.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // A fresh definition is built each time the property is read.
                return new CommandLineSubCommand
                {
                    IndexName = "OrchestratorTask-Uninstall",
                    HelpMessage = RepoutilStrings.HelpTaskUninstall,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.Name(RepoutilStrings.HelpTaskNameArgument, true, true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Deletes the specified orchestrator task from the repository.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Integer success value since this is being invoked by command line.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string name = parser.GetArgument(Arguments.NameIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // The name is forwarded as given, with no trimming or case change in this method.
                // Whether an unknown name counts as an error is decided by Uninstall.
                OrchestratorTaskHelpers.Uninstall(name, repositoryRootUri);
            }
            catch (Exception ex)
            {
                // Failures from argument lookup or from Uninstall are printed in full with the
                // verbose switch, otherwise as the message alone.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(ex);
                }
                else
                {
                    Console.WriteLine(ex.Message);
                }

                return (int)ExitCode.Failed;
            }

            // Reached only when Uninstall returned normally; nothing is printed on success.
            return (int)ExitCode.Success;
        }
    }
}   
