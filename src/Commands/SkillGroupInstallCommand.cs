namespace WellaNor.Tools.Repoutil.Commands {

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Create a skill group in the repository.
    /// </summary>
    internal static class SkillGroupInstallCommand {

        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                // Returns a new definition on each read.
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "SkillGroup-Install";
                command.HelpMessage = RepoutilStrings.HelpSkillGroupCreate;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.Id(RepoutilStrings.HelpSkillGroupIdArgument));
                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpSkillGroupNameArgument));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will create a skill group within the repository.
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
                // The name is read before the id. This order does not matter, because each
                // argument is fetched by its own index.
                string skillGroupName = parser.GetArgument(Arguments.NameIndex);
                string skillGroupId = parser.GetArgument(Arguments.IdIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // The id must be an invariant-culture integer, e.g. "7" gives 7. Text or an
                // out-of-range value throws here, so CreateSkillGroup is never called and the
                // command exits Failed.
                int groupId = int.Parse(skillGroupId, CultureInfo.InvariantCulture);
                SkillHelpers.CreateSkillGroup(groupId, skillGroupName, repositoryRootUri);
            } catch (Exception ex) {
                // Verbose adds the stack trace and inner exceptions to the output; the default
                // prints only the message.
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
