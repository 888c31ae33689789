/*
 * Prints every skill group in the repository as a two-column console table of id and name, and
 * reports the outcome through the exit code. The CommandDefinition getter builds a subcommand
 * descriptor that declares the repository root and verbose switch and points ExecuteCommand at
 * Execute. Execute reads the root, fetches the groups from SkillHelpers, and writes a header
 * framed by table bars, one row per group, and a closing bar.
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
    /// List all the skill groups in the repository.
    /// </summary>
    internal static class SkillGroupListCommand {
        
        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                // A new descriptor is built on every read of the property, so no two callers share
                // or mutate the same instance.
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "SkillGroup-List";
                command.HelpMessage = RepoutilStrings.HelpSkillGroupList;
                command.ExecuteCommand = Execute;
                // Only these two arguments are declared, and Execute reads each of them by its
                // matching index constant.
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will list all the available skill groups.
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
                IEnumerable<SkillGroup> skillGroups = SkillHelpers.GetSkillGroups(repositoryRootUri);

                Console.WriteLine(RepoutilStrings.TableBar);
                // The header and the rows both pad to 5 and 58 characters so the columns line up
                // under TableTwoColumn. PadRight never truncates, so an id over five digits or a
                // name over 58 characters widens that row.
                Console.WriteLine(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        RepoutilStrings.TableTwoColumn,
                        RepoutilStrings.SkillGroupIdHeader.PadRight(5),
                        RepoutilStrings.SkillGroupNameHeader.PadRight(58)));
                Console.WriteLine(RepoutilStrings.TableBar);

                // Enumeration happens inside the try, so a failure partway through reading the
                // groups leaves a partial table and still reaches the catch. An empty result
                // prints only the header block and the closing bar.
                foreach (SkillGroup skillGroup in skillGroups) {
                    Console.WriteLine(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            RepoutilStrings.TableTwoColumn,
                            skillGroup.Id.ToString(CultureInfo.InvariantCulture).PadRight(5),
                            skillGroup.Name.PadRight(58)));
                }

                Console.WriteLine(RepoutilStrings.TableBar);
            } catch (Exception ex) {
                // With the verbose switch the full exception text is written, including its type
                // and stack trace; otherwise only the message is written.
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
