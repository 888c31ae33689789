/*
 * Rolls a named workflow back, either by the keyword previous or to an explicit revision number.
 * Execute reads the workflow name, the revision text and the repository root, then chooses one of
 * two WorkflowHelpers calls based on the revision text. Parse errors and helper errors are both
 * caught, printed and returned as the failed exit code.
 */
namespace WellaNor.Tools.Repoutil.Commands {

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Rollback a workflow to a previous revision.
    /// </summary>
    internal static class WorkflowRollbackCommand {

        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "Workflow-Rollback";
                command.HelpMessage = RepoutilStrings.HelpWorkflowRollback;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpWorkflowNameArgument));
                // The revision argument carries either the keyword or a number, and Execute tells
                // them apart below.
                command.CommandLineArguments.Add(Arguments.Revision(RepoutilStrings.HelpWorkflowRevisionArgument));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }
                
        /// <summary>
        /// This command will rollback to a previous workflow revision.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Returns the exit code. Zero if successful. One otherwise.</returns>
        [
            SuppressMessage(
                "Microsoft.Design",
                "CA1031:DoNotCatchGeneralExceptionTypes"),
        ]
        public static int Execute(CommandLineParser parser) {
            try {
                string workflowName = parser.GetArgument(Arguments.NameIndex);
                string revision = parser.GetArgument(Arguments.RevisionIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // The keyword matches regardless of case, so "Previous" and "PREVIOUS" both match.
                // A null revision compares unequal and falls through to the numeric branch.
                if (StringComparer.OrdinalIgnoreCase.Compare(revision, "previous") == 0)
                {
                    WorkflowHelpers.RollbackWorkflowPreviousVersion(workflowName, repositoryRootUri);
                }
                else
                {
                    // Any other text must be an integer in the invariant culture. For example, "3"
                    // selects revision 3, while "v3" or a missing value makes int.Parse throw, and
                    // the command fails.
                    int revisionId = int.Parse(revision, CultureInfo.InvariantCulture);
                    WorkflowHelpers.RollbackWorkflow(workflowName, revisionId, repositoryRootUri);
                }
            } catch (Exception ex) {
                // Verbose mode prints the full exception with its stack trace; otherwise only the
                // message is printed.
                if (parser.IsArgumentSet(Arguments.VerboseIndex)) {
                    Console.WriteLine(ex);
                } else {
                    Console.WriteLine(ex.Message);
                }

                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
    }
}
