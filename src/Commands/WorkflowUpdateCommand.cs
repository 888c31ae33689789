/*
 * Registers the "Workflow-Update" subcommand, which saves the contents of a definition file as a
 * new workflow revision. The definition property adds file, name, description, repository-root and
 * verbose arguments and sets ExecuteCommand to Execute. Execute gathers those values by index and
 * reads the whole file as text. It passes that text, with the name, description and root, to
 * WorkflowHelpers.SaveNewWorkflowRevision. Any exception becomes a console message and the Failed
 * exit code.
 */
using System;
using System.IO;
using WellaNor.Common.Parsing;
using WellaNor.Tools.Common;

namespace WellaNor.Tools.Repoutil.Commands
{
    internal static class WorkflowUpdateCommand
    {
        public static CommandLineSubCommand CommandDefinition
        {
            get
            {
                var command = new CommandLineSubCommand
                {
                    IndexName = "Workflow-Update",
                    HelpMessage = RepoutilStrings.HelpWorkflowUpdate,
                    ExecuteCommand = Execute
                };

                command.CommandLineArguments.Add(Arguments.FileName(RepoutilStrings.HelpWorkflowDefinitionArgument, true, true));
                command.CommandLineArguments.Add(Arguments.Name(RepoutilStrings.HelpWorkflowNameArgument, true, true));
                command.CommandLineArguments.Add(Arguments.Description(RepoutilStrings.HelpWorkflowDescriptionArgument, false, true));
                command.CommandLineArguments.Add(Arguments.RepositoryRootUri());
                command.CommandLineArguments.Add(Arguments.Verbose());

                return command;
            }
        }
#pragma warning disable CA1031 // Do not catch general exception types
        public static int Execute(CommandLineParser parser)
        {
            try
            {
                var name = parser.GetArgument(Arguments.NameIndex);
                var file = parser.GetArgument(Arguments.FileNameIndex);
                // When GetArgument yields null because no description was given, an empty string
                // is passed on instead.
                var description = parser.GetArgument(Arguments.DescriptionIndex) ?? string.Empty;
                var repositoryRootUri = parser.GetArgument(Arguments.RepositoryRootUriIndex);

                // The using block disposes the reader even if the save throws. The reader stays
                // open until SaveNewWorkflowRevision returns. A missing or unreadable file
                // surfaces as an exception that the catch below handles.
                using (var reader = new StreamReader(file))
                {
                    WorkflowHelpers.SaveNewWorkflowRevision(name, reader.ReadToEnd(), description, repositoryRootUri);
                }
            }
            catch (Exception ex)
            {
                if (parser.IsArgumentSet(Arguments.VerboseIndex))
                    Console.WriteLine(ex);
                else
                    Console.WriteLine(ex.Message);

                return (int)ExitCode.Failed;
            }

            return (int)ExitCode.Success;
        }
#pragma warning restore CA1031 // Do not catch general exception types
    }
}
