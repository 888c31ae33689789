namespace WellaNor.Tools.Repoutil.Commands {

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Uninstall a skill group from the repository.
    /// </summary>
    internal static class SkillGroupUninstallCommand {

        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                // Returns a new definition on each read. Unlike Schedules-Uninstall, this command
                // removes groups only by numeric id, never by name.
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "SkillGroup-Uninstall";
                command.HelpMessage = RepoutilStrings.HelpSkillGroupRemove;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.Id(RepoutilStrings.HelpSkillGroupIdArgument));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will uninstall a skill group from the repository.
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
                string skillGroupId = parser.GetArgument(Arguments.IdIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // The id is parsed with the invariant culture, e.g. "3" gives 3. Text or
                // out-of-range input throws, so RemoveSkillGroup is never reached and the exit
                // code is Failed.
                int groupId = int.Parse(skillGroupId, CultureInfo.InvariantCulture);
                SkillHelpers.RemoveSkillGroup(groupId, repositoryRootUri);
            } catch (Exception ex) {
                // Verbose prints the full exception, including the stack trace; otherwise only the
                // message is printed.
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
