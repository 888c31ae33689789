/*
 * Defines the Agent-List subcommand, which prints the repository's workflow agents as a
 * three-column table of name, skills and role. Execute fetches the agents through AgentHelpers,
 * writes a header between bar lines, then writes one row per agent and a closing bar. An exception
 * anywhere prints the error and returns the failed exit code, possibly after part of the table has
 * already been written.
 */
using System;
using System.Globalization;
using System.Linq;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;
using WellaNor.Repository.RepositoryModel;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class AgentListCommand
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
                    IndexName = "Agent-List",
                    HelpMessage = RepoutilStrings.HelpAgentList,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the agent list command.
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
                var agents = AgentHelpers.GetWorkflowAgents(parser.GetArgument(Arguments.RepositoryRootUriIndex));

                // Write the agents to the console window.
                Console.WriteLine(RepoutilStrings.TableBar);
                // Header cells use the same pad widths as the rows, 26, 29 and 5, so the columns
                // line up. PadRight never truncates, so a longer value shifts the following
                // columns right.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableThreeColumn, RepoutilStrings.AgentNameHeader.PadRight(26), RepoutilStrings.SkillsHeader.PadRight(29), RepoutilStrings.AgentRoleHeader.PadRight(5)));
                Console.WriteLine(RepoutilStrings.TableBar);
                foreach (var agent in agents)
                {
                    // Skill names are joined with ", ", as in "Parse, Route". The role column
                    // shows O for an orchestrator and W otherwise.
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, RepoutilStrings.TableThreeColumn, agent.InstanceName.PadRight(26), string.Join(", ", agent.Skills.Select(s => s.Name)).PadRight(29), (agent.IsOrchestrator ? "O" : "W").PadRight(5)));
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
