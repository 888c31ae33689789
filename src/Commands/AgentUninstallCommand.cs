/*
 * Defines the Agent-Uninstall subcommand, which removes a workflow agent, identified by instance
 * name, from the repository. CommandDefinition wires the name, repository URI and verbose
 * arguments to Execute, which passes the name and URI to AgentHelpers.RemoveWorkflowAgent. Any
 * exception is printed, fully with the verbose flag or as its message otherwise, and returns the
 * failed exit code; reaching the end returns success.
 */
using System;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class AgentUninstallCommand
    {
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                // A new command is built on each read of the property, with Execute as its
                // callback.
                CommandLineSubCommand command = new CommandLineSubCommand()
                {
                    IndexName = "Agent-Uninstall",
                    HelpMessage = RepoutilStrings.HelpRemoveAgent,
                    ExecuteCommand = new Func<CommandLineParser, int>(Execute)
                };

                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpAgentInstanceNameArgument, true, true));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// Implements the agent delete command.
        /// </summary>
        /// <param name="parser">The parsers.</param>
        /// <returns>Zero if the command succeeded, non-zero otherwise.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                string name = parser.GetArgument(Arguments.NameIndex);
                string uri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // Success is reported whenever this call returns without throwing.
                AgentHelpers.RemoveWorkflowAgent(name, uri);
            }
            catch (Exception e)
            {
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                {
                    Console.WriteLine(e);
                }
                else
                {
                    Console.WriteLine(e.Message);
                }

                // The ExitCode value is cast to int to fit the callback's return type.
                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
    }
}
