/*
 * Prints every workflow definition in the repository as a console table of name, revision and
 * creation date. CommandDefinition declares the repository root and verbose switch and wires
 * Execute as the handler. Execute fetches the definitions from WorkflowHelpers and writes a header
 * framed by table bars, with column widths 43, 7 and 9. It then writes one row per definition and
 * a closing bar, and it turns any exception into console output and the failed exit code.
 */
namespace WellaNor.Tools.Repoutil.Commands {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Collections.Generic;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// List all the workflow definitions in the repository.
    /// </summary>
    internal static class WorkflowListCommand {
        
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "Workflow-List";
                command.HelpMessage = RepoutilStrings.HelpWorkflowList;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }
                
        /// <summary>
        /// This command will list all the available workflow definitions.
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
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // The sequence is enumerated inside the try, so an error raised while reading it
                // midway still lands in the catch after a partial table.
                IEnumerable<WorkflowDefinition> workflows = WorkflowHelpers.GetWorkflowDefinitions(repositoryRootUri);

                Console.WriteLine(RepoutilStrings.TableBar);
                Console.WriteLine(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RepoutilStrings.TableThreeColumn,
                        RepoutilStrings.WorkflowNameHeader.PadRight(43),
                        RepoutilStrings.WorkflowVersionHeader.PadRight(7),
                        RepoutilStrings.WorkflowCreatedDateHeader.PadRight(9)));
                Console.WriteLine(RepoutilStrings.TableBar);

                // Rows appear in whatever order GetWorkflowDefinitions yields them, because
                // nothing is sorted here.
                foreach (WorkflowDefinition workflow in workflows) {
                    // The date is converted to local time before it is formatted, and ToLocalTime
                    // treats a value of unspecified kind as UTC. ToShortDateString follows the
                    // current culture rather than the invariant culture given to string.Format, so
                    // a date longer than nine characters simply widens the row.
                    Console.WriteLine(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            RepoutilStrings.TableThreeColumn,
                            workflow.Name.PadRight(43),
                            workflow.Revision.ToString(CultureInfo.InvariantCulture).PadRight(7),
                            workflow.CreatedDatetime.ToLocalTime().ToShortDateString().PadRight(9)));
                }

                Console.WriteLine(RepoutilStrings.TableBar);
            } catch (Exception ex) {
                // With the verbose switch the whole exception, including its stack trace, is
                // printed; otherwise only the message is printed.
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
