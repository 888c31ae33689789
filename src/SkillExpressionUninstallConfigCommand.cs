namespace WellaNor.Tools.Repoutil {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Delete a skill expression from the repository.
    /// </summary>
    internal static class SkillExpressionUninstallConfigCommand 
    {
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "SkillExpression-Uninstall";
                command.HelpMessage = RepoutilStrings.HelpSkillExpressionUninstall;
                command.ExecuteCommand = Execute;
                // The name argument carries the help text for skill expressions instead of the
                // generic name help.
                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpWorkflowSkillExpressionNameArgument));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will remove an existing skill expression configuration
        /// from the repository.
        /// </summary>
        /// <param name="parser">The command line parser.</param>
        /// <returns>Returns the exit code. Zero if successful. One otherwise.</returns>
        [
            SuppressMessage(
                "Microsoft.Design",
                "CA1031:DoNotCatchGeneralExceptionTypes"),
        ]
        private static int Execute(CommandLineParser parser) {
            // Any error, such as a name that does not exist, becomes a printed message and a
            // failed exit code.
            try {
                string name = parser.GetArgument(Arguments.NameIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // The name is passed as given; this command does not check that it exists.
                SkillExpressionHelpers.RemoveSkillExpression(name, repositoryRootUri);
            } catch (Exception ex) {
                // The verbose switch prints the whole exception with its stack trace; otherwise
                // only the message is printed.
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
