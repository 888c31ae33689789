/*
 * Changes a task's description and execution interval. Execute reads these together with the task
 * name and repository root URI, then passes them to OrchestratorTaskHelpers.Update.
 */
namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Command to update an orchestrator task's metadata.
    /// </summary>
    internal static class OrchestratorTaskUpdateCommand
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
                    IndexName = "OrchestratorTask-Update",
                    HelpMessage = RepoutilStrings.HelpTaskUpdate,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.Name(RepoutilStrings.HelpTaskNameArgument, true, true),
                        Arguments.Description(RepoutilStrings.HelpTaskDescriptionArgument, false, true),
                        Arguments.Interval(RepoutilStrings.HelpTaskExecutionIntervalArgument, true, true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Updates the specified orchestrator task metadata in the repository.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Integer success value since this is being invoked by command line.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string name = parser.GetArgument(Arguments.NameIndex);
                // A missing description is sent as an empty string rather than null.
                string description = parser.GetArgument(Arguments.DescriptionIndex) ?? string.Empty;
                // A missing interval defaults to the text -1, which parses to the integer -1. What
                // that value means is decided by Update.
                string interval = parser.GetArgument(Arguments.IntervalIndex) ?? "-1";
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // Parsing uses the invariant culture, so 600 becomes 600. Text such as ten, or a
                // number past Int32 range, throws before Update is called, so no update is
                // attempted.
                int intInterval = int.Parse(interval, CultureInfo.InvariantCulture);
                
                OrchestratorTaskHelpers.Update(name, description, intInterval, repositoryRootUri);
            }
            catch (Exception ex)
            {
                // Verbose output prints the whole exception; otherwise only its message is shown
                // before Failed is returned.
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
            
            // Success means Update returned without throwing.
            return (int)ExitCode.Success;
        }
    }
}
