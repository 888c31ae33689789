/*
 * Defines the Agent-Remove-Skills subcommand, which removes a comma-separated list of skills from
 * an existing agent. CommandDefinition builds the command with its name, skills, repository URI
 * and verbose arguments, and binds Execute. Execute splits and trims the skill list and hands it,
 * with the agent name and URI, to AgentHelpers.AgentRemoveSkills. Any exception is printed and
 * turned into a failed exit code.
 */
using System;
using System.Linq;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class AgentRemoveSkillsCommand
    {
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // Each read of the property builds a fresh command.
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "Agent-Remove-Skills",
                    HelpMessage = RepoutilStrings.HelpAgentRemoveSkills,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };

                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpExistingAgentArgument, true, true));
                command.CommandLineArguments.Add(Arguments.Skills(RepoutilStrings.HelpSkillsRemoveArgument, true, true));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the agent remove-skills command.
        /// </summary>
        /// <param name="parser">The parsers.</param>
        /// <returns>Zero if the command succeeded, non-zero otherwise.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string name = parser.GetArgument(Arguments.NameIndex);
                string skillsString = parser.GetArgument(Arguments.SkillsIndex);
                string uri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // Parse the skills comma seperated list into an array of skill names.
                string[] skillNames = skillsString.Split(new char[] { ',' });
                // Splitting "x ,y" gives "x " and "y", which are trimmed to x and y. Select is
                // lazy, so the trimming runs as AgentRemoveSkills enumerates the names.
                var trimmedSkillNames = skillNames.Select(s => s.Trim());

                AgentHelpers.AgentRemoveSkills(name, trimmedSkillNames, uri);
            }
            catch (Exception e)
            {
                // With the verbose flag the full exception is printed, stack trace included;
                // otherwise only its message is printed.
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
