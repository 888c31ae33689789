/*
 * Defines the Agent-Install subcommand, which creates an agent in the repository from a name,
 * friendly name, description, orchestrator flag and comma-separated skill list. Execute reads
 * these arguments and turns the orchestrator text into a boolean. When a skill list is given, it
 * splits and trims it, then calls AgentHelpers.CreateAgent with the repository URI. Any exception
 * is printed, in full with the verbose flag or as its message otherwise, and yields the failed
 * exit code.
 */
using System;
using System.Linq;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class AgentInstallCommand
    {
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // The getter returns a new command on each read, with Execute bound as its
                // callback.
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "Agent-Install",
                    HelpMessage = RepoutilStrings.CreateAgentHelp,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };

                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpAgentInstanceNameArgument, true, true));
                command.CommandLineArguments.Add(Arguments.FriendlyName(RepoutilStrings.HelpAgentFriendlyNameArgument, false));
                command.CommandLineArguments.Add(Arguments.Description(RepoutilStrings.HelpAgentDescriptionArgument, false, true));
                command.CommandLineArguments.Add(Arguments.IsOrchestrator(RepoutilStrings.HelpAgentIsOrchestratorArgument, false, true));
                command.CommandLineArguments.Add(Arguments.Skills(RepoutilStrings.HelpSkillsArgument, false, true));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the agent create command.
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
                string name = parser.GetArgument(Arguments.NameIndex);
                string friendlyName = parser.GetArgument(Arguments.FriendlyNameIndex);
                string description = parser.GetArgument(Arguments.DescriptionIndex);
                string isOrchestrator = parser.GetArgument(Arguments.IsOrchestratorIndex);
                string skillsString = parser.GetArgument(Arguments.SkillsIndex);
                string uri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // The orchestrator flag stays false when the argument is null or empty.
                bool isOrchestratorValue = false;
                if (!string.IsNullOrEmpty(isOrchestrator))
                {
                    // Only the first character counts, compared case-insensitively: "yes", "Y" and
                    // "1" give true, while "no", "0" and "true" give false.
                    isOrchestratorValue = isOrchestrator.StartsWith("Y", StringComparison.OrdinalIgnoreCase) || isOrchestrator.StartsWith("1", StringComparison.OrdinalIgnoreCase);
                }

                // Create the agent.
                if (!string.IsNullOrEmpty(skillsString))
                {
                    // Parse the skills comma seperated list into an array of skill names.
                    string[] skillNames = skillsString.Split(new char[] { ',' });
                    // For "a, b" the names become "a" and "b". Select is lazy, so the trimming
                    // happens as CreateAgent enumerates them.
                    var trimmedSkillNames = skillNames.Select(s => s.Trim());

                    AgentHelpers.CreateAgent(name, friendlyName, description, isOrchestratorValue, trimmedSkillNames, uri);
                }
                else
                {
                    // With no skill text, CreateAgent receives null rather than a sequence of
                    // names.
                    AgentHelpers.CreateAgent(name, friendlyName, description, isOrchestratorValue, null, uri);
                }
            }
            catch (Exception e)
            {
                // Verbose output prints the whole exception, including type and stack trace;
                // otherwise only its message is shown.
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(e);
                }
                else
                {
                    Console.WriteLine(e.Message);
                }

                // Outcomes are reported as ExitCode values cast to int, which matches the
                // Func<CommandLineParser, int> callback signature.
                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
    }
}
