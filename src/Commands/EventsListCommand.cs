/*
 * Defines the Events-List subcommand, which prints the repository's entity event definitions as a
 * two-column table of workflow name and entity name. Execute fetches the definitions through
 * EventsHelpers, writes a header between bar lines, then writes one row per definition and a
 * closing bar. An exception anywhere prints the error and returns the failed exit code, possibly
 * after part of the table has been written.
 */
using System;
using System.Globalization;
using System.Data.Services.Client;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;
using WellaNor.Repository;
using WellaNor.Repository.RepositoryModel;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class EventsListCommand
    {
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "Events-List",
                    HelpMessage = RepoutilStrings.HelpEventsList,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };

                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the events list command.
        /// </summary>
        /// <param name="parser">The parser.</param>
        /// <returns>
        /// Zero if the command succeeded, non-zero otherwise.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string uri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                var events = EventsHelpers.GetEventDefinitions(uri);

                // Write the definitions to the console window.
                Console.WriteLine(RepoutilStrings.TableBar);
                // Header and rows share the pad widths 36 and 27 so the columns line up. PadRight
                // never truncates, so a longer name shifts the second column right.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableTwoColumn, RepoutilStrings.WorkflowNameHeader.PadRight(36), RepoutilStrings.EntityHeaderName.PadRight(27)));
                Console.WriteLine(RepoutilStrings.TableBar);
                foreach (EntityEventDefinition eventDefinition in events)
                {
                    // Each row reads the definition's WorkflowDefinition and Entity names. If
                    // either reference is null, the resulting exception ends the listing through
                    // the catch below.
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableTwoColumn, eventDefinition.WorkflowDefinition.Name.PadRight(36), eventDefinition.Entity.Name.PadRight(27)));
                }
                Console.WriteLine(RepoutilStrings.TableBar);
            }
            catch (Exception e)
            {
                // Verbose prints the full exception; otherwise only its message is printed.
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
