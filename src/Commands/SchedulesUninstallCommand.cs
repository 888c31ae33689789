namespace WellaNor.Tools.Repoutil.Commands {

    using System;
    using System.Diagnostics.CodeAnalysis;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    
    /// <summary>
    /// Uninstall a schedule from the repository.
    /// </summary>
    internal static class SchedulesUninstallCommand {
        
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                // A new definition is built on each read. The single schedule argument accepts
                // either an id or a name.
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "Schedules-Uninstall";
                command.HelpMessage = RepoutilStrings.HelpSchedulesUninstall;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.Schedule(RepoutilStrings.HelpScheduleArgument));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will remove an existing schedule definition
        /// from the repository.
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
                string schedule = parser.GetArgument(Arguments.ScheduleIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                int scheduleId;
                // A value that parses as an integer is always treated as an id, so a schedule
                // whose name is all digits, e.g. "42", cannot be removed by name through this
                // command.
                if (int.TryParse(schedule, out scheduleId)) {
                    ScheduleHelpers.UninstallSchedule(scheduleId, repositoryRootUri);
                } else {
                    // Anything else is taken as a name. This includes digits beyond int range,
                    // such as "99999999999", because TryParse fails on overflow.
                    ScheduleHelpers.UninstallScheduleByName(schedule, repositoryRootUri);
                }
            } catch (Exception ex) {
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
