/*
 * Prints every skill with its id, name and owning group name as a three-column console table. The
 * descriptor built by CommandDefinition declares only the repository root and verbose switch, and
 * it wires ExecuteCommand to Execute. Execute asks SkillHelpers for the skills with their groups
 * expanded, then writes the rows between table bars. Any exception goes to the console and yields
 * the failed exit code.
 */
namespace WellaNor.Tools.Repoutil.Commands {

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;
    using WellaNor.Repository.RepositoryModel;

    /// <summary>
    /// List all the skills in the repository.
    /// </summary>
    internal static class SkillListCommand {
        
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "Skill-List";
                command.HelpMessage = RepoutilStrings.HelpSkillList;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will list all the available skills.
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
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);
                // Group data is requested together with the skills because each row reads the
                // group name through skill.SkillGroup below.
                IEnumerable<Skill> skills = SkillHelpers.GetSkillsExpandGroup(repositoryRootUri);

                Console.WriteLine(RepoutilStrings.TableBar);
                // The column widths are 5, 28 and 27 characters. Padding never cuts text, so a
                // longer id, name or group name pushes the later columns to the right on that row.
                Console.WriteLine(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RepoutilStrings.TableThreeColumn,
                        RepoutilStrings.SkillIdHeader.PadLeft(5),
                        RepoutilStrings.SkillNameHeader.PadRight(28),
                        RepoutilStrings.SkillGroupHeader.PadRight(27)));
                Console.WriteLine(RepoutilStrings.TableBar);

                foreach (Skill skill in skills) {
                    // A skill with no group gets an empty group column. Without this check,
                    // reading Name from a null group would throw, and the listing would stop and
                    // end in the catch block.
                    string skillGroupName = skill.SkillGroup != null ? skill.SkillGroup.Name : string.Empty;
                    Console.WriteLine(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            RepoutilStrings.TableThreeColumn,
                            skill.Id.ToString(CultureInfo.InvariantCulture).PadRight(5),
                            skill.Name.PadRight(28),
                            skillGroupName.PadRight(27)));
                }

                Console.WriteLine(RepoutilStrings.TableBar);
            } catch (Exception ex) {
                // Verbose mode prints the full exception with its stack trace; otherwise only the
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
