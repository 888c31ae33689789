/*
 * Defines the Events-Install subcommand, which installs event definitions from an event
 * configuration file into the repository. CommandDefinition wires the config file, repository URI
 * and verbose arguments to Execute, which passes the file and URI to
 * EventsHelpers.InstallEventConfig. Any exception is printed, fully with the verbose flag or as
 * its message otherwise, and yields the failed exit code.
 */
using System;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class EventsInstallCommand
    {
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // Each read of the property builds a new command bound to Execute.
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "Events-Install",
                    HelpMessage = RepoutilStrings.HelpEventsInstall,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };

                command.CommandLineArguments.Add(Arguments.EventConfigFile(RepoutilStrings.HelpEventConfigArgument, true, true));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the events install command.
        /// </summary>
        /// <param name="parser">The parsers.</param>
        /// <returns>Zero if the command succeeded, non-zero otherwise.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string eventConfig = parser.GetArgument(Arguments.EventConfigFileIndex);
                string uri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // Success is reported whenever this call returns without throwing.
                EventsHelpers.InstallEventConfig(eventConfig, uri);
            }
            catch (Exception e)
            {
                // Verbose prints the full exception with its stack trace; otherwise only the
                // message is printed.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(e);
                }
                else
                {
                    Console.WriteLine(e.Message);
                }

                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
    }
}
