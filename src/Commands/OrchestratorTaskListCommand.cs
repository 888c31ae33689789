/*
 * Fetches the orchestrator tasks from the repository and prints them as a four-column text table.
 * The columns are name, revision, execution interval in seconds and creation date, framed by bar
 * lines above and below the header and at the end.
 */
namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Repository.RepositoryModel;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Command to list orchestrator tasks.
    /// </summary>
    internal static class OrchestratorTaskListCommand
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
                    IndexName = "OrchestratorTask-List",
                    HelpMessage = RepoutilStrings.HelpTaskList,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Lists orchestration tasks.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Integer success value since this is being invoked by command line.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // The header and rows below are printed while the sequence is enumerated. If
                // enumeration throws partway, lines already written stay on the console before the
                // error message.
                IEnumerable<OrchestratorTask> tasks = OrchestratorTaskHelpers.GetOrchestratorTasks(repositoryRootUri);

                Console.WriteLine(RepoutilStrings.TableBar);
                // The header uses the same widths as each row, 43, 7, 10 and 9 characters, so the
                // columns line up. PadRight never truncates, so a longer task name pushes the
                // later columns to the right.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableFourColumn, RepoutilStrings.TaskNameHeader.PadRight(43), RepoutilStrings.TaskVersionHeader.PadRight(7), RepoutilStrings.TaskIntervalHeader.PadRight(10), RepoutilStrings.TaskCreatedDateHeader.PadRight(9)));
                Console.WriteLine(RepoutilStrings.TableBar);

                foreach (OrchestratorTask task in tasks)
                {
                    // Numbers use invariant formatting, and revision 3 is padded to 3 followed by
                    // six spaces. The creation time is converted to local time and shown as a
                    // short date in the current culture.
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableFourColumn, task.Name.PadRight(43), task.Revision.ToString(CultureInfo.InvariantCulture).PadRight(7), task.ExecutionIntervalSeconds.ToString(CultureInfo.InvariantCulture).PadRight(10), task.CreatedDatetime.ToLocalTime().ToShortDateString().PadRight(9)));
                }

                // With no tasks, the output is just the bars and the header row.
                Console.WriteLine(RepoutilStrings.TableBar);
            }
            catch (Exception ex)
            {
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
            
            return (int)ExitCode.Success;
        }
    }
}
