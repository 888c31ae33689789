/*
 * Creates a skill in the repository from a required name and an optional skill group id. The
 * definition marks the id argument optional through the false second parameter. Execute converts
 * whatever id text it receives into an integer and hands the name, group id and repository root to
 * SkillHelpers.CreateSkill. Any exception is printed and turned into the failed exit code.
 */
namespace WellaNor.Tools.Repoutil.Commands {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Create a skill in the repository.
    /// </summary>
    internal static class SkillInstallCommand {

        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "Skill-Install";
                command.HelpMessage = RepoutilStrings.HelpSkillCreate;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpSkillNameArgument));
                command.CommandLineArguments.Add(Arguments.Id(RepoutilStrings.HelpSkillGroupIdArgument, false));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will create a skill within the repository.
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
                string skillName = parser.GetArgument(Arguments.NameIndex);
                string groupId = parser.GetArgument(Arguments.IdIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                int skillGroupId;
                // A missing or non-numeric id makes TryParse fail, and skillGroupId is then set to
                // -1, which is the value CreateSkill receives. For example, "abc" or no id at all
                // both give -1, while "12" gives 12.
                if (!int.TryParse(groupId, out skillGroupId)) 
                {
                    skillGroupId = -1;
                }

                // The name is passed on exactly as given; this command does not check it.
                SkillHelpers.CreateSkill(skillName, skillGroupId, repositoryRootUri);
            } catch (Exception ex) {
                // With the verbose switch the whole exception, including its stack trace, is
                // printed; otherwise only its message is printed.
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
