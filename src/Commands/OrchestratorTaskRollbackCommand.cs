/*
 * Rolls an orchestrator task back, given a task name, a revision and a repository root URI. The
 * target is either the task's previous version or a given revision number, and each case goes to
 * its own OrchestratorTaskHelpers method. Errors are printed and turned into the Failed exit code.
 */
namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Command to roll back an orchestrator task.
    /// </summary>
    internal static class OrchestratorTaskRollbackCommand
    {
        /// <summary>
        /// Gets the command definition.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                return new CommandLineSubCommand
                {
                    IndexName = "OrchestratorTask-Rollback",
                    HelpMessage = RepoutilStrings.HelpTaskRollback,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.Name(RepoutilStrings.HelpTaskNameArgument, true, true),
                        Arguments.Revision(RepoutilStrings.HelpTaskRevisionArgument, true, true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Rolls back an existing orchestrator task.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Integer success value since this is being invoked by command line.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string name = parser.GetArgument(Arguments.NameIndex);
                string rollbackRevision = parser.GetArgument(Arguments.RevisionIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // The word previous is matched ordinally, ignoring case, so Previous or PREVIOUS
                // also selects RollbackToPreviousVersion. Any other text is treated as a revision
                // number.
                if (string.Compare(rollbackRevision, "previous", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    OrchestratorTaskHelpers.RollbackToPreviousVersion(name, repositoryRootUri);    
                }
                else
                {
                    // The revision must parse as an invariant integer, so 4 rolls back to revision
                    // 4. Text such as v4, or an absent value, throws and yields the Failed exit
                    // code.
                    int revision = int.Parse(rollbackRevision, CultureInfo.InvariantCulture);
                    OrchestratorTaskHelpers.Rollback(name, revision, repositoryRootUri);
                }
            }
            catch (Exception ex)
            {
                // Verbose output prints the full exception. Otherwise only its message is shown,
                // so a parse error appears as one line.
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
            
            // Success means whichever rollback call ran returned without throwing.
            return (int)ExitCode.Success;
        }
    }
}
