namespace WellaNor.Tools.Repoutil.Commands {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// List all the schedule definitions in the repository.
    /// </summary>
    internal static class SchedulesListCommand {

        /// <summary>
        /// The mode for a one-time scheduled job.
        /// </summary>
        private const string OnceMode = "Once";

        /// <summary>
        /// The mode for a recurring scheduled job.
        /// </summary>
        private const string RecurringMode = "Recurring";

        /// <summary>
        /// The mode for a daily scheduled job.
        /// </summary>
        private const string DailyMode = "Daily";

        /// <summary>
        /// The mode for a weekly scheduled job.
        /// </summary>
        private const string WeeklyMode = "Weekly";

        /// <summary>
        /// The mode for a monthly scheduled job.
        /// </summary>
        private const string MonthlyMode = "Monthly";

        /// <summary>
        /// The mode for a scheduled job that cannot be determined.
        /// </summary>
        private const string UnknownMode = "Unknown";

        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            // Returns a new definition on each read. The command takes no arguments beyond the
            // repository root and the verbose switch.
            get 
            {
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "Schedules-List";
                command.HelpMessage = RepoutilStrings.HelpSchedulesList;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will list all the available schedules.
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
                IEnumerable<WorkflowSchedule> schedules = ScheduleHelpers.GetWorkflowSchedules(repositoryRootUri);

                // The header and the rows use the same pad widths (5, 37, 18) so the columns line
                // up. PadRight never truncates, so a longer value, e.g. a 40-character name,
                // pushes its row out of alignment.
                Console.WriteLine(RepoutilStrings.TableBar);
                Console.WriteLine(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RepoutilStrings.TableThreeColumn,
                        RepoutilStrings.ScheduleIdHeader.PadRight(5),
                        RepoutilStrings.WorkflowNameHeader.PadRight(37),
                        RepoutilStrings.ScheduleModeHeader.PadRight(18)));
                Console.WriteLine(RepoutilStrings.TableBar);

                // With no schedules, only the header block and the closing bar are printed, and
                // the exit code is still Success.
                foreach (WorkflowSchedule schedule in schedules) {
                    string mode = UnknownMode;
                    // Without a time of day, an interval takes precedence over a start time, and a
                    // schedule with neither stays Unknown.
                    if (null == schedule.TimeOfDay) {
                        if (null != schedule.IntervalMinutes) {
                            mode = RecurringMode;
                        } else if (null != schedule.StartDatetime) {
                            mode = OnceMode;
                        }
                    } else {
                        // With a time of day, a month occurrence wins over a day of week, so a
                        // schedule with both lists as Monthly. Neither gives Daily, and a day of
                        // week alone gives Weekly.
                        if (null != schedule.OccurrenceOfMonth) {
                            mode = MonthlyMode;
                        } else if (null == schedule.DayOfWeek) {
                            mode = DailyMode;
                        } else if (null != schedule.TimeOfDay) {
                            mode = WeeklyMode;
                        }
                    }

                    // A null Name throws here. The catch then prints the error below the rows
                    // already written and returns Failed.
                    Console.WriteLine(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            RepoutilStrings.TableThreeColumn,
                            schedule.Id.ToString(CultureInfo.InvariantCulture).PadRight(5),
                            schedule.Name.PadRight(37),
                            mode.PadRight(18)));
                }

                Console.WriteLine(RepoutilStrings.TableBar);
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
