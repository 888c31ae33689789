/*
 * Installs a schedules configuration file. Execute takes the file's path and a repository root URI
 * and hands both to ScheduleHelpers.InstallScheduleConfig, turning any exception into console
 * output and the Failed exit code.
 */
namespace WellaNor.Tools.Repoutil.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Command to add a schedules configuration file.
    /// </summary>
    internal static class SchedulesInstallCommand
    {
        /// <summary>
        /// Gets the command definition.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // Execute reads the file argument with ScheduleConfigFileIndex, which matches the
                // ScheduleConfigFile entry declared here rather than the FileName argument the
                // task commands use.
                return new CommandLineSubCommand
                {
                    IndexName = "Schedules-Install",
                    HelpMessage = RepoutilStrings.HelpSchedulesInstall,
                    ExecuteCommand = Execute,
                    CommandLineArguments =
                    {
                        Arguments.ScheduleConfigFile(RepoutilStrings.HelpScheduleConfigArgument, true, true),
                        Arguments.RepositoryRootUri(),
                        Arguments.Verbose()
                    }
                };
            }
        }

        /// <summary>
        /// Syncs a schedules config file to the repository.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Integer success value since this is being invoked by command line.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string scheduleConfigFile = parser.GetArgument(Arguments.ScheduleConfigFileIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // The path string is passed on without being opened or checked here; any error
                // from the helper lands in the catch below.
                ScheduleHelpers.InstallScheduleConfig(scheduleConfigFile, repositoryRootUri);
            }
            catch (Exception ex)
            {
                // Verbose output prints the full exception, stack trace included. Otherwise only
                // the message is printed, and the Failed exit code follows.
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
            
            // Reached only when the helper returned normally.
            return (int)ExitCode.Success;
        }
    }
}
