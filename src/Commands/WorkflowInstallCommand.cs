/*
 * Installs a workflow definition read from a file into the repository, either as an upgrade or as
 * a forced replacement. Execute gathers the name, the file path, an optional description, the
 * protected and run-one-only switches, an optional comma-separated skill list and the force
 * switch. It then reads the whole file and passes its text, with those values, to
 * WorkflowHelpers.InstallWorkflow. Any failure, whether in parsing, reading the file or
 * installing, is printed and yields the failed exit code.
 */
namespace WellaNor.Tools.Repoutil.Commands {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using WellaNor.Common.Parsing;
    using WellaNor.Tools.Common;

    /// <summary>
    /// Install a workflow definition into the repository.
    /// </summary>
    internal static class WorkflowInstallCommand {

        /// <summary>
        /// Gets the command definition for this command.
        /// </summary>
        /// <value>Defines this subcommand.</value>
        public static CommandLineSubCommand CommandDefinition {
            get 
            {
                CommandLineSubCommand command = new CommandLineSubCommand();
                command.IndexName = "Workflow-Install";
                command.HelpMessage = RepoutilStrings.HelpWorkflowInstall;
                command.ExecuteCommand = Execute;
                command.CommandLineArguments.Add(Arguments.FileName(RepoutilStrings.HelpWorkflowDefinitionArgument));
                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpWorkflowNameArgument));
                // The description and skills arguments are declared optional by their false second
                // argument, and Execute supplies a fallback for each when it is absent.
                command.CommandLineArguments.Add(Arguments.Description(RepoutilStrings.HelpWorkflowDescriptionArgument, false));
                command.CommandLineArguments.Add(Arguments.Protected(RepoutilStrings.WorkflowProtectedArgument));
                command.CommandLineArguments.Add(Arguments.RunOneOnly(RepoutilStrings.HelpWorkflowRunOneOnlyArgument));
                command.CommandLineArguments.Add(Arguments.Skills(RepoutilStrings.HelpWorkflowSkillsArgument, false));
                command.CommandLineArguments.Add(Arguments.Force(RepoutilStrings.HelpForceInstallArgument));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());
                return command;
            }
        }

        /// <summary>
        /// This command will create or replace an existing workflow definition
        /// in the repository.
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
                string workflowName = parser.GetArgument(Arguments.NameIndex);
                string filename = parser.GetArgument(Arguments.FileNameIndex);
                bool isProtected = parser.IsArgumentSet(Arguments.ProtectedIndex);
                // A null description is replaced with an empty string before it reaches
                // InstallWorkflow.
                string workflowDescription = parser.GetArgument(Arguments.DescriptionIndex) ?? string.Empty;
                string skills = parser.GetArgument(Arguments.SkillsIndex);
                bool runOneOnly = parser.IsArgumentSet(Arguments.RunOneOnlyIndex);
                // The flag is inverted: without the force switch, upgrade is true; with it,
                // upgrade is false.
                bool upgrade = !parser.IsArgumentSet(Arguments.ForceIndex);
                string repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // When there is no skills text, skillList stays null, so InstallWorkflow receives
                // null rather than an empty sequence.
                IEnumerable<string> skillList = null;
                if (!string.IsNullOrEmpty(skills)) 
                {
                    // Each comma-separated entry is trimmed. For example, "A, B ,C" yields A, B
                    // and C, while "A,,B" keeps an empty entry between them. Select is lazy, so
                    // the trimming happens only when InstallWorkflow enumerates the list.
                    string[] skillArray = skills.Split(',');
                    skillList = skillArray.Select(s => s.Trim());
                }

                // The reader is disposed once InstallWorkflow returns or throws. A missing or
                // unreadable file throws at this point and is handled by the catch below.
                using (StreamReader workflowDefinitionFile = new StreamReader(filename))
                {
                    WorkflowHelpers.InstallWorkflow(
                        workflowName, 
                        workflowDefinitionFile.ReadToEnd(), 
                        isProtected, 
                        runOneOnly, 
                        workflowDescription, 
                        skillList, 
                        upgrade, 
                        repositoryRootUri);
                }
            } catch (Exception ex) {
                // Verbose mode writes the whole exception with its stack trace; otherwise only the
                // message is written.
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
